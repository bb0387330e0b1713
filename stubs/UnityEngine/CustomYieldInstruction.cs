// Stand-in for Unity's CustomYieldInstruction (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>A wait that lasts while keepWaiting is true (checked each frame after Update).</summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
