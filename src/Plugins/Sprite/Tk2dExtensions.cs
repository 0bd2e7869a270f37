using UnityEngine;
using DG.Tweening;

public static class Tk2dExtensions
{
    public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
    {
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }

    public static Tween DOToAlpha(this tk2dBaseSprite sprite, float alpha, float duration)
    {
        return DOTween.To(() => sprite.color.a, sprite.SetAlpha, alpha, duration).SetTarget(sprite);
    }
}
