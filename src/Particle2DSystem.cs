using System.Collections;
using UnityEngine;

/// <summary>
/// A 2D sprite effect: its renderers (the particles) show while it plays. A one-shot effect stops
/// by itself after duration; a looping one plays until Stop.
/// </summary>
public class Particle2DSystem : MonoBehaviour
{
    public bool loop = false;
    [Tooltip("Seconds a one-shot effect plays.")]
    public float duration = 1f;
    [Tooltip("Seconds the last particles stay after Stop(false).")]
    public float lifetime = 0.5f;

    public bool isPlaying { get; private set; }

    private void Awake()
    {
        if (!isPlaying)
        {
            ShowParticles(false);
        }
    }

    public void Play()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        isPlaying = true;
        ShowParticles(true);
        if (!loop)
        {
            StartCoroutine(DelayClear(duration));
        }
    }

    /// <summary>
    /// Stops emitting. clear removes the particles at once; otherwise they go after lifetime.
    /// </summary>
    public void Stop(bool clear)
    {
        StopAllCoroutines();
        isPlaying = false;
        if (clear || !gameObject.activeInHierarchy)
        {
            ShowParticles(false);
        }
        else
        {
            StartCoroutine(DelayClear(lifetime));
        }
    }

    private IEnumerator DelayClear(float delay)
    {
        yield return new WaitForSeconds(delay);
        isPlaying = false;
        ShowParticles(false);
    }

    private void ShowParticles(bool visible)
    {
        foreach (Renderer particle in GetComponentsInChildren<Renderer>(true))
        {
            particle.enabled = visible;
        }
    }
}
