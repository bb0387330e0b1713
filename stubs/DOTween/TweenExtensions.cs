// Stand-in for DOTween's TweenExtensions (DG.Tweening): IsPlaying and Kill.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>True while the tween is running (its delay included), false once completed or killed.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t.active;
        }

        /// <summary>Stops the tween where it is.</summary>
        public static void Kill(this Tween t)
        {
            t.active = false;
        }
    }
}
