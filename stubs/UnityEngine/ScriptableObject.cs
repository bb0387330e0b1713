// Stand-in for Unity's ScriptableObject (plain engine stand-in: base of StateMachineBehaviour).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
