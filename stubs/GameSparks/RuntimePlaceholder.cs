// Stand-in for the GameSparks SDK's GameSparks.Runtime namespace (only imported by the game; this placeholder makes the namespace exist).
namespace GameSparks.Runtime
{
    internal static class RuntimePlaceholder
    {
    }
}
