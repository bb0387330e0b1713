// Stand-in for Unity's AudioClip (plain engine stand-in: renders nothing; a blank placeholder).
namespace UnityEngine
{
    /// <summary>A blank placeholder sound (no samples).</summary>
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
        }
    }
}
