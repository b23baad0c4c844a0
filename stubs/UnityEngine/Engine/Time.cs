// Stand-in for the Unity engine: UnityEngine.Time (simulated time, advanced by EngineHost frames).
namespace UnityEngine
{
    /// <summary>
    /// realtimeSinceStartup sums simulated frame times, unlike Unity's, which reads a real clock.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float _frameTime)
        {
            frameCount++;
            unscaledDeltaTime = _frameTime;
            realtimeSinceStartup += _frameTime;
            deltaTime = _frameTime * timeScale;
            time += deltaTime;
        }

        internal static void ResetTime()
        {
            time = 0f;
            deltaTime = 0f;
            realtimeSinceStartup = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
