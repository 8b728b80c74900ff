using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading screen between scenes. It covers the screen from Create until the new page is ready
/// (GamePageManager calls Remove after its Init), and survives the scene load in between.
/// </summary>
public class Loading : MonoBehaviour
{
    private static Loading s_loading;

    /// <summary>
    /// True while the loading screen is up.
    /// </summary>
    public static bool IsShowing
    {
        get { return s_loading; }
    }

    /// <summary>
    /// Shows the loading screen and loads sceneName. The type of screen is always the same one.
    /// </summary>
    public static void Create(string sceneName, int type = 0)
    {
        GameObject go = new GameObject("Loading", typeof(RectTransform));
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.localScale = Vector3.one * 0.01f;
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        Image image = go.AddComponent<Image>();
        image.color = Color.white;
        image.raycastTarget = true;
        DontDestroyOnLoad(go);

        if (s_loading)
        {
            Destroy(s_loading.gameObject);
        }
        s_loading = go.AddComponent<Loading>();
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Takes the loading screen away, if one is up.
    /// </summary>
    public static void Remove()
    {
        if (s_loading)
        {
            Destroy(s_loading.gameObject);
            s_loading = null;
        }
    }
}
