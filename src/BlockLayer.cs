using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen UI layer on top of the page that swallows taps and drags while an animation runs.
/// Touch scripts on world sprites check IsShowing.
/// </summary>
public class BlockLayer : MonoBehaviour
{
    private static BlockLayer s_layer;

    /// <summary>
    /// True from Show until Remove (or until the page holding the layer goes).
    /// </summary>
    public static bool IsShowing
    {
        get { return s_layer; }
    }

    /// <summary>
    /// Puts the layer named name over the page; isTransparent keeps it invisible, otherwise it dims
    /// the page. A layer already up stays, and a pending delayed Remove is cancelled.
    /// </summary>
    public static void Show(string name, bool isTransparent = false)
    {
        if (!s_layer)
        {
            Image image = CreateScreenLayer(name, Color.clear);
            s_layer = image.gameObject.AddComponent<BlockLayer>();
        }
        s_layer.StopAllCoroutines();
        s_layer.transform.SetAsLastSibling();
        s_layer.GetComponent<Image>().color = isTransparent ? Color.clear : new Color(0f, 0f, 0f, 0.3f);
    }

    /// <summary>
    /// Takes the layer away, after delay seconds when delay is above 0.
    /// </summary>
    public static void Remove(float delay = 0f)
    {
        if (!s_layer)
        {
            return;
        }
        if (delay > 0f)
        {
            s_layer.StopAllCoroutines();
            s_layer.StartCoroutine(s_layer.DelayRemove(delay));
        }
        else
        {
            Destroy(s_layer.gameObject);
            s_layer = null;
        }
    }

    private IEnumerator DelayRemove(float delay)
    {
        yield return new WaitForSeconds(delay);
        Remove();
    }

    /// <summary>
    /// A screen-sized Image of color at the top of the page's Canvas, taking raycasts.
    /// </summary>
    public static Image CreateScreenLayer(string name, Color color)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.SetParent(GameObject.Find("Canvas").transform, false);
        rect.localPosition = Vector3.zero;
        rect.localScale = Vector3.one;
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        rect.SetAsLastSibling();
        Image image = go.AddComponent<Image>();
        image.color = color;
        image.raycastTarget = true;
        return image;
    }
}
