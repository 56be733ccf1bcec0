// Stand-in for UnityEngine.Time: the simulated clock advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Not smoothed here: it is simply deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float fixedTime { get { return time; } }
        public static float fixedUnscaledTime { get { return unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }
        public static float timeScale
        {
            get { return scale; }
            set { if (value < 0f) throw new System.ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }
        static float levelLoadTime;

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Not capped at maximumDeltaTime, unlike Unity, which clamps deltaTime to it.
            deltaTime = dt * scale;
            time += deltaTime;
        }
        internal static void SceneLoaded() { levelLoadTime = time; }
        internal static void ResetClock()
        {
            scale = 1f; deltaTime = 0f; unscaledDeltaTime = 0f; time = 0f; unscaledTime = 0f;
            frameCount = 0; levelLoadTime = 0f; fixedDeltaTime = 0.02f; maximumDeltaTime = 0.3333333f; captureFramerate = 0;
        }
    }
}
