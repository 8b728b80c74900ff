// Stand-in for DOTween's DG.Tweening.Tweener: a tween of one value from where it is when the tween
// starts to an end value, over a duration, with an ease and loops.
using System;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal float m_Duration;
        // Called at the start: reads the start value and gives what applies the eased share
        // (0 = start, 1 = end; beyond for overshooting eases and incremental loops).
        internal Func<Action<float>> m_Setup;
        private Action<float> m_Apply;

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal override void Startup()
        {
            m_Apply = m_Setup();
        }

        internal override bool Goto(float position)
        {
            bool finished = m_Loops != -1 && position >= m_Duration * m_Loops;
            int loop;
            float share;
            if (finished)
            {
                loop = m_Loops - 1;
                share = 1;
            }
            else if (m_Duration <= 0)
            {
                loop = 0;
                share = 1;
            }
            else
            {
                loop = (int)(position / m_Duration);
                share = position / m_Duration - loop;
            }
            float eased = m_LoopType == LoopType.Yoyo && loop % 2 == 1
                ? Easing.Evaluate(m_Ease, 1 - share)
                : Easing.Evaluate(m_Ease, share);
            if (m_LoopType == LoopType.Incremental)
                eased += loop;
            m_Apply(eased);
            return finished;
        }
    }
}
