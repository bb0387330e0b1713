// Stand-in for Unity's WaitUntil (plain engine stand-in: renders nothing).
using System;

namespace UnityEngine
{
    /// <summary>Waits until the predicate returns true.</summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }
}
