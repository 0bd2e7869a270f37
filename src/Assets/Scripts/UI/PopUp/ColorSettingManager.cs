using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ColorSettingManager : MonoSingleton<ColorSettingManager>
{
    public Color uiNameColor;

    public Color uiStatHighlightColor;

    public Color uiStatHighlightColor2;

    public Color uiTextCrabFamily1Color;

    public Color uiTextCrabFamily2Color;

    public Color uiTextCrabFamily3Color;

    public Color GetUiTextCrabFamilyColor(object krill)
    {
        throw new NotImplementedException();
    }
}
