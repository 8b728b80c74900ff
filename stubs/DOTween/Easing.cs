// Stand-in for DOTween's easing: the share of the change reached at a share t (0..1) of the time.
using System;

namespace DG.Tweening
{
    internal static class Easing
    {
        const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2 - t);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return (float)(1 - Math.Cos(t * Math.PI)) / 2;
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((BackOvershoot + 1) * t + BackOvershoot) + 1;
                case Ease.OutElastic:
                    // Springs past the end and settles, with a period of 0.3.
                    if (t <= 0 || t >= 1)
                        return t <= 0 ? 0 : 1;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
                default:
                    throw new ArgumentOutOfRangeException(nameof(ease));
            }
        }
    }
}
