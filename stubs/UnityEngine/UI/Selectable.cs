// Stand-in for Unity UI's Selectable (plain engine stand-in: no pointer input; keeps whether it is interactable).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
