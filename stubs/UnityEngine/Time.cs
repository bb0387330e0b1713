// Stand-in for Unity's Time (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Game time: every frame lasts a fixed 1/30 s, so runs repeat exactly.</summary>
    public static class Time
    {
        internal const float FrameSeconds = 1f / 30f;

        private static int frames;

        /// <summary>Frames stepped since the last Engine.Reset.</summary>
        public static int frameCount
        {
            get { return frames; }
            internal set { frames = value; }
        }

        /// <summary>How fast game time runs: 0 stops deltaTime (a pause), 1 is normal; Engine.Reset sets 1.</summary>
        public static float timeScale { get; set; } = 1f;

        /// <summary>The frame's game time: 1/30 s times timeScale.</summary>
        public static float deltaTime
        {
            get { return FrameSeconds * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameSeconds; }
        }

        /// <summary>Seconds since the last Engine.Reset (frameCount / 30).</summary>
        public static float time
        {
            get { return (float)(frames / 30.0); }
        }
    }
}
