// Stand-in for Unity's EventSystem (plain engine stand-in: no pointer input; whether the pointer is over UI is a value the host sets).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;

        static EventSystem()
        {
            Engine.OnReset += () => currentSystem = null;
        }

        /// <summary>The EventSystem enabled last; one is made on a new "EventSystem" object when none is enabled.</summary>
        public static EventSystem current
        {
            get
            {
                if (currentSystem == null)
                {
                    currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return currentSystem;
            }
        }

        /// <summary>Host-facing: what IsPointerOverGameObject answers (false by default).</summary>
        public bool PointerOverUI { get; set; }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return PointerOverUI;
        }

        private void OnEnable()
        {
            currentSystem = this;
        }

        private void OnDisable()
        {
            if (currentSystem == this)
            {
                currentSystem = null;
            }
        }
    }
}
