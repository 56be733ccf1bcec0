// Stand-in for UnityEngine.Debug: log lines go to standard output (and Engine.Logs).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// Fixed at true here; Unity gives false in release player builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        static readonly object gate = new object();
        static void Write(string prefix, object message)
        {
            string s = prefix + (message == null ? "Null" : message.ToString());
            lock (gate)
            {
                Engine.Logs.Add(s);
                Console.WriteLine(s);
            }
        }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("[warning] ", message); }
        public static void LogWarning(object message, Object context) { Write("[warning] ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("[warning] ", string.Format(format, args)); }
        public static void LogError(object message) { Write("[error] ", message); }
        public static void LogError(object message, Object context) { Write("[error] ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("[error] ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("[exception] ", exception); }
        public static void LogException(Exception exception, Object context) { Write("[exception] ", exception); }
        public static void Assert(bool condition) { if (!condition) Write("[assert] ", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("[assert] ", message); }
        /// <summary>
        /// Draws nothing in this stub; in Unity these calls show lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }
}
