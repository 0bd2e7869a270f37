/*
 * Moves itself to a point, shows "+N" texts for the nonzero amounts and asks UIManager for gem,
 * crystal and skill point explosion effects, then hides itself after a fixed delay. The trigger
 * callback runs at once and the complete callback after Duration seconds. PlayEffect uses the
 * object's own position and shows the reward sprite; PlayEffectWithNoSprite uses a given point and
 * hides the sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// A burst of rewards (pearls, gems, skill points, trophies, chests) from a reward sprite: the amounts show beside it
// and the pearls, gems and skill points fly out through the HUD's explosion effects.
public class ReceiveTournamentRewardEffect : MonoBehaviour
{
    private const float Duration = 1.5f;

    public int chestAmount;
    public List<CrystalData> crystalDataList;
    public int eventChestAmount;
    public int gemAmount;
    public int gemCount;
    public int skillPointAmount;
    public int trophyAmount;

    public tk2dSprite rewardSprite;
    public tk2dTextMesh gemAmountText;
    public tk2dTextMesh skillPointAmountText;
    public tk2dTextMesh trophyAmountText;
    public tk2dTextMesh chestAmountText;

    public void PlayEffect(Action onCompleteCallback, Action onTriggerCallback)
    {
        Play(onCompleteCallback, onTriggerCallback, transform.position, transform.position.z, true);
    }

    public void PlayEffectWithNoSprite(Action onCompleteCallback, Action onTriggerCallback, Vector3 pos, float zPosition)
    {
        Play(onCompleteCallback, onTriggerCallback, pos, zPosition, false);
    }

    private void Play(Action onCompleteCallback, Action onTriggerCallback, Vector3 pos, float zPosition, bool showSprite)
    {
        // Completing the previous delayed call runs its hide and its callback, so a replay
        // finishes the earlier play before this one reactivates the object.
        DOTween.Kill(this, true);
        // The given z replaces pos.z, both for placing the object and for the explosion effects.
        pos.z = zPosition;
        transform.position = pos;
        gameObject.SetActive(true);
        rewardSprite.gameObject.SetActive(showSprite);
        ShowAmount(gemAmountText, gemAmount);
        ShowAmount(skillPointAmountText, skillPointAmount);
        ShowAmount(trophyAmountText, trophyAmount);
        // Event chests and ordinary chests share one text, so 2 and 1 show as "+3".
        ShowAmount(chestAmountText, chestAmount + eventChestAmount);

        if (gemAmount > 0)
        {
            // A gemCount below 1 is raised to 1 for the explosion.
            UIManager.Instance.ShowGemExplosionEffect(gemAmount, Mathf.Max(gemCount, 1), pos, zPosition);
        }
        if (crystalDataList != null && crystalDataList.Count > 0)
        {
            UIManager.Instance.ShowCrystalExplosionEffect(crystalDataList, pos, zPosition);
        }
        if (skillPointAmount > 0)
        {
            UIManager.Instance.ShowSkillPointExplosionEffect(skillPointAmount, pos, zPosition);
        }
        if (onTriggerCallback != null)
        {
            onTriggerCallback();
        }

        DOVirtual.DelayedCall(Duration, () =>
        {
            gameObject.SetActive(false);
            if (onCompleteCallback != null)
            {
                onCompleteCallback();
            }
        }).SetId(this);
    }

    private void ShowAmount(tk2dTextMesh text, int amount)
    {
        // A zero or negative amount hides its text.
        text.gameObject.SetActive(amount > 0);
        if (amount > 0)
        {
            text.SetText(string.Format("+{0}", amount));
        }
    }
}
