using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every page. Holds the textures the pages preload, by asset path, for the whole game.
/// </summary>
public class BasePageManager : MonoBehaviour
{
    /// <summary>
    /// Asset path (relative to the streaming assets folder) -> loaded texture. Filled by
    /// GamePageManager before the page's Init; kept across scenes.
    /// </summary>
    public static Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();
}
