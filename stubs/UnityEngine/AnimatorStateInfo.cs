// Stand-in for Unity's AnimatorStateInfo (plain engine stand-in: only a parameter type of StateMachineBehaviour callbacks).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }
}
