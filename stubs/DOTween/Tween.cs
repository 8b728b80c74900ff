// Stand-in for DOTween's DG.Tweening.Tween: anything that plays over time (a Tweener or a
// Sequence). It starts on the first tween update after it was made, after its delay, and is
// killed when it completes, when Kill is called, or when its target has been destroyed.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object target;
        public TweenCallback onComplete;

        internal float m_Delay;
        // -1 loops forever.
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Active = true;
        internal bool m_Complete;
        internal bool m_Started;
        // The sequence that owns this tween and plays it; null for a tween that plays on its own.
        internal Sequence m_Owner;
        // Kept in double so that frame times add up exactly enough (6 frames reach 0.2 s).
        private double m_Elapsed;

        // Length of one loop.
        internal abstract float Duration { get; }

        // Reads the start values when the tween starts.
        internal abstract void Startup();

        // Moves to a time since the start (loops included); true once past the end of the last loop.
        internal abstract bool Goto(float position);

        internal bool TargetDestroyed
        {
            get { return target is Object o && o == null; }
        }

        // One frame of a tween that plays on its own.
        internal void Update(float deltaTime)
        {
            m_Elapsed += deltaTime;
            double position = m_Elapsed - m_Delay + 1e-5;
            if (position < 0)
                return;
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            if (Goto((float)position))
                Complete();
        }

        internal void Complete()
        {
            m_Complete = true;
            m_Active = false;
            if (onComplete != null)
                onComplete();
        }

        // Killing with complete first jumps to the end (not for endless loops) and runs OnComplete.
        // A tween inside a sequence is played by the sequence and cannot be killed on its own.
        internal void DoKill(bool complete)
        {
            if (!m_Active || m_Owner != null)
                return;
            if (complete && m_Loops != -1)
            {
                if (!m_Started)
                {
                    m_Started = true;
                    Startup();
                }
                Goto(float.MaxValue);
                Complete();
                return;
            }
            m_Active = false;
        }
    }
}
