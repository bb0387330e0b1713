// Stand-in for Unity's KeyCode (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Keys (only the ones the game reads).</summary>
    public enum KeyCode
    {
        Escape = 27
    }
}
