// Stand-in for Unity's AsyncOperation (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>A background operation; a coroutine yielding it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone
        {
            get { return true; }
        }
    }
}
