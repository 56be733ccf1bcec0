// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: values kept in UnityEngine.PlayerPrefs under an
// encoded key, the value masked with a key-derived mask.
using System;
using System.Text;
using CodeStage.AntiCheat.Storage;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetString(PrefsCodec.EncodeKey(key), PrefsCodec.EncodeInt(key, value));
        }

        /// <summary>The stored int, or 0 when the key is missing or its value can't be read.</summary>
        public static int GetInt(string key)
        {
            string k = PrefsCodec.EncodeKey(key);
            if (!PlayerPrefs.HasKey(k)) return 0;
            int value;
            return PrefsCodec.TryDecodeInt(key, PlayerPrefs.GetString(k), out value) ? value : 0;
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(PrefsCodec.EncodeKey(key));
        }
    }
}

namespace CodeStage.AntiCheat.Storage
{
    /// <summary>Encodes ObscuredPrefs keys and values: the key as base64 of its UTF-8 bytes XOR a fixed
    /// secret, an int as "i:" + base64 of its bytes XOR a mask derived from the key.</summary>
    internal static class PrefsCodec
    {
        private const string Secret = "stand-in-prefs";

        internal static string EncodeKey(string key)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(key ?? "");
            for (int i = 0; i < bytes.Length; i++) bytes[i] ^= (byte)Secret[i % Secret.Length];
            return Convert.ToBase64String(bytes);
        }

        internal static string EncodeInt(string key, int value)
        {
            return "i:" + Convert.ToBase64String(BitConverter.GetBytes(value ^ Mask(key)));
        }

        internal static bool TryDecodeInt(string key, string stored, out int value)
        {
            value = 0;
            if (stored == null || !stored.StartsWith("i:", StringComparison.Ordinal)) return false;
            try
            {
                byte[] bytes = Convert.FromBase64String(stored.Substring(2));
                if (bytes.Length != 4) return false;
                value = BitConverter.ToInt32(bytes, 0) ^ Mask(key);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        // FNV-1a over the secret and the key: the same key always gives the same mask.
        private static int Mask(string key)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in Secret + "/" + (key ?? "")) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }
    }
}
