/*
 * Spawns copies of a hidden gem sprite at random points on a line above the effect and drops each
 * onto the effect's origin, one after another. Each landing adds its share to the displayed gem
 * count and raises the trigger event. When the whole sequence ends, the copies are destroyed and
 * the complete event fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// Bought pearls rain down from the top of the screen into the pearl counter, which counts each one in.
public class ReceiveGemEffect : VisualEffect
{
    public int gemAmount;
    public int gemCount;
    public tk2dSprite gemSprite;
    public float spreadWidth = 500f;
    public float startHeight = 700f;
    public float interval = 0.04f;
    public float flyDuration = 0.6f;

    private readonly List<tk2dSprite> sprites = new List<tk2dSprite>();

    public override void PlayEffect(Action onCompleteHandler = null, Action onTriggerHandler = null)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);
        gameObject.SetActive(true);
        gemSprite.gameObject.SetActive(false);

        // At least one gem always flies, so a gemCount of 0 sends the whole amount in a single
        // gem.
        int count = Mathf.Max(1, gemCount);
        int share = gemAmount / count;
        Sequence sequence = DOTween.Sequence().SetId(this);
        for (int i = 0; i < count; i++)
        {
            // The last gem carries the remainder so the shares add up to gemAmount: 10 pearls in 3
            // gems gives 3, 3 and 4.
            int amount = i == count - 1 ? gemAmount - share * (count - 1) : share;
            tk2dSprite sprite = Instantiate(gemSprite, transform);
            sprite.transform.localPosition = new Vector3(UnityEngine.Random.Range(-spreadWidth, spreadWidth) / 2f, startHeight, 0f);
            sprite.gameObject.SetActive(true);
            sprites.Add(sprite);

            // Gem i starts i * interval into the sequence, so with 10 gems the whole thing lasts 9
            // * 0.04 + 0.6 = 0.96 s.
            sequence.Insert(i * interval, sprite.transform.DOLocalMove(Vector3.zero, flyDuration).SetEase(Ease.InCubic)
                .OnComplete(() =>
                {
                    sprite.gameObject.SetActive(false);
                    PlayerSystem.Instance.AddDisplayedGems(amount);
                    InvokeTriggerEvent();
                }));
        }
        sequence.OnComplete(Finish);
    }

    private void Finish()
    {
        foreach (tk2dSprite sprite in sprites)
        {
            Destroy(sprite.gameObject);
        }
        sprites.Clear();
        gameObject.SetActive(false);
        InvokeCompleteEvent();
    }
}
