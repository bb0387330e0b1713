// Stand-in for Unity's AudioSource (plain engine stand-in: plays nothing; keeps the volume and the last one-shot clip).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float volumeValue = 1f;

        /// <summary>0..1, clamped as in Unity.</summary>
        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        /// <summary>The clip last passed to PlayOneShot.</summary>
        public AudioClip LastClip { get; private set; }

        /// <summary>How many one-shots were played.</summary>
        public int OneShotCount { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            LastClip = clip;
            OneShotCount++;
        }
    }
}
