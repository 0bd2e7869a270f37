using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class Tk2dExtensions
{
    public enum CameraFitMode
    {
        StretchHorizontal,
    }

    public static Tween DOClip(this tk2dClippedSprite arg0, Vector2 value, float duration)
    {
        throw new NotImplementedException();
    }

    public static Tween DODimensionsX(this tk2dSlicedSprite arg0, float target, float duration)
    {
        throw new NotImplementedException();
    }

    public static void DoNotUse__CommitInternal(this tk2dTextMesh arg0)
    {
        throw new NotImplementedException();
    }

    public static Tween DOToAlpha(this tk2dBaseSprite sprite, float alpha, float duration)
    {
        return DOTween.To(() => sprite.color.a, sprite.SetAlpha, alpha, duration).SetTarget(sprite);
    }

    public static Tweener DOToAlpha(this tk2dTextMesh arg0, float alpha, float fadeOutTime)
    {
        throw new NotImplementedException();
    }

    public static Tweener DOToAlpha(this tk2dSlicedSprite arg0, float endValue, float duration)
    {
        throw new NotImplementedException();
    }

    public static Tween DOToScale(this tk2dBaseSprite arg0, Vector3 one, float arg2)
    {
        throw new NotImplementedException();
    }

    public static Tween DOToScale(this tk2dTextMesh arg0, Vector3 pastprogressscale, float interval)
    {
        throw new NotImplementedException();
    }

    public static void Exit(this tk2dUIItem arg0)
    {
        throw new NotImplementedException();
    }

    public static void FitToCamera(this tk2dUILayout arg0, Camera uiCamera, Tk2dExtensions.CameraFitMode stretchHorizontal)
    {
        throw new NotImplementedException();
    }

    public static float GetBoundsBottom(this tk2dUILayout arg0)
    {
        throw new NotImplementedException();
    }

    public static float GetBoundsHeight(this tk2dUILayout arg0)
    {
        throw new NotImplementedException();
    }

    public static int GetBoundsLeft(this tk2dUILayout arg0)
    {
        throw new NotImplementedException();
    }

    public static int GetBoundsRight(this tk2dUILayout arg0)
    {
        throw new NotImplementedException();
    }

    public static float GetBoundsTop(this tk2dUILayout arg0)
    {
        throw new NotImplementedException();
    }

    public static void Release(this tk2dUIItem arg0)
    {
        throw new NotImplementedException();
    }

    public static void SetAlpha(this tk2dTextMesh arg0, float alpha)
    {
        throw new NotImplementedException();
    }

    public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
    {
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }

    public static void SetAlpha(this tk2dSlicedSprite arg0, float alpha)
    {
        throw new NotImplementedException();
    }

    public static void SetBoundsBottom(this tk2dUILayout arg0, float arg1)
    {
        throw new NotImplementedException();
    }

    public static void SetBoundsHeight(this tk2dUILayout arg0, float height)
    {
        throw new NotImplementedException();
    }

    public static void SetBoundsLeft(this tk2dUILayout arg0, int arg1)
    {
        throw new NotImplementedException();
    }

    public static void SetBoundsRight(this tk2dUILayout arg0, int arg1)
    {
        throw new NotImplementedException();
    }

    public static void SetDimensionX(this tk2dSlicedSprite arg0, float length)
    {
        throw new NotImplementedException();
    }

    public static void SetDimensionY(this tk2dSlicedSprite arg0, float arg1)
    {
        throw new NotImplementedException();
    }

    public static void SetLanguageFormatText(this tk2dTextMesh arg0, string arg1, string sheetgame, int name, string arg4 = default)
    {
        throw new NotImplementedException();
    }

    public static void SetLanguageFormatText(this tk2dTextMesh arg0, string arg1, string arg2, object[] arg3)
    {
        throw new NotImplementedException();
    }

    public static void SetLanguageFormatText(this tk2dTextMesh arg0, string arg1, string arg2, int pooledExp, Color uiStatHighlightColor, Color white)
    {
        throw new NotImplementedException();
    }

    public static void SetLanguageFormatText(this tk2dTextMesh arg0, string arg1, string arg2, int currentLevelExp, int expToNextLevel)
    {
        throw new NotImplementedException();
    }

    public static void SetLanguageText(this tk2dTextMesh arg0, string arg1, string sheetgame)
    {
        throw new NotImplementedException();
    }

    public static void SetText(this tk2dTextMesh arg0, string text, bool setMaxChars = default)
    {
        throw new NotImplementedException();
    }
}
