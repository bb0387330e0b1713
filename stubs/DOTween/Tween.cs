// Stand-in for DOTween's Tween base class (DG.Tweening): delay, loops, OnComplete and the per-frame advance.
namespace DG.Tweening
{
    /// <summary>
    /// A running tween or sequence. The frame loop in DOTween advances every tween that is not inside a
    /// sequence; a sequence advances the tweens appended to it.
    /// </summary>
    public abstract class Tween
    {
        // Float error allowed when comparing positions (1/30 s frames summed up).
        internal const double Epsilon = 1e-5;

        internal TweenCallback onComplete;
        internal float delay;
        internal int loops = 1;
        // False once the tween has completed or was killed.
        internal bool active = true;
        // True once appended to a sequence, which then drives it.
        internal bool isSequenced;

        private double delayElapsed;
        private double position;
        private int completedLoops;

        /// <summary>Length of one loop in seconds.</summary>
        internal abstract double Duration { get; }

        /// <summary>Puts the tween at the given time within the current loop.</summary>
        internal abstract void Goto(double time);

        /// <summary>Sets the tween back to the start of a loop.</summary>
        internal abstract void Rewind();

        /// <summary>True when the object the tween animates has been destroyed.</summary>
        internal virtual bool TargetDestroyed
        {
            get { return false; }
        }

        /// <summary>Advances the tween by one frame's time.</summary>
        internal void Update(double deltaTime)
        {
            if (TargetDestroyed)
            {
                active = false;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed + Epsilon < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            position += deltaTime;
            while (true)
            {
                double duration = Duration;
                if (position + Epsilon < duration)
                {
                    Goto(position);
                    return;
                }
                Goto(duration);
                if (!active)
                {
                    return;
                }
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Complete();
                    return;
                }
                // Restart loop: back to the start, carrying the time left over.
                position = System.Math.Max(0, position - duration);
                Rewind();
                if (duration <= 0)
                {
                    // An empty loop runs once a frame.
                    return;
                }
            }
        }

        /// <summary>Ends the tween and raises OnComplete.</summary>
        internal void Complete()
        {
            active = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
