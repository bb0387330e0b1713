// Stand-in for Unity's MonoBehaviour (plain engine stand-in: renders nothing).
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. The engine finds their messages (Awake, OnEnable, Start, Update, ...) by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Awake has run.</summary>
        internal bool Awoken;

        /// <summary>OnEnable has run without a matching OnDisable yet.</summary>
        internal bool IsOn;

        /// <summary>Start has run (or is running as a coroutine).</summary>
        internal bool Started;

        /// <summary>Runs the routine up to its first yield now, then on as its yields say. Null if the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(routine);
        }

        /// <summary>Calls the method of that name (whatever its access) after the given seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }
    }
}
