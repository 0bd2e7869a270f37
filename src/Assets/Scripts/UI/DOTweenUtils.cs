/*
 * Tween helpers for tk2d sprites. One animates a sprite's scale property; the other spawns copies
 * of a template that fly out in a fan and are destroyed when the sequence ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DOTweenUtils
{
    public static Tween DOToScale(tk2dBaseSprite sprite, Vector3 endValue, float duration)
    {
        // Tweens the sprite's own scale through a getter and setter, and SetTarget ties the tween
        // to the sprite so it can be killed through it.
        return DOTween.To(() => sprite.scale, x => sprite.scale = x, endValue, duration).SetTarget(sprite);
    }

    // Copies of the sprite burst out in a fan around it and fade away; spriteName (if any) names each copy's sprite
    public static Sequence DOBurst(tk2dSprite template, int count, int startAngle, int endAngle, float radius, float duration, Func<int, string> spriteName, TweenCallback onComplete)
    {
        // The template itself stays hidden; only its copies are activated.
        template.gameObject.SetActive(false);
        List<tk2dSprite> sprites = new List<tk2dSprite>();
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < count; i++)
        {
            tk2dSprite sprite = UnityEngine.Object.Instantiate(template, template.transform.parent);
            if (spriteName != null)
            {
                sprite.SetSprite(spriteName(i));
            }
            sprite.transform.localPosition = Vector3.zero;
            sprite.gameObject.SetActive(true);
            sprites.Add(sprite);

            // Each copy aims at the middle of its slice of the arc. For example, 0 to 90 degrees
            // with a count of 3 gives 15, 45 and 75. A count of zero skips the loop, so this
            // division never runs.
            float angle = Mathf.Lerp(startAngle, endAngle, (i + 0.5f) / count) * Mathf.Deg2Rad;
            Vector3 target = new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f);
            // Join makes all the moves play at the same time rather than one after another.
            sequence.Join(sprite.transform.DOLocalMove(target, duration).SetEase(Ease.OutQuad));
        }
        sequence.AppendInterval(0.4f);
        sequence.OnComplete(() =>
        {
            foreach (tk2dSprite sprite in sprites)
            {
                UnityEngine.Object.Destroy(sprite.gameObject);
            }
            onComplete();
        });
        return sequence;
    }
}
