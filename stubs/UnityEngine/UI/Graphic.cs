// Stand-in for Unity UI's Graphic (plain engine stand-in: renders nothing; keeps the colour).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        /// <summary>The colour with its alpha (DOFade changes the alpha); white by default.</summary>
        public virtual Color color { get; set; } = Color.white;
    }
}
