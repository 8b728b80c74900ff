/*
 * Polls the mouse in Update instead of using EventSystem callbacks. A press only arms the drag;
 * the first frame it is still held begins the drag, every held frame moves the object, and the
 * release ends it. Each phase is reported through the four Action fields. With backToStartOnEnd
 * the object tweens home and takes no new press until that tween completes.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Drags a world sprite with the pointer. A press must hit this object's collider first; the
/// sprite then follows the pointer until release.
/// </summary>
public class SpriteDrag : MonoBehaviour
{
    public bool canDrag = true;

    [Tooltip("Layers a press is tested against.")]
    public LayerMask dragRayCastMask = -1;

    // Set by the callers, which test the drop themselves in OnEndDragAction.
    public LayerMask dropRayCastMask = -1;

    [Tooltip("No drag when the press is on UI.")]
    public bool dragCheckUGUI = true;

    [Tooltip("Z offset while dragged; negative is nearer the camera.")]
    public float dragOffsetZ = 0;

    [Tooltip("Put the origin at the pointer plus dragOffset while dragged, else keep the grab offset.")]
    public bool isDragOriginPoint = false;
    public Vector2 dragOffset;

    [Tooltip("Tween back to where the drag began on release.")]
    public bool backToStartOnEnd = false;

    public Action<SpriteDrag> OnBeginDragAction;
    public Action<SpriteDrag> OnDragAction;
    public Action<SpriteDrag> OnEndDragAction;
    public Action<SpriteDrag> OnTweenBackAction;

    private const float BACK_DURATION = 0.3f;

    private bool m_isDown;
    /// <summary>
    /// Turns true only on the first held frame after the press frame.
    /// </summary>
    private bool m_isDragging;
    private bool m_isBacking;
    private Vector3 m_startPosition;
    private Vector3 m_offset;
    private float m_startZ;

    private void OnDisable()
    {
        m_isDown = false;
        m_isDragging = false;
    }

    private void Update()
    {
        // A drag switched off while held (the coin dropping into the slot) just stops: no end
        // action and no way back.
        if (m_isDown && !canDrag)
        {
            m_isDown = false;
            m_isDragging = false;
        }

        if (Input.GetMouseButtonDown(0))
        {
            m_isDown = canDrag && !m_isBacking && !BlockLayer.IsShowing && IsTopHit();
            if (m_isDown)
            {
                // The grab offset is taken at the press, before the pointer moves.
                m_offset = isDragOriginPoint ? (Vector3)dragOffset : transform.position - PointerWorld();
            }
        }
        else if (m_isDown && Input.GetMouseButton(0))
        {
            if (!m_isDragging)
            {
                BeginDrag();
            }
            SetPosition();
            if (OnDragAction != null)
            {
                OnDragAction(this);
            }
        }
        else if (m_isDown && Input.GetMouseButtonUp(0))
        {
            m_isDown = false;
            if (m_isDragging)
            {
                EndDrag();
            }
        }
    }

    bool IsTopHit()
    {
        if (dragCheckUGUI && InputUtil.CheckMouseOnUI())
        {
            return false;
        }
        // A zero direction and distance make this a point test at the pointer. Only the first
        // returned hit counts, so another collider in dragRayCastMask listed before this one
        // blocks the drag.
        var hits = Physics2D.RaycastAll(PointerWorld(), Vector2.zero, 0, dragRayCastMask);
        return hits.Length > 0 && hits[0].collider.gameObject == gameObject;
    }

    Vector3 PointerWorld()
    {
        // Input.mousePosition has z = 0, so the point lies in the camera's own plane. Only x and y
        // are used, since SetPosition sets z itself.
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void BeginDrag()
    {
        m_isDragging = true;
        // The local position is kept for the return tween, and the world z for restoring depth on
        // release.
        m_startPosition = transform.localPosition;
        m_startZ = transform.position.z;
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this);
        }
    }

    void SetPosition()
    {
        Vector3 world = PointerWorld();
        transform.position = new Vector3(world.x + m_offset.x, world.y + m_offset.y, m_startZ + dragOffsetZ);
    }

    void EndDrag()
    {
        m_isDragging = false;
        Vector3 pos = transform.position;
        // Depth goes back to m_startZ before OnEndDragAction, so drop tests in that action see the
        // resting z.
        transform.position = new Vector3(pos.x, pos.y, m_startZ);
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this);
        }
        if (backToStartOnEnd)
        {
            m_isBacking = true;
            transform.DOLocalMove(m_startPosition, BACK_DURATION).OnComplete(() =>
            {
                m_isBacking = false;
                if (OnTweenBackAction != null)
                {
                    OnTweenBackAction(this);
                }
            });
        }
    }
}
