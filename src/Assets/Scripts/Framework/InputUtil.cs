/*
 * Tells whether the pointer is over a UI element; false when no EventSystem exists.
 */
using UnityEngine.EventSystems;

public static class InputUtil
{
    public static bool isOnUI = false;

    /// <summary>
    /// 鼠标是否在UI上
    /// </summary>
    public static bool CheckMouseOnUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
