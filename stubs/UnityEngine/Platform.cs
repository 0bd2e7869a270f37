// Stand-in for Unity's Screen, QualitySettings, SystemInfo and SleepTimeout: fixed phone-like values.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Settable here; in Unity, width and height are read-only and change through
        /// Screen.SetResolution.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "crabwar-player-0001"; } }
        public static string deviceModel { get { return "CrabWar Player"; } }
        public static string deviceName { get { return "CrabWar Player"; } }
        public static string operatingSystem { get { return "Android OS 8.0"; } }
        public static int systemMemorySize { get { return 4096; } }
    }
}
