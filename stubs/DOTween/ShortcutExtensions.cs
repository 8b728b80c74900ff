// Stand-in for DOTween's DG.Tweening.ShortcutExtensions: tweens of a Transform (position, scale,
// rotation) and DOKill. An X or Y tween moves that axis only and leaves the others as they are.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOMove, DOMoveY, DOLocalMove, DOLocalMoveX and DOLocalMoveY take no snapping argument
        /// here, unlike DOTween, where each accepts an optional bool snapping that rounds the
        /// values to integers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 from = target.position;
                return e => target.position = Lerp(from, endValue, e);
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return TweenManager.Create<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float from = target.position.y;
                return e =>
                {
                    Vector3 p = target.position;
                    p.y = Lerp(from, endValue, e);
                    target.position = p;
                };
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return e => target.localPosition = Lerp(from, endValue, e);
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return TweenManager.Create<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float from = target.localPosition.x;
                return e =>
                {
                    Vector3 p = target.localPosition;
                    p.x = Lerp(from, endValue, e);
                    target.localPosition = p;
                };
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenManager.Create<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float from = target.localPosition.y;
                return e =>
                {
                    Vector3 p = target.localPosition;
                    p.y = Lerp(from, endValue, e);
                    target.localPosition = p;
                };
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = Lerp(from, endValue, e);
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // The add modes turn by endValue (Euler degrees) about the object's own axes (LocalAxisAdd)
        // or the parent's (WorldAxisAdd); Fast turns to endValue the short way round, FastBeyond360
        // goes angle by angle from the current Euler angles.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Create<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                switch (mode)
                {
                    case RotateMode.LocalAxisAdd:
                        return e => target.localRotation = from * Quaternion.Euler(endValue * e);
                    case RotateMode.WorldAxisAdd:
                        return e => target.localRotation = Quaternion.Euler(endValue * e) * from;
                    case RotateMode.FastBeyond360:
                        Vector3 fromAngles = target.localEulerAngles;
                        return e => target.localRotation = Quaternion.Euler(Lerp(fromAngles, endValue, e));
                    default:
                        Quaternion to = Quaternion.Euler(endValue);
                        return e => target.localRotation = Quaternion.SlerpUnclamped(from, to, e);
                }
            });
        }

        // Kills the tweens whose target is this component (a Transform's tweens: move, scale,
        // rotate).
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        internal static float Lerp(float from, float to, float e)
        {
            return from + (to - from) * e;
        }

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float e)
        {
            return new Vector3(Lerp(from.x, to.x, e), Lerp(from.y, to.y, e), Lerp(from.z, to.z, e));
        }
    }
}
