/*
 * Adds a lock to UITouchScale's click. base.OnClick always runs first; then a locked icon opens
 * the IapPopUp for iapShopType, and an unlocked one invokes onClickEvent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An item icon on a bench bar. A click raises onClickEvent; a locked icon opens the shop
/// instead.
/// </summary>
public class ToolIconButton : UITouchScale
{
    public IapPopUp.IapShopType iapShopType;
    public bool isLocked;
    [Tooltip("Lock mark, hidden on unlock.")]
    public GameObject lockIcon;

    public UnityEvent onClickEvent = new UnityEvent();

    public void Unlock(bool playEffect)
    {
        // Cleared before any animation, so clicks during the shrink already invoke onClickEvent.
        isLocked = false;
        if (lockIcon)
        {
            if (playEffect)
            {
                // The lambda hides this captured object, even if lockIcon is reassigned
                // mid-shrink.
                GameObject icon = lockIcon;
                icon.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    icon.SetActive(false);
                });
            }
            else
            {
                lockIcon.SetActive(false);
            }
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (isLocked)
        {
            IapPopUp.Show(iapShopType);
        }
        else
        {
            onClickEvent.Invoke();
        }
    }
}
