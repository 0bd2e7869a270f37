using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DebugEx
{
    public static void EditorLog(string arg0)
    {
        throw new NotImplementedException();
    }

    public static void EditorLogError(string arg0)
    {
        throw new NotImplementedException();
    }

    public static void EditorLogWarningFormat(string arg0, MiniPopup.PopupTypes popupType, string arg2)
    {
        throw new NotImplementedException();
    }

    public static void EditorLogWarningFormat(string arg0, tk2dBaseSprite.Anchor anchor, string arg2)
    {
        throw new NotImplementedException();
    }
}
