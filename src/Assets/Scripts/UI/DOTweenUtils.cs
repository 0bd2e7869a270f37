using UnityEngine;
using DG.Tweening;

public class DOTweenUtils
{
    public static Tween DOToScale(tk2dBaseSprite sprite, Vector3 endValue, float duration)
    {
        return DOTween.To(() => sprite.scale, x => sprite.scale = x, endValue, duration).SetTarget(sprite);
    }
}
