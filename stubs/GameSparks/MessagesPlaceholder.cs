// Stand-in for the GameSparks SDK's GameSparks.Api.Messages namespace (only imported by the game; this placeholder makes the namespace exist).
namespace GameSparks.Api.Messages
{
    internal static class MessagesPlaceholder
    {
    }
}
