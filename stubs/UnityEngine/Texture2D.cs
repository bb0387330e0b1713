// Stand-in for Unity's Texture2D (plain engine stand-in: renders nothing; a blank placeholder).
namespace UnityEngine
{
    /// <summary>A blank placeholder texture (no pixels).</summary>
    public sealed class Texture2D : Object
    {
        internal Texture2D(string name)
        {
            this.name = name;
        }
    }
}
