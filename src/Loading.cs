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
    /// Frames to wait before deciding the scene did not load.
    /// </summary>
    private const int LOAD_FRAMES = 2;

    private string m_sceneName;
    private int m_frames = 0;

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
        s_loading.m_sceneName = sceneName;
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

    /// <summary>
    /// A scene that could not be loaded leaves the old one running: the screen must not stay then.
    /// </summary>
    private void Update()
    {
        m_frames++;
        if (m_frames >= LOAD_FRAMES && SceneManager.GetActiveScene().name != m_sceneName)
        {
            Remove();
        }
    }
}
