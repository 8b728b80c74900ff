// Stand-in for DOTween's tween manager (internal): plays every tween that is not in a sequence once
// a frame (Engine.TweenUpdate) by Time.deltaTime; Engine.OnReset drops them all.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.TweenUpdate += Update;
            Engine.OnReset += () =>
            {
                foreach (Tween tween in s_Tweens)
                    tween.m_Active = false;
                s_Tweens.Clear();
            };
        }

        internal static void Add(Tween tween)
        {
            s_Tweens.Add(tween);
        }

        // A tweener of the target; setup runs when it starts and gives what applies the eased share.
        internal static TweenerCore<T1, T2, TPlugOptions> Create<T1, T2, TPlugOptions>(object target, float duration, Func<Action<float>> setup)
            where TPlugOptions : struct
        {
            var tween = new TweenerCore<T1, T2, TPlugOptions>();
            tween.target = target;
            tween.m_Duration = duration;
            tween.m_Setup = setup;
            Add(tween);
            return tween;
        }

        // Tweens made during this update (by a callback) start in the next one.
        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (!tween.m_Active || tween.m_Owner != null)
                    continue;
                if (tween.TargetDestroyed)
                {
                    tween.m_Active = false;
                    continue;
                }
                try
                {
                    tween.Update(deltaTime);
                }
                catch (Exception e)
                {
                    tween.m_Active = false;
                    Engine.Error(e);
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Active || t.m_Owner != null);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Active && tween.m_Owner == null && ReferenceEquals(tween.target, target))
                {
                    tween.DoKill(complete);
                    count++;
                }
            }
            return count;
        }
    }
}
