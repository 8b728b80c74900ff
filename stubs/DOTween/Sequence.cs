// Stand-in for DOTween's DG.Tweening.Sequence: tweens, callbacks and intervals laid out on one
// timeline and played in order. A tween in it reads its start value when the sequence reaches
// it; on a restarted loop every tween goes back to its start value. A tween whose target has been
// destroyed is skipped and the rest goes on. Loops always restart.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            // Played out in the current loop.
            public bool done;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private float m_Duration;
        // Where the last tween, callback or interval was put (Join puts the next one there too).
        private float m_LastInsert;
        private int m_CompletedLoops;

        internal Sequence()
        {
            m_Ease = Ease.Linear;
        }

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal override void Startup()
        {
        }

        internal void Insert(float at, Tween tween)
        {
            tween.m_Owner = this;
            m_Items.Add(new Item { start = at, tween = tween });
            int loops = tween.m_Loops == -1 ? 1 : tween.m_Loops;
            if (at + tween.Duration * loops > m_Duration)
                m_Duration = at + tween.Duration * loops;
            m_LastInsert = at;
        }

        internal void InsertCallback(float at, TweenCallback callback)
        {
            m_Items.Add(new Item { start = at, callback = callback });
            if (at > m_Duration)
                m_Duration = at;
            m_LastInsert = at;
        }

        internal void AddInterval(float interval)
        {
            m_LastInsert = m_Duration;
            m_Duration += interval;
        }

        internal float LastInsert
        {
            get { return m_LastInsert; }
        }

        internal override bool Goto(float position)
        {
            while (true)
            {
                float local = position - m_CompletedLoops * m_Duration;
                if (local < m_Duration)
                {
                    Run(local);
                    return false;
                }
                Run(m_Duration);
                if (!m_Active)
                    return false;
                m_CompletedLoops++;
                if (m_Loops != -1 && m_CompletedLoops >= m_Loops)
                    return true;
                Rewind();
                // An empty endless sequence plays one loop a frame.
                if (m_Duration <= 0)
                    return false;
            }
        }

        // Plays every item whose start is reached, in the order they were added, up to a time in
        // the current loop.
        private void Run(float local)
        {
            for (int i = 0; i < m_Items.Count && m_Active; i++)
            {
                Item item = m_Items[i];
                if (item.done || local < item.start)
                    continue;
                if (item.callback != null)
                {
                    item.done = true;
                    item.callback();
                    continue;
                }
                Tween tween = item.tween;
                if (!tween.m_Active || tween.TargetDestroyed)
                {
                    tween.m_Active = false;
                    item.done = true;
                    continue;
                }
                if (!tween.m_Started)
                {
                    tween.m_Started = true;
                    tween.Startup();
                }
                if (tween.Goto(local - item.start))
                {
                    item.done = true;
                    if (tween.onComplete != null)
                        tween.onComplete();
                }
            }
        }

        // Back to the start of the timeline: the tweens return to their start values, last first.
        private void Rewind()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Item item = m_Items[i];
                item.done = item.tween != null && !item.tween.m_Active;
                if (item.tween != null && item.tween.m_Started && !item.done)
                    item.tween.Goto(0);
            }
        }
    }
}
