// Stand-in for Unity's BoxCollider2D (plain engine stand-in: no physics; the host sends the touch messages).
namespace UnityEngine
{
    /// <summary>The shape that makes an object receive OnMouseDown/OnMouseEnter/OnMouseUp in Unity.</summary>
    public class BoxCollider2D : Behaviour
    {
    }
}
