using UnityEngine;

/// <summary>
/// The engine's part of loading: builds the scene or popup of that name from player/Scenes.
/// </summary>
public static class SceneBook
{
    public static bool Build(string name)
    {
        var method = typeof(SceneBook).Assembly.GetType("Scenes." + name)?.GetMethod("Build");
        if (method == null) return false;
        Kit.Common();
        method.Invoke(null, null);
        return true;
    }

    /// <summary>A popup prefab, by the last part of its resource path.</summary>
    public static GameObject BuildPopup(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        var method = typeof(Scenes.Popups).GetMethod(name);
        if (method == null) return null;
        Engine.Print("popup " + name);
        return (GameObject)method.Invoke(null, null);
    }
}
