// Stand-in for Unity's UIBehaviour (plain engine stand-in: base of the UI components).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
