/*
 * Wraps Unity's Debug logging so each call writes only when Application.isEditor is true. In a
 * built player the calls do nothing.
 */
using UnityEngine;

// Logs that only show in the Unity editor
public class DebugEx
{
    public static void EditorLog(string message)
    {
        if (Application.isEditor)
        {
            Debug.Log(message);
        }
    }

    public static void EditorLogError(string message)
    {
        if (Application.isEditor)
        {
            Debug.LogError(message);
        }
    }

    public static void EditorLogWarningFormat(string format, params object[] args)
    {
        if (Application.isEditor)
        {
            Debug.LogWarningFormat(format, args);
        }
    }
}
