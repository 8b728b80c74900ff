// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): tweens of a UI Image's alpha and a
// RectTransform's anchored position.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return TweenManager.Create<Color, Color, ColorOptions>(target, duration, () =>
            {
                float from = target.color.a;
                return e =>
                {
                    Color c = target.color;
                    c.a = ShortcutExtensions.Lerp(from, endValue, e);
                    target.color = c;
                };
            });
        }

        /// <summary>
        /// Takes no snapping argument, unlike DOTween's DOAnchorPosX and DOAnchorPosY, which accept
        /// an optional bool snapping that rounds the values to integers.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return TweenManager.Create<Vector2, Vector2, VectorOptions>(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return e => target.anchoredPosition = new Vector2(ShortcutExtensions.Lerp(from, endValue, e), target.anchoredPosition.y);
            });
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return TweenManager.Create<Vector2, Vector2, VectorOptions>(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return e => target.anchoredPosition = new Vector2(target.anchoredPosition.x, ShortcutExtensions.Lerp(from, endValue, e));
            });
        }
    }
}
