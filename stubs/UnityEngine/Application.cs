// Stand-in for Unity's Application: paths, platform facts, OpenURL and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        static string m_PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (m_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("CRABWAR_DATA");
                    m_PersistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "save") : env;
                    Directory.CreateDirectory(m_PersistentDataPath);
                }
                return m_PersistentDataPath;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static string identifier { get { return "com.evmevan.crabwar"; } }
        public static string productName { get { return "Crab War"; } }
        public static string companyName { get { return "Evmevan"; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        /// <summary>
        /// Always Android, whatever the machine, unlike Unity, which reports the platform the code
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        // A test may set it off
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>
        /// Only prints the address to standard output, where Unity opens it in a browser or handler
        /// app.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
        /// <summary>
        /// Only sets the driver's flag and returns, where a Unity player shuts down.
        /// </summary>
        public static void Quit() { Driver.QuitRequested = true; }

        internal static void ResetState()
        {
            m_PersistentDataPath = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
