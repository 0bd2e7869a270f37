// Stand-in for Unity's Time: the engine clock, advanced by Driver.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledTime;
        internal static double unscaledTime_;
        internal static float delta;
        internal static float unscaledDelta;
        internal static int frames;
        static float m_TimeScale = 1f;

        public static float time { get { return (float)scaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)scaledTime; } }
        public static float deltaTime { get { return delta; } }
        /// <summary>
        /// Same as deltaTime here; Unity averages it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return delta; } }
        public static float unscaledTime { get { return (float)unscaledTime_; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        /// <summary>
        /// Advances only with each frame step here, not with the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledTime_; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return frames; } }
        public static float timeScale { get { return m_TimeScale; } set { m_TimeScale = value < 0f ? 0f : value; } }

        internal static void Reset()
        {
            scaledTime = 0;
            unscaledTime_ = 0;
            delta = 0f;
            unscaledDelta = 0f;
            frames = 0;
            m_TimeScale = 1f;
        }

        internal static void Advance(float step)
        {
            frames++;
            unscaledDelta = step;
            delta = step * m_TimeScale;
            unscaledTime_ += step;
            scaledTime += delta;
        }
    }
}
