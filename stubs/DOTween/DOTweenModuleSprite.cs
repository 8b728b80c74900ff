// Stand-in for DOTween's sprite module (DG.Tweening.DOTweenModuleSprite): a SpriteRenderer's alpha.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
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
    }
}
