// Stand-in for Unity's AudioClip, AudioSource (the speaker: playing prints `sound CLIPNAME`) and
// Animator (takes the state it is told to play; nothing is animated).
namespace UnityEngine
{
    /// <summary>
    /// Keeps audio and animator state without producing sound or animation; playing a clip only
    /// prints its name.
    /// </summary>
    public sealed class AudioClip : Object
    {
        float m_Length;

        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
        }

        public float length { get { return m_Length; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        bool m_Playing;
        double m_StartTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        // Until stopped, or until a clip that does not loop has played its length.
        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.s_Time <= m_StartTime + m_Clip.length); }
        }

        public void Play()
        {
            if (m_Clip == null)
                return;
            Engine.Print("sound " + m_Clip.name);
            m_Playing = true;
            m_StartTime = Time.s_Time;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored here; Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
                Engine.Print("sound " + clip.name);
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public class Animator : Behaviour
    {
        internal string m_State;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_State = stateName;
        }
    }
}
