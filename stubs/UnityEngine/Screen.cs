// Stand-in for Unity's Screen (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>The screen size in pixels: a 1080x1920 phone.</summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}
