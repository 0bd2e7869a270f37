using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// Pearls burst out in a fan, then fly up to the pearl counter, which counts them in.
public class ClaimAchievementGemEffect : VisualEffect
{
    // A claim while the pearls fly adds its pearls to theirs
    public int gemAmount
    {
        get { return amount; }
        set { amount = isPlaying ? amount + value : value; }
    }
    public int gemCount;
    public int startAngle;
    public int endAngle;
    public tk2dSprite gemSprite;
    public float radius = 120f;
    public float flyHeight = 600f;

    readonly List<tk2dSprite> sprites = new List<tk2dSprite>();
    bool isPlaying;
    int amount;

    // The handlers fire when the burst ends (EffectsManager may have enabled the object, which starts it, already).
    public override void PlayEffect(Action onCompleteHandler = null, Action onTriggerHandler = null)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        else if (!isPlaying)
        {
            Play();
        }
    }

    void OnEnable()
    {
        if (!isPlaying)
        {
            Play();
        }
    }

    void Play()
    {
        isPlaying = true;
        gemSprite.gameObject.SetActive(false);
        int count = gemAmount > 0 ? Mathf.Max(gemCount, 1) : 0;
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < count; i++)
        {
            tk2dSprite sprite = Instantiate(gemSprite, transform);
            sprite.transform.localPosition = Vector3.zero;
            sprite.gameObject.SetActive(true);
            sprites.Add(sprite);

            float angle = Mathf.Lerp(startAngle, endAngle, (i + 0.5f) / count) * Mathf.Deg2Rad;
            Vector3 target = new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f);
            Sequence gem = DOTween.Sequence();
            gem.Append(sprite.transform.DOLocalMove(target, 0.4f).SetEase(Ease.OutQuad));
            gem.Append(sprite.transform.DOLocalMoveY(flyHeight, 0.5f).SetEase(Ease.InCubic));
            sequence.Join(gem);
        }
        sequence.AppendInterval(0.1f);
        sequence.OnComplete(Finish);
    }

    void Finish()
    {
        foreach (tk2dSprite sprite in sprites)
        {
            Destroy(sprite.gameObject);
        }
        sprites.Clear();
        isPlaying = false;
        // Pearls that a sync counted in while they flew (a follow reward, a purchase) are not counted twice
        PlayerSystem.Instance.AddDisplayedGems(Mathf.Clamp(PlayerSystem.Instance.Gems - PlayerSystem.Instance.DisplayedGems, 0, gemAmount));
        gameObject.SetActive(false);
        InvokeTriggerEvent();
        InvokeCompleteEvent();
    }
}
