using System;
using UnityEngine;

/// <summary>
/// The shop popup for one product. Buy asks the store; a paid purchase is recorded, the page gets
/// its unlock, the caller's callback runs and the popup closes. An unpaid one leaves it open.
/// </summary>
public class IapPopUp : BasePopUp
{
    /// <summary>
    /// The products; the name is the store's product id.
    /// </summary>
    public enum IapShopType
    {
        Full_Level,
        Full_Version,
        Full_Contents,
        No_Ads,
    }

    /// <summary>
    /// The open shop popup; null when none is open (the pages pause painting while one is).
    /// </summary>
    public static IapPopUp Instance;

    public IapShopType shopType;

    private Action m_onPurchased;

    /// <summary>
    /// Opens the shop for shopType; onPurchased runs after a paid purchase.
    /// </summary>
    public static IapPopUp Show(IapShopType shopType, Action onPurchased = null)
    {
        IapPopUp popup = Show<IapPopUp>("IapPopUp");
        popup.shopType = shopType;
        popup.m_onPurchased = onPurchased;
        return popup;
    }

    protected override void OnShow()
    {
        base.OnShow();
        Instance = this;
    }

    protected override void OnClose()
    {
        base.OnClose();
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The buy button.
    /// </summary>
    public void Buy()
    {
        Store.Purchase(shopType.ToString(), OnPurchaseResult);
    }

    private void OnPurchaseResult(bool isPaid)
    {
        if (!isPaid)
        {
            return;
        }
        UnlockManager.instance.SavePurchase(shopType);
        GamePageManager.gamePageInstance.OnPurchased(shopType);
        if (m_onPurchased != null)
        {
            m_onPurchased();
        }
        Close();
    }
}
