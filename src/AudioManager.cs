using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name. Made on first use on an object that survives scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager s_instance;

    public static AudioManager Instance
    {
        get
        {
            if (!s_instance)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<AudioManager>();
                s_instance.m_effectSource = go.AddComponent<AudioSource>();
                s_instance.m_musicSource = go.AddComponent<AudioSource>();
                s_instance.m_musicSource.loop = true;
            }
            return s_instance;
        }
    }

    private AudioSource m_effectSource;
    private AudioSource m_musicSource;
    private Dictionary<string, AudioClip> m_clips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Plays the sound effect name at volume; with a delay it starts that many seconds later.
    /// </summary>
    public void PlaySoundEffect(string name, float volume = 1f, float delay = 0f)
    {
        if (delay > 0f)
        {
            StartCoroutine(DelayPlaySoundEffect(name, volume, delay));
        }
        else
        {
            m_effectSource.PlayOneShot(GetClip(name), volume);
        }
    }

    /// <summary>
    /// Loops name as the background music, replacing the music that played before.
    /// </summary>
    public void PlayMusic(string name)
    {
        m_musicSource.clip = GetClip(name);
        m_musicSource.Play();
    }

    private IEnumerator DelayPlaySoundEffect(string name, float volume, float delay)
    {
        yield return new WaitForSeconds(delay);
        m_effectSource.PlayOneShot(GetClip(name), volume);
    }

    /// <summary>
    /// The clip of that name, made once and kept.
    /// </summary>
    private AudioClip GetClip(string name)
    {
        AudioClip clip;
        if (!m_clips.TryGetValue(name, out clip))
        {
            clip = AudioClip.Create(name, 1, 1, 44100, false);
            m_clips[name] = clip;
        }
        return clip;
    }
}
