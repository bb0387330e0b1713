// Stand-in for DOTween's Tweener (DG.Tweening): one value of one target moved from its start to an end value.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens one value. The start value is read when the tween first runs (or when its sequence
    /// reaches it); the value then follows DOTween's default ease (OutQuad) to the end value.
    /// A duration of 0 applies the end value at once.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> apply;
        private bool started;

        /// <param name="startup">Reads the start value.</param>
        /// <param name="apply">Sets the value at an eased progress (0 = start, 1 = end).</param>
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            if (duration <= 0)
            {
                startup();
                started = true;
                apply(1f);
            }
            DOTween.Add(this);
        }

        internal override double Duration
        {
            get { return Math.Max(0f, duration); }
        }

        internal override bool TargetDestroyed
        {
            get { return target == null; }
        }

        internal override void Goto(double time)
        {
            if (!started)
            {
                startup();
                started = true;
            }
            else if (duration <= 0 && !isSequenced)
            {
                // Already applied at creation.
                return;
            }
            double t = duration > 0 ? Math.Min(1.0, Math.Max(0.0, time / duration)) : 1.0;
            // OutQuad, DOTween's default ease.
            apply((float)(t * (2.0 - t)));
        }

        internal override void Rewind()
        {
            if (started)
            {
                apply(0f);
            }
        }

        /// <summary>Rounds to a whole number when snapping is on.</summary>
        internal static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }
    }
}
