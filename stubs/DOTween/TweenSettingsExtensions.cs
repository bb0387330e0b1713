// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening): building sequences and setting delay, loops and OnComplete.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Adds a tween that starts when everything appended before it has finished.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AddTween(t);
            return s;
        }

        /// <summary>Adds a callback that runs when the sequence reaches it.</summary>
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(callback);
            return s;
        }

        /// <summary>Adds a wait.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        /// <summary>Sets the callback raised once the tween has finished all its loops.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Sets a wait before the tween starts (once, not per loop).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>Sets how many times the tween runs, restarting each time; -1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }
}
