using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class ProjectExtensions
{
    public static T Choice<T>(this T[] arg0)
    {
        throw new NotImplementedException();
    }

    public static void ClearChildren(this Transform arg0)
    {
        throw new NotImplementedException();
    }

    public static List<string> Except<T>(this List<T> arg0, string[] monstersPrefabPathList)
    {
        throw new NotImplementedException();
    }

    public static T[] Except<T>(this T[] arg0, List<T> currentMonstersPrefabPath)
    {
        throw new NotImplementedException();
    }

    public static Rect GetViewportRect2D(this Camera arg0)
    {
        throw new NotImplementedException();
    }

    public static Vector2 GetViewportSize(this Camera arg0)
    {
        throw new NotImplementedException();
    }

    public static bool HasIndex<T>(this T[] arg0, int ii)
    {
        throw new NotImplementedException();
    }

    public static bool HasIndex<T>(this List<T> arg0, int i)
    {
        throw new NotImplementedException();
    }

    public static void SetActiveWithCheck(this GameObject arg0, bool isActive = default, bool active = default)
    {
        throw new NotImplementedException();
    }

    public static void SetLocalPositionX(this Transform arg0, float arg1)
    {
        throw new NotImplementedException();
    }

    public static void SetLocalPositionY(this Transform arg0, float y)
    {
        throw new NotImplementedException();
    }

    public static void SetLocalPositionZ(this Transform arg0, float frontPositionZ)
    {
        throw new NotImplementedException();
    }

    public static void SetPositionX(this Transform arg0, float x)
    {
        throw new NotImplementedException();
    }

    public static void SetPositionXY(this Transform arg0, Vector2 arg1)
    {
        throw new NotImplementedException();
    }

    public static void SetPositionY(this Transform arg0, float y)
    {
        throw new NotImplementedException();
    }

    public static T[] Shuffle<T>(this T[] arg0)
    {
        throw new NotImplementedException();
    }

    public static string ToTk2dTextColorCode(this Color arg0)
    {
        throw new NotImplementedException();
    }
}
