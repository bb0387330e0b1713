// Stand-in for the UnityEngine.Events namespace: the game only imports it, so one placeholder type keeps the using valid.
namespace UnityEngine.Events
{
    internal static class NamespacePlaceholder
    {
    }
}
