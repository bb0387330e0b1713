// Stand-in for Unity's Behaviour (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>Switching a MonoBehaviour on or off runs its OnEnable or OnDisable (when its object is active).</summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null)
                {
                    Engine.Refresh(behaviour);
                }
            }
        }

        /// <summary>Sets the flag without messages (used when copying).</summary>
        internal void SetEnabledQuietly(bool value)
        {
            isEnabled = value;
        }
    }
}
