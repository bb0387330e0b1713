// Stand-in for the UnityEngine.SceneManagement namespace: the game only imports it, so one placeholder type keeps the using valid.
namespace UnityEngine.SceneManagement
{
    internal static class NamespacePlaceholder
    {
    }
}
