// Stand-in for Unity's YieldInstruction (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine yields to wait on the engine.</summary>
    public class YieldInstruction
    {
    }
}
