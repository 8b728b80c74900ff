using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// UI button feedback: shrinks a little while pressed, plays its click sound and raises
/// onTouchClick when clicked.
/// </summary>
public class UITouchScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [Tooltip("Sound played on click; null plays none.")]
    public string clickSound = "UI/button_common";

    public UnityEvent onTouchClick = new UnityEvent();

    private const float PRESS_SCALE = 0.9f;

    private Vector3 m_originScale;
    private bool m_isDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (BlockLayer.IsShowing)
        {
            return;
        }
        // The scale is taken at the press, so a bar that scales the button in stays correct.
        m_isDown = true;
        m_originScale = transform.localScale;
        transform.DOKill();
        transform.DOScale(m_originScale * PRESS_SCALE, 0.1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!m_isDown)
        {
            return;
        }
        m_isDown = false;
        transform.DOKill();
        transform.DOScale(m_originScale, 0.1f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (BlockLayer.IsShowing)
        {
            return;
        }
        OnClick();
    }

    protected virtual void OnClick()
    {
        if (!string.IsNullOrEmpty(clickSound))
        {
            AudioManager.Instance.PlaySoundEffect(clickSound);
        }
        onTouchClick.Invoke();
    }
}
