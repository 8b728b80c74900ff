using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the bench tools that are dragged onto the model. It follows its drager's drag state
/// each frame and passes begin, drag and end on to the tool. A locked tool opens the shop when
/// pressed instead of being dragged.
/// </summary>
public class BaseTool : MonoBehaviour, IPointerDownHandler
{
    public IapPopUp.IapShopType iapShopType;
    public bool isLocked;
    [Tooltip("Lock mark, hidden on unlock.")]
    public GameObject lockIcon;

    [Tooltip("The tool's drag; the one on this object by default.")]
    public UGUIDrag drager;

    [Tooltip("Hints shown while the tool is dragged.")]
    public Transform draggingTip;

    private bool m_isToolDragging;

    private void Awake()
    {
        if (!drager)
            drager = GetComponent<UGUIDrag>();
    }

    private void Start()
    {
        if (isLocked)
        {
            drager.canDrag = false;
        }
    }

    public void Unlock()
    {
        isLocked = false;
        // The page may unlock a tool that has not woken yet.
        if (!drager)
            drager = GetComponent<UGUIDrag>();
        drager.canDrag = true;
        if (lockIcon)
        {
            lockIcon.SetActive(false);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isLocked && !BlockLayer.IsShowing)
        {
            IapPopUp.Show(iapShopType);
        }
    }

    private void Update()
    {
        if (drager.isDragging)
        {
            if (!m_isToolDragging)
            {
                m_isToolDragging = true;
                OnToolBeginDrag();
            }
            OnToolDrag();
        }
        else if (m_isToolDragging)
        {
            m_isToolDragging = false;
            OnToolEndDrag();
        }
    }

    /// <summary>
    /// The point of the tool that works on the model: the dragged object's position.
    /// </summary>
    protected Vector3 TipPosition
    {
        get { return drager.dragTarget.position; }
    }

    protected virtual void OnToolBeginDrag()
    {
        if (draggingTip)
        {
            draggingTip.gameObject.SetActive(true);
        }
    }

    protected virtual void OnToolDrag()
    {
    }

    protected virtual void OnToolEndDrag()
    {
        if (draggingTip)
        {
            draggingTip.gameObject.SetActive(false);
        }
    }
}
