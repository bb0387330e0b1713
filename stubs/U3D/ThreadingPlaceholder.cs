// Stand-in for the U3D.Threading namespace (Unity threading helpers), which the game only imports: one placeholder type.
namespace U3D.Threading
{
    internal static class ThreadingPlaceholder
    {
    }
}
