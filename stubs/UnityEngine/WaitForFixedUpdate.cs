// Stand-in for Unity's WaitForFixedUpdate (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Waits until after the next FixedUpdate step.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
