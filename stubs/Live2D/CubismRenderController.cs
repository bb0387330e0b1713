// Stand-in for Live2D Cubism's CubismRenderController (draws a model): renders nothing, keeps the opacity.
using UnityEngine;

namespace Live2D.Cubism.Rendering
{
    /// <summary>Renders nothing; keeps the opacity the game sets.</summary>
    public class CubismRenderController : MonoBehaviour
    {
        /// <summary>Opacity of the whole model, 0..1.</summary>
        public float Opacity { get; set; } = 1f;
    }
}
