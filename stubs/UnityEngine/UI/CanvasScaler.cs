// Stand-in for Unity UI's CanvasScaler (plain engine stand-in: no layout; keeps the width/height match).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}
