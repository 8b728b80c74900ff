using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sits beside a SpriteDrag: while the sprite is dragged and its position is inside
/// hoverCollider2D, onHover is raised with this tool every frame.
/// </summary>
public class SpriteCollisionTriggerTool : MonoBehaviour
{
    public Collider2D hoverCollider2D;

    public UnityEvent<SpriteCollisionTriggerTool> onHover = new UnityEvent<SpriteCollisionTriggerTool>();

    private void Start()
    {
        GetComponent<SpriteDrag>().OnDragAction += OnDrag;
    }

    void OnDrag(SpriteDrag drag)
    {
        // The view destroys the collider once it has been used.
        if (hoverCollider2D != null && hoverCollider2D.enabled && hoverCollider2D.OverlapPoint(transform.position))
        {
            onHover.Invoke(this);
        }
    }
}
