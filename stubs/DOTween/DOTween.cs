// Stand-in for DOTween's DOTween class (DG.Tweening): creates sequences and advances all tweens each engine frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the running tweens and advances them by Time.deltaTime on every Engine.FrameUpdate.
    /// Engine.OnReset drops them all.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Engine.FrameUpdate += Update;
            Engine.OnReset += Clear;
        }

        /// <summary>Creates an empty sequence, which starts on the next frame.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            running.Add(tween);
        }

        // Stops every tween, so that one held by the game no longer reports playing.
        private static void Clear()
        {
            foreach (Tween tween in running)
            {
                tween.active = false;
            }
            running.Clear();
        }

        // Tweens created during this update wait for the next frame.
        private static void Update()
        {
            double deltaTime = Time.deltaTime;
            foreach (Tween tween in running.ToArray())
            {
                if (tween.active && !tween.isSequenced)
                {
                    tween.Update(deltaTime);
                }
            }
            running.RemoveAll(tween => !tween.active || tween.isSequenced);
        }
    }
}
