// Stand-in for Unity's Component (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        /// <summary>The GameObject this component is attached to (set by GameObject).</summary>
        internal GameObject Owner;

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner == null ? null : Owner.transform; }
        }

        /// <summary>A component's name is its GameObject's name.</summary>
        public override string name
        {
            get { return Owner == null ? base.name : Owner.name; }
            set
            {
                if (Owner == null)
                {
                    base.name = value;
                }
                else
                {
                    Owner.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return Owner == null ? default(T) : Owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return Owner == null ? default(T) : Owner.GetComponentInChildren<T>();
        }
    }
}
