// Stand-in for Unity's AnimationState (plain engine stand-in: holds the clip's name and playback speed).
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }

        public float speed { get; set; } = 1f;
    }
}
