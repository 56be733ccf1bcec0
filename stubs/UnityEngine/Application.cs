// Stand-in for UnityEngine.Application: platform facts read from settings (SYSTEM_LANGUAGE, PERSISTENT_DATA_PATH).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hungarian = 18
    }

    public static class Application
    {
        /// <summary>Host-set platform facts (not environment settings); Engine.Reset restores the defaults.</summary>
        public static RuntimePlatform PlatformSetting = RuntimePlatform.Android;
        public static string IdentifierSetting = "com.example.actionrpg";
        public static string VersionSetting = "1.0";

        internal static void ResetState()
        {
            PlatformSetting = RuntimePlatform.Android;
            IdentifierSetting = "com.example.actionrpg";
            VersionSetting = "1.0";
        }

        public static RuntimePlatform platform { get { return PlatformSetting; } }
        public static string identifier { get { return IdentifierSetting; } }
        public static string version { get { return VersionSetting; } }
        public static bool isEditor { get { return false; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
                SystemLanguage l;
                if (!string.IsNullOrEmpty(s) && Enum.TryParse(s.Trim(), true, out l)) return l;
                return SystemLanguage.English;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                p = Path.GetFullPath(p);
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
        public static void Quit()
        {
            Debug.Log("[quit]");
            if (!Engine.QuitRequested) { Engine.QuitRequested = true; Engine.SendApplicationQuit(); }
        }
    }
}
