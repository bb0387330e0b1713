// Stand-in for DOTween's ShortcutExtensions (DG.Tweening): tweens on a Transform's local position and scale.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DOLocalMoveX and DOLocalMoveY take no snapping argument here, unlike DOTween's, which accept
    /// an optional one that rounds the value to whole numbers.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>Tweens localPosition.x to endValue.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.localPosition.x, t =>
            {
                Vector3 position = target.localPosition;
                position.x = start + (endValue - start) * t;
                target.localPosition = position;
            });
        }

        /// <summary>Tweens localPosition.y to endValue.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.localPosition.y, t =>
            {
                Vector3 position = target.localPosition;
                position.y = start + (endValue - start) * t;
                target.localPosition = position;
            });
        }

        /// <summary>Tweens localScale to endValue on all three axes.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale, t =>
            {
                target.localScale = new Vector3(
                    start.x + (endValue - start.x) * t,
                    start.y + (endValue - start.y) * t,
                    start.z + (endValue - start.z) * t);
            });
        }
    }
}
