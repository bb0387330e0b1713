// Stand-in for Unity's Canvas (plain engine stand-in: renders nothing; keeps its camera).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
