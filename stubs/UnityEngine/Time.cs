// Stand-in for Unity's engine: Time, the frame clock (game time scaled by timeScale, and the host's real time).
namespace UnityEngine
{
    /// <summary>Frame times. deltaTime is the real frame time capped at maximumDeltaTime, times timeScale;
    /// inside FixedUpdate it is fixedDeltaTime.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>Real seconds the host has run, not the wall clock.</summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }
}
