/*
 * Registers itself with EffectsManager at Start. PlayEffect spawns coin copies that burst out in a
 * ring and then rise; each coin adds its share of totalAmount to the displayed gold and raises the
 * trigger event as it arrives. When all coins are done, Finish destroys the copies and raises the
 * complete event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// The collected offline gold bursts out as coins that fly up into the gold counter, which counts them in.
public class OfflineGoldEffect : VisualEffect
{
    public BigNumber totalAmount;
    public tk2dSprite coinSprite;
    public int coinCount = 20;
    public float radius = 200f;
    public float flyHeight = 700f;

    private readonly List<tk2dSprite> sprites = new List<tk2dSprite>();

    private void Start()
    {
        MonoSingleton<EffectsManager>.Instance.AddSceneEffect(EffectsManager.Effects.Offline_Gold, this);
    }

    public override void PlayEffect(Action onCompleteHandler = null, Action onTriggerHandler = null)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);
        gameObject.SetActive(true);
        coinSprite.gameObject.SetActive(false);

        // At least one coin is used even when coinCount is zero or negative, which also keeps the
        // division below defined.
        int count = Mathf.Max(1, coinCount);
        BigNumber share = BigNumber.Floor(totalAmount / count);
        Sequence sequence = DOTween.Sequence().SetId(this);
        for (int i = 0; i < count; i++)
        {
            // The last coin carries the remainder so the shares add up to totalAmount exactly. For
            // example, 1000 over 3 coins gives 333, 333 and 334.
            BigNumber amount = i == count - 1 ? totalAmount - share * (count - 1) : share;
            tk2dSprite sprite = Instantiate(coinSprite, transform);
            sprite.transform.localPosition = Vector3.zero;
            sprite.gameObject.SetActive(true);
            sprites.Add(sprite);

            // Coins are spread evenly around the full circle, each centered in its slice.
            float angle = (i + 0.5f) / count * 360f * Mathf.Deg2Rad;
            Vector3 burst = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius;
            // Each coin starts 0.03 s after the one before it.
            Sequence coin = DOTween.Sequence()
                .AppendInterval(i * 0.03f)
                .Append(sprite.transform.DOLocalMove(burst, 0.4f).SetEase(Ease.OutQuad))
                .Append(sprite.transform.DOLocalMoveY(flyHeight, 0.5f).SetEase(Ease.InCubic))
                .AppendCallback(() =>
                {
                    sprite.gameObject.SetActive(false);
                    PlayerSystem.Instance.AddDisplayedGold(amount);
                    InvokeTriggerEvent();
                });
            sequence.Join(coin);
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
        InvokeCompleteEvent();
    }
}
