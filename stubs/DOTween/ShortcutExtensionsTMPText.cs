// Stand-in for DOTween Pro's TextMesh Pro module ShortcutExtensionsTMPText (DG.Tweening): DOFade on TMP_Text.
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        /// <summary>Tweens the text's alpha to endValue.</summary>
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.color.a, t =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * t;
                target.color = color;
            });
        }
    }
}
