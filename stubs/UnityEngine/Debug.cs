// Stand-in for Unity's Debug: log messages go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true, where Unity gives true only in the editor and development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(string prefix, object message) { Console.Error.WriteLine(prefix + (message ?? "Null")); }

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context argument is ignored here.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogError(object message, Object context) { Write("error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("exception: ", exception); }
        public static void LogException(Exception exception, Object context) { Write("exception: ", exception); }
        public static void Assert(bool condition) { if (!condition) Write("assertion failed", ""); }
        public static void Assert(bool condition, object message) { if (!condition) Write("assertion failed: ", message); }
    }
}
