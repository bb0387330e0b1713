// Stand-in for Unity's WaitForSeconds (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Waits the given number of seconds of game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
