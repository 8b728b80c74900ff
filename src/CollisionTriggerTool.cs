using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A bench tool that reacts to parts of the model: while it is dragged, its tip is tested
/// against its colliders every frame, and over one of them it raises onHover with itself.
/// </summary>
public class CollisionTriggerTool : BaseTool
{
    [Tooltip("Colliders the tip reacts to; empty slots are skipped.")]
    public Collider2D[] colliders = new Collider2D[0];

    [Tooltip("Hints shown while the tool is dragged.")]
    public Transform[] draggingTips = new Transform[0];

    /// <summary>
    /// The collider the tip is over, set before onHover is raised.
    /// </summary>
    public Collider2D currentCollider;

    public UnityEvent onBeginDrag = new UnityEvent();
    public UnityEvent<CollisionTriggerTool> onHover = new UnityEvent<CollisionTriggerTool>();
    public UnityEvent onEndDrag = new UnityEvent();

    public void SetTouchEnable(bool enable)
    {
        GetComponent<Image>().raycastTarget = enable;
    }

    public void SetDragEnable(bool enable)
    {
        drager.canDrag = enable;
    }

    protected override void OnToolBeginDrag()
    {
        base.OnToolBeginDrag();
        SetTipsActive(true);
        onBeginDrag.Invoke();
    }

    protected override void OnToolDrag()
    {
        Vector2 tip = TipPosition;
        for (int i = 0; i < colliders.Length; i++)
        {
            // Slots are cleared or their colliders destroyed by the views once a part is done.
            Collider2D c = colliders[i];
            if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.OverlapPoint(tip))
            {
                currentCollider = c;
                onHover.Invoke(this);
                break;
            }
        }
    }

    protected override void OnToolEndDrag()
    {
        base.OnToolEndDrag();
        SetTipsActive(false);
        onEndDrag.Invoke();
    }

    void SetTipsActive(bool active)
    {
        for (int i = 0; i < draggingTips.Length; i++)
        {
            if (draggingTips[i] != null)
            {
                draggingTips[i].gameObject.SetActive(active);
            }
        }
    }
}
