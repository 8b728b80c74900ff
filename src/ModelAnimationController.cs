using UnityEngine;

/// <summary>
/// Sits on a model's armature and plays one of its idle animations at random.
/// </summary>
public class ModelAnimationController : MonoBehaviour
{
    [Tooltip("Animator states to pick from.")]
    public string[] animationNames;

    private Animator m_animator;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Plays one of animationNames; does nothing without an Animator.
    /// </summary>
    public void RandomPlayAnimation()
    {
        if (m_animator != null && animationNames.Length > 0)
        {
            m_animator.Play(animationNames[Random.Range(0, animationNames.Length)]);
        }
    }
}
