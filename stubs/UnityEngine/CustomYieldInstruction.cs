// Stand-in for Unity's CustomYieldInstruction (plain engine stand-in: renders nothing).
using System.Collections;

namespace UnityEngine
{
    /// <summary>A wait that lasts while keepWaiting is true (checked each frame after Update).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
