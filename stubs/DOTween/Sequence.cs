// Stand-in for DOTween's Sequence (DG.Tweening): tweens, intervals and callbacks run one after the other.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Runs its appended items in order: each tween starts when the one before it ends, intervals
    /// wait, callbacks run when reached. Reaching a tween whose target was destroyed stops the sequence.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public double Start;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        private readonly List<Item> items = new List<Item>();
        private double duration;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal override double Duration
        {
            get { return duration; }
        }

        internal void AddTween(Tween tween)
        {
            tween.isSequenced = true;
            items.Add(new Item { Start = duration, Tween = tween });
            // Only one loop of the appended tween counts, and it is never looped here, unlike
            // DOTween, which gives an appended tween a span of its duration times its loops
            // (infinite loops counted as one).
            duration += tween.Duration;
        }

        internal void AddInterval(float interval)
        {
            duration += Math.Max(0f, interval);
        }

        internal void AddCallback(TweenCallback callback)
        {
            items.Add(new Item { Start = duration, Callback = callback });
        }

        internal override void Goto(double time)
        {
            foreach (Item item in items.ToArray())
            {
                if (time + Epsilon < item.Start)
                {
                    return;
                }
                if (item.Done)
                {
                    continue;
                }
                if (item.Callback != null)
                {
                    item.Done = true;
                    item.Callback();
                }
                else
                {
                    if (item.Tween.TargetDestroyed)
                    {
                        active = false;
                        return;
                    }
                    double local = time - item.Start;
                    if (local + Epsilon >= item.Tween.Duration)
                    {
                        local = item.Tween.Duration;
                        // A finished appended tween is only marked done; its Complete is never
                        // called, so its OnComplete callback does not run, unlike DOTween, which
                        // raises OnComplete for tweens inside a sequence.
                        item.Done = true;
                    }
                    item.Tween.Goto(local);
                }
                if (!active)
                {
                    return;
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].Tween != null)
                {
                    items[i].Tween.Rewind();
                }
                items[i].Done = false;
            }
        }
    }
}
