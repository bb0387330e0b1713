// Stand-in for Unity's Animator (plain engine stand-in: renders nothing; remembers the state played).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last passed to Play, null before any Play.</summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }

        /// <summary>Parameters drive no state machine here.</summary>
        public void SetBool(string name, bool value)
        {
        }

        public void SetTrigger(string name)
        {
        }
    }
}
