// Stand-in for Unity's ParticleSystem (plain engine stand-in: emits nothing; tracks whether it is playing and emitting).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>True between Play and Stop.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Unity's old emission switch (emission.enabled in newer versions); on by default.</summary>
        public bool enableEmission { get; set; } = true;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
