// Stand-in for Unity's AudioSource (plain engine stand-in: plays nothing; keeps the volume).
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

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
