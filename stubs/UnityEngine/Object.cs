// Stand-in for Unity's Object (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private static int nextInstanceId;

        private int instanceId;
        private string objectName;

        /// <summary>Set when the engine has destroyed the object (at the end of the frame of Destroy).</summary>
        internal bool IsDestroyed;

        public Object()
        {
            instanceId = System.Threading.Interlocked.Increment(ref nextInstanceId);
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal int GetInstanceID()
        {
            return instanceId;
        }

        /// <summary>Destroys the object at the end of the current frame (a GameObject with its children and components).</summary>
        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj);
        }

        /// <summary>Copies the object: a GameObject with its whole hierarchy, a Component with its GameObject's.</summary>
        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        /// <summary>Copies the object: a GameObject with its whole hierarchy, a Component with its GameObject's.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        /// <summary>No scenes are loaded here, so nothing to keep.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = System.Threading.Interlocked.Increment(ref nextInstanceId);
            return copy;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        /// <summary>Reference equality, except that a destroyed object equals null.</summary>
        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsDestroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }
    }
}
