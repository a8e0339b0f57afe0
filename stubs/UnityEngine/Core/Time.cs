// Stand-in for Unity's Time: a clock that moves by the host's fixed frame step, never by the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        static float scaledTime, frameDelta, frameUnscaledDelta;
        internal static float levelLoadTime;
        internal static bool inFixedStep;

        /// <summary>
        /// Inside fixed steps this still gives the frame's time; Unity gives the fixed-step time
        /// there.
        /// </summary>
        public static float time { get { return scaledTime; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return frameUnscaledDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get { return scaledTime - levelLoadTime; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            frameUnscaledDelta = step;
            frameDelta = step * timeScale;
            scaledTime += frameDelta;
        }

        internal static void ResetClock()
        {
            scaledTime = frameDelta = frameUnscaledDelta = levelLoadTime = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixedStep = false;
        }
    }
}
