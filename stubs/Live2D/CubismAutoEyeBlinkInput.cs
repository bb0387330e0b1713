// Stand-in for Live2D Cubism's CubismAutoEyeBlinkInput (automatic eye blinking of a model): keeps what was set.
using UnityEngine;

namespace Live2D.Cubism.Framework
{
    /// <summary>Blinks nothing; keeps IsPaused.</summary>
    public class CubismAutoEyeBlinkInput : MonoBehaviour
    {
        /// <summary>True while blinking is paused.</summary>
        public bool IsPaused;

        /// <summary>Puts the blink back to its start (eyes open).</summary>
        public void Reset()
        {
        }
    }
}
