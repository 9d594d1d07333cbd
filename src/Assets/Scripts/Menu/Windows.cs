/*
 * Stack of open windows in which only the last one opened counts as top and receives keys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 열려 있는 창들: 맨 위의 창만 키를 받습니다.
/// </summary>
public static class Windows
{
    private static readonly List<GameObject> windows = new List<GameObject>();

    public static bool isShowing
    {
        get
        {
            // Destroyed objects compare equal to null in Unity, so reading isShowing prunes them
            // first.
            windows.RemoveAll(w => w == null);
            return windows.Count > 0;
        }
    }

    public static bool IsTop(GameObject window) => isShowing && windows[windows.Count - 1] == window;

    public static void OpenWindow(GameObject window)
    {
        // Removing before adding moves a reopened window to the top without a duplicate.
        windows.Remove(window);
        windows.Add(window);
    }

    public static void CloseWindow(GameObject window) => windows.Remove(window);
}
