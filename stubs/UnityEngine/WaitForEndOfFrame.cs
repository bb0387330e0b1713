// Stand-in for Unity's WaitForEndOfFrame (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Waits until the end of the current frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
