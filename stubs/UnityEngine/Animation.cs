// Stand-in for Unity's legacy Animation component (plain engine stand-in: renders nothing; keeps each clip's state).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> states;
        private int statesOwner; // instance id the states belong to: a copy made by Instantiate starts its own

        /// <summary>The state of the named clip; the same object each time, so its speed is kept.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (statesOwner != GetInstanceID())
                {
                    states = new Dictionary<string, AnimationState>();
                    statesOwner = GetInstanceID();
                }
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        /// <summary>Plays the default clip. Animation events are not simulated.</summary>
        public bool Play()
        {
            return Play("");
        }

        public bool Play(string animation)
        {
            return true;
        }
    }
}
