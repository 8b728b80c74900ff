using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the views: loads textures by asset path, from the page's preloaded textures or from the
/// streaming assets folder.
/// </summary>
public class BaseView : MonoBehaviour
{
    /// <summary>
    /// Passes the texture at path to callback, or null when there is no such file.
    /// </summary>
    public IEnumerator LoadTexture(string path, Action<Texture2D> callback)
    {
        callback(FindTexture(path));
        yield break;
    }

    /// <summary>
    /// Puts the texture at path on the renderer as a centred sprite, then calls callback with the
    /// new sprite. A missing file leaves the renderer as it was and passes null.
    /// </summary>
    public IEnumerator LoadSpriteAndReplace(string path, SpriteRenderer spriteRenderer, Action<Sprite> callback = null)
    {
        Sprite sprite = null;
        Texture2D texture = FindTexture(path);
        if (texture != null)
        {
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = path;
            spriteRenderer.sprite = sprite;
        }
        if (callback != null)
        {
            callback(sprite);
        }
        yield break;
    }

    /// <summary>
    /// The preloaded texture when the page has it, else the file.
    /// </summary>
    private static Texture2D FindTexture(string path)
    {
        Texture2D texture;
        if (!BasePageManager.loadedTexture2D.TryGetValue(path, out texture))
        {
            texture = ReadTexture(path);
        }
        return texture;
    }

    /// <summary>
    /// Reads the PNG at path under the streaming assets folder; null when the file is missing.
    /// The texture is named after its path.
    /// </summary>
    public static Texture2D ReadTexture(string path)
    {
        string file = Application.streamingAssetsPath + "/" + path;
        if (!File.Exists(file))
        {
            return null;
        }
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(file));
        texture.name = path;
        return texture;
    }
}
