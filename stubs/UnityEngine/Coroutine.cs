// Stand-in for Unity's Coroutine (plain engine stand-in: renders nothing).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A running coroutine; another coroutine yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal bool Finished;

        /// <summary>What the coroutine waits on: the yielded value.</summary>
        internal object Waiting;

        /// <summary>Frame and engine phase at which it yielded.</summary>
        internal int YieldFrame;
        internal long YieldPhase;

        /// <summary>Game time at which a WaitForSeconds ends.</summary>
        internal float ResumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routines.Push(routine);
        }
    }
}
