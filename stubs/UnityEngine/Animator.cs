// Stand-in for Unity's Animator (plain engine stand-in: renders nothing; remembers the state played and the parameters set).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools;
        private int boolsOwner; // instance id the parameters belong to: a copy made by Instantiate starts its own

        /// <summary>The state last passed to Play, null before any Play.</summary>
        public string CurrentState { get; private set; }

        /// <summary>The trigger last set, null before any SetTrigger.</summary>
        public string LastTrigger { get; private set; }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }

        public void SetBool(string name, bool value)
        {
            if (boolsOwner != GetInstanceID())
            {
                bools = new Dictionary<string, bool>();
                boolsOwner = GetInstanceID();
            }
            bools[name] = value;
        }

        /// <summary>Host-facing read of a bool parameter (false when never set).</summary>
        public bool GetBool(string name)
        {
            bool value;
            return boolsOwner == GetInstanceID() && bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            LastTrigger = name;
        }
    }
}
