// Stand-in for Unity's Input (plain engine stand-in: renders nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keys pressed by the host (Engine.PressKey); a press counts during the next frame only.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> pressedForNextFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();

        /// <summary>
        /// Sees only keys given to Press, not a keyboard like Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return pressedThisFrame.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            lock (pressedForNextFrame)
            {
                pressedForNextFrame.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            pressedThisFrame.Clear();
            lock (pressedForNextFrame)
            {
                pressedThisFrame.UnionWith(pressedForNextFrame);
                pressedForNextFrame.Clear();
            }
        }

        internal static void EndFrame()
        {
            pressedThisFrame.Clear();
        }

        internal static void Clear()
        {
            pressedThisFrame.Clear();
            lock (pressedForNextFrame)
            {
                pressedForNextFrame.Clear();
            }
        }
    }
}
