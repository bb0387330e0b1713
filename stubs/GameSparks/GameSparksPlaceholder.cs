// Stand-in for the GameSparks SDK's root namespace (only imported by the game; this placeholder makes the namespace exist).
namespace GameSparks
{
    internal static class GameSparksPlaceholder
    {
    }
}
