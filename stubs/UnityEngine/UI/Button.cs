// Stand-in for Unity UI's Button (plain engine stand-in: clicks are the host calling the wired handler).
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
