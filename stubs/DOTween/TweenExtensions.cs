// Stand-in for DOTween's DG.Tweening.TweenExtensions: controlling a tween once made.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Nothing to do for a tween that is null or already gone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null)
                return;
            t.DoKill(complete);
        }

        // Tweens play on their own and nothing pauses them here.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        // For a coroutine: waits until the tween completes or is killed.
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTweenCompletion(t);
        }

        private sealed class WaitForTweenCompletion : YieldInstruction
        {
            private readonly Tween m_Tween;

            public WaitForTweenCompletion(Tween tween)
            {
                m_Tween = tween;
            }

            public override bool keepWaiting
            {
                get { return m_Tween.m_Active && !m_Tween.m_Complete; }
            }
        }
    }
}
