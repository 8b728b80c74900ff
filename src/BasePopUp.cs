using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the popups: built from the prefab of the same name, shown over the page, closed and
/// destroyed by Close.
/// </summary>
public class BasePopUp : MonoBehaviour
{
    [Tooltip("The popup's panel; it scales in on show.")]
    public Transform container;

    /// <summary>
    /// Popups shown and not yet destroyed, to hand them a contents purchase.
    /// </summary>
    private static List<BasePopUp> s_openPopUps = new List<BasePopUp>();

    /// <summary>
    /// Builds the popup prefab named prefabName (named so in the hierarchy too), shows it and
    /// returns its T.
    /// </summary>
    public static T Show<T>(string prefabName) where T : BasePopUp
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        GameObject go = Instantiate(prefab);
        go.name = prefabName;
        T popup = go.GetComponent<T>();
        s_openPopUps.RemoveAll(p => !p);
        s_openPopUps.Add(popup);
        popup.OnShow();
        if (UnlockManager.instance.GetUnlockContents())
        {
            popup.OnUnlockContents();
        }
        return popup;
    }

    /// <summary>
    /// Gives every open popup the contents just bought.
    /// </summary>
    public static void UnlockContentsOfOpenPopUps()
    {
        s_openPopUps.RemoveAll(p => !p);
        foreach (BasePopUp popup in s_openPopUps.ToArray())
        {
            popup.OnUnlockContents();
        }
    }

    public void Close()
    {
        OnClose();
        s_openPopUps.Remove(this);
        Destroy(gameObject);
    }

    protected virtual void OnShow()
    {
        container.localScale = Vector3.zero;
        container.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }

    protected virtual void OnClose()
    {
    }

    protected virtual void OnUnlockContents()
    {
    }
}
