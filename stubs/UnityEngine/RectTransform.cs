// Stand-in for Unity's RectTransform (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>
    /// The Transform of a UI object; the host gets one with AddComponent&lt;RectTransform&gt;().
    /// Anchors are taken as centred, so anchoredPosition is the local x/y.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
