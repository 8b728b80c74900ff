using UnityEngine.EventSystems;

/// <summary>
/// Input helpers shared by the drag and touch scripts.
/// </summary>
public static class InputUtil
{
    /// <summary>
    /// Set while a UI element holds the pointer; world drags are skipped then.
    /// </summary>
    public static bool isOnUI = false;

    /// <summary>
    /// True when the pointer is over a UI element that takes raycasts.
    /// </summary>
    public static bool CheckMouseOnUI()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
