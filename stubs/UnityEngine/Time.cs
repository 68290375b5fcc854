// A stand-in for the Unity engine: the frame and physics clocks.
namespace UnityEngine
{
    public static class Time
    {
        private static float _fixedDeltaTime = 0.02f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// Kept at 0.0001 or more, as in the engine.
        /// </summary>
        public static float fixedDeltaTime
        {
            get => _fixedDeltaTime;
            set => _fixedDeltaTime = System.Math.Max(value, 0.0001f);
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            _fixedDeltaTime = 0.02f;
        }
    }
}
