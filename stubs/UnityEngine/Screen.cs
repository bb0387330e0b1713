// Stand-in for Unity's Screen (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>The screen size in pixels: 1080x1920 unless the host sets it (Engine.SetScreenSize).</summary>
    public static class Screen
    {
        private static int screenWidth = 1080;
        private static int screenHeight = 1920;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        internal static void SetSize(int newWidth, int newHeight)
        {
            screenWidth = newWidth;
            screenHeight = newHeight;
        }
    }
}
