// Stand-in for DOTween's UI module DOTweenModuleUI (DG.Tweening): tweens on RectTransform, Image and Slider.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOAnchorPosY requires snapping here, where DOTween makes it optional (false by default), and
    /// DOValue has no snapping argument at all, unlike DOTween's, which takes an optional one.
    /// </summary>
    public static class DOTweenModuleUI
    {
        /// <summary>Tweens anchoredPosition.y to endValue.</summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.anchoredPosition.y, t =>
            {
                Vector2 position = target.anchoredPosition;
                position.y = Tweener.Snap(start + (endValue - start) * t, snapping);
                target.anchoredPosition = position;
            });
        }

        /// <summary>Tweens the image's alpha to endValue.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.color.a, t =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * t;
                target.color = color;
            });
        }

        /// <summary>Tweens the slider's value to endValue.</summary>
        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.value, t =>
            {
                target.value = start + (endValue - start) * t;
            });
        }
    }
}
