// Stand-in for Unity's RuntimePlatform (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>The platforms the game tells apart (Unity's values).</summary>
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }
}
