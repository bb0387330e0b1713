// Stand-in for the UnityEngine.PlayerLoop namespace: the game only imports it, so one placeholder type keeps the using valid.
namespace UnityEngine.PlayerLoop
{
    internal static class NamespacePlaceholder
    {
    }
}
