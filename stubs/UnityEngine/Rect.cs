// Stand-in for Unity's Rect (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>A rectangle by position and size.</summary>
    public struct Rect
    {
        private float xMin;
        private float yMin;
        private float rectWidth;
        private float rectHeight;

        public Rect(float x, float y, float width, float height)
        {
            xMin = x;
            yMin = y;
            rectWidth = width;
            rectHeight = height;
        }
    }
}
