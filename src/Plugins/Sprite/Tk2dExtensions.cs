/*
 * Extension helpers for tk2d sprites, text meshes and UI layouts. The DOTween methods animate one
 * value (clip corner, width, alpha or scale) through a getter and a setter, and each sets the
 * animated object as its target so DOTween calls by target reach it. The bounds methods read or
 * move one edge of a layout and keep the others. The SetAlpha and SetDimension methods are reused
 * as tween setters. The text methods look up a string through Evmevan.Language, format it, widen
 * maxChars when needed and commit the mesh.
 */
using UnityEngine;
using DG.Tweening;

public static class Tk2dExtensions
{
    /// <summary>
    /// FitToCamera acts only for StretchHorizontal; any other value leaves the layout as it is.
    /// </summary>
    public enum CameraFitMode
    {
        StretchHorizontal,
    }

    public static Tween DOClip(this tk2dClippedSprite sprite, Vector2 value, float duration)
    {
        return DOTween.To(() => sprite.clipTopRight, x => sprite.clipTopRight = x, value, duration).SetTarget(sprite);
    }

    public static Tween DODimensionsX(this tk2dSlicedSprite sprite, float target, float duration)
    {
        // Only the width is tweened; SetDimensionX keeps whatever height the sprite has at each
        // step.
        return DOTween.To(() => sprite.dimensions.x, sprite.SetDimensionX, target, duration).SetTarget(sprite);
    }

    public static Tween DOToAlpha(this tk2dBaseSprite sprite, float alpha, float duration)
    {
        // SetAlpha reads the current colour on every step, so RGB changes made while the tween
        // runs are kept.
        return DOTween.To(() => sprite.color.a, sprite.SetAlpha, alpha, duration).SetTarget(sprite);
    }

    public static Tweener DOToAlpha(this tk2dTextMesh textMesh, float alpha, float duration)
    {
        return DOTween.To(() => textMesh.color.a, textMesh.SetAlpha, alpha, duration).SetTarget(textMesh);
    }

    /// <summary>
    /// Being more specific than the tk2dBaseSprite overload, this one is chosen for sliced sprites
    /// and returns a Tweener.
    /// </summary>
    public static Tweener DOToAlpha(this tk2dSlicedSprite sprite, float alpha, float duration)
    {
        return DOTween.To(() => sprite.color.a, sprite.SetAlpha, alpha, duration).SetTarget(sprite);
    }

    public static Tween DOToScale(this tk2dBaseSprite sprite, Vector3 scale, float duration)
    {
        return DOTween.To(() => sprite.scale, x => sprite.scale = x, scale, duration).SetTarget(sprite);
    }

    public static Tween DOToScale(this tk2dTextMesh textMesh, Vector3 scale, float duration)
    {
        return DOTween.To(() => textMesh.scale, x => textMesh.scale = x, scale, duration).SetTarget(textMesh);
    }

    public static void FitToCamera(this tk2dUILayout layout, Camera camera, CameraFitMode mode)
    {
        Vector3 min = layout.GetMinBounds();
        Vector3 max = layout.GetMaxBounds();
        // Viewport corners (0,0) and (1,1) give the world positions of the camera's left and right
        // edges.
        Vector3 cameraMin = camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        Vector3 cameraMax = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        if (mode == CameraFitMode.StretchHorizontal)
        {
            // Only x is replaced, so the height and depth are kept; a camera spanning x -5 to 5
            // gives bounds from -5 to 5.
            layout.SetBounds(new Vector3(cameraMin.x, min.y, min.z), new Vector3(cameraMax.x, max.y, max.z));
        }
    }

    public static float GetBoundsBottom(this tk2dUILayout layout)
    {
        return layout.GetMinBounds().y;
    }

    public static float GetBoundsHeight(this tk2dUILayout layout)
    {
        return layout.GetMaxBounds().y - layout.GetMinBounds().y;
    }

    public static int GetBoundsLeft(this tk2dUILayout layout)
    {
        // Left and right are rounded to whole units, so a left edge at 3.6 reads as 4.
        return Mathf.RoundToInt(layout.GetMinBounds().x);
    }

    public static int GetBoundsRight(this tk2dUILayout layout)
    {
        return Mathf.RoundToInt(layout.GetMaxBounds().x);
    }

    public static float GetBoundsTop(this tk2dUILayout layout)
    {
        return layout.GetMaxBounds().y;
    }

    public static void SetBoundsBottom(this tk2dUILayout layout, float bottom)
    {
        // Only the bottom edge moves; the max corner is passed back unchanged.
        Vector3 min = layout.GetMinBounds();
        min.y = bottom;
        layout.SetBounds(min, layout.GetMaxBounds());
    }

    // Keeps the top edge and moves the bottom one.
    public static void SetBoundsHeight(this tk2dUILayout layout, float height)
    {
        // With the top at 10 and a height of 4, the bottom becomes 6.
        layout.SetBoundsBottom(layout.GetBoundsTop() - height);
    }

    public static void SetBoundsLeft(this tk2dUILayout layout, int left)
    {
        Vector3 min = layout.GetMinBounds();
        min.x = left;
        layout.SetBounds(min, layout.GetMaxBounds());
    }

    public static void SetBoundsRight(this tk2dUILayout layout, int right)
    {
        Vector3 max = layout.GetMaxBounds();
        max.x = right;
        layout.SetBounds(layout.GetMinBounds(), max);
    }

    public static void SetAlpha(this tk2dTextMesh textMesh, float alpha)
    {
        Color color = textMesh.color;
        color.a = alpha;
        textMesh.color = color;
    }

    public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
    {
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }

    public static void SetAlpha(this tk2dSlicedSprite sprite, float alpha)
    {
        ((tk2dBaseSprite)sprite).SetAlpha(alpha);
    }

    public static void SetDimensionX(this tk2dSlicedSprite sprite, float length)
    {
        sprite.dimensions = new Vector2(length, sprite.dimensions.y);
    }

    public static void SetDimensionY(this tk2dSlicedSprite sprite, float length)
    {
        sprite.dimensions = new Vector2(sprite.dimensions.x, length);
    }

    public static void SetLanguageFormatText(this tk2dTextMesh textMesh, string id, string sheet, params object[] args)
    {
        // The looked-up string is the format, so its {0}, {1}… places take args in order.
        textMesh.SetText(string.Format(Evmevan.Language.Get(id, sheet), args));
    }

    // The colours fill the format's colour-code places.
    public static void SetLanguageFormatText(this tk2dTextMesh textMesh, string id, string sheet, int value, Color highlightColor, Color normalColor)
    {
        // The value fills {0}, the highlight colour code {1} and the normal colour code {2}.
        textMesh.SetLanguageFormatText(id, sheet, value, highlightColor.ToTk2dTextColorCode(), normalColor.ToTk2dTextColorCode());
    }

    public static void SetLanguageText(this tk2dTextMesh textMesh, string id, string sheet)
    {
        textMesh.SetText(Evmevan.Language.Get(id, sheet));
    }

    public static void SetText(this tk2dTextMesh textMesh, string text, bool setMaxChars = true)
    {
        // maxChars only grows, and only when asked, so a shorter text never reduces it; a null
        // text skips the check.
        if (setMaxChars && text != null && text.Length > textMesh.maxChars)
        {
            textMesh.maxChars = text.Length;
        }
        textMesh.text = text;
        // Commit applies the new text to the mesh; without it the change would not show.
        textMesh.Commit();
    }
}
