using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a bench tool (a UI object) into the scene. It follows the pointer while dragged and
/// tweens back home when the drag ends or BackPosition is called.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Tooltip("The dragged object; itself by default.")]
    public Transform dragTarget;

    public bool canDrag = true;

    /// <summary>
    /// Raised when the tool is home again after BackPosition.
    /// </summary>
    public Action<UGUIDrag> OnTweenOverAction;

    public bool isDragging { get; private set; }

    private const float BACK_DURATION = 0.3f;

    // Home position in the parent's space, so a bench that slides keeps it right.
    private Vector3 m_startPosition;
    private bool m_isBacking;

    private void Awake()
    {
        if (!dragTarget)
            dragTarget = transform;
        m_startPosition = dragTarget.localPosition;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!canDrag || m_isBacking || isDragging || BlockLayer.IsShowing)
        {
            return;
        }
        isDragging = true;
        m_startPosition = dragTarget.localPosition;
        MoveTo(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        MoveTo(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A drag already ended by BackPosition has nothing left to do.
        if (!isDragging)
        {
            return;
        }
        BackPosition();
    }

    /// <summary>
    /// Ends the drag and tweens the tool home, then raises OnTweenOverAction.
    /// </summary>
    public void BackPosition()
    {
        isDragging = false;
        m_isBacking = true;
        dragTarget.DOKill();
        dragTarget.DOLocalMove(m_startPosition, BACK_DURATION).OnComplete(() =>
        {
            m_isBacking = false;
            if (OnTweenOverAction != null)
            {
                OnTweenOverAction(this);
            }
        });
    }

    void MoveTo(Vector2 screenPos)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPos);
        dragTarget.position = new Vector3(world.x, world.y, dragTarget.position.z);
    }
}
