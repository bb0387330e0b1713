// Stand-in for Unity's Color (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>An RGBA colour with float channels 0..1.</summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public static Color green
        {
            get { return new Color(0f, 1f, 0f); }
        }

        public static Color red
        {
            get { return new Color(1f, 0f, 0f); }
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f); }
        }
    }
}
