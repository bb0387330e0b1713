// Stand-in for Unity's AnimationState (plain engine stand-in: holds the clip's playback speed).
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationState()
        {
        }

        public float speed { get; set; } = 1f;
    }
}
