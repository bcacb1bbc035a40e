// Stand-in for UnityEngine's Time (outside code, not rebuilt): advances with EngineLoop frames.
namespace UnityEngine
{
    public static class Time
    {
        static float timeScaleValue = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        // Counted in frames, like the other clocks, so runs are repeatable.
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get => timeScaleValue; set => timeScaleValue = value < 0f ? 0f : value; }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledTime += frame;
            deltaTime = frame * timeScaleValue;
            time += deltaTime;
        }

        internal static void ResetState()
        {
            time = deltaTime = unscaledTime = 0f;
            frameCount = 0;
            timeScaleValue = 1f;
        }
    }
}
