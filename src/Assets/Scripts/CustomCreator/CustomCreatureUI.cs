/*
 * Builds an on-screen preview of a custom crab from five tk2d sprites: body, two claws and two
 * legs. AssembleCustomCreatureUI copies the part sprites from the creature data. It then places
 * the limbs using offsets from a crab point that is fetched once from CustomCreatureManager and
 * chosen by the body's family. The right-side limbs mirror the left ones across X. SetActive shows
 * or hides the parts and the frame together. GetAlphaTween and SetColorAll apply one alpha or one
 * tint to all five sprites at once.
 */
using DG.Tweening;
using UnityEngine;

public class CustomCreatureUI : MonoBehaviour
{
    public ToggleSprite frameToggleSprite;

    public GameObject partsContainerObject;

    [Header("Sprites")]
    public tk2dBaseSprite bodySprite;
    public tk2dBaseSprite leftClawSprite;
    public tk2dBaseSprite rightClawSprite;
    public tk2dBaseSprite leftLegSprite;
    public tk2dBaseSprite rightLegSprite;

    [Header("Transforms")]
    public Transform bodyTransform;
    public Transform leftClawTransform;
    public Transform rightClawTransform;
    public Transform leftLegTransform;
    public Transform rightLegTransform;

    [Header("Positions")]
    public Vector3 amethystClawsPosition;
    public Vector3 amethystLegsPosition;

    public Vector3 emeraldClawsPosition;
    public Vector3 emeraldLegsPosition;

    public Vector3 garnetClawsPosition;
    public Vector3 garnetLegsPosition;

    /// <summary>
    /// Cached on the first assemble, so CustomCreatureManager.Instance must be ready before
    /// AssembleCustomCreatureUI is first called.
    /// </summary>
    CustomCreatureManager.CustomCrabPoint customCrabPoint;
    public void AssembleCustomCreatureUI(CustomCreatureData data)
    {
        if (customCrabPoint == null)
        {
            customCrabPoint = CustomCreatureManager.Instance.GetCustomCrabPoint;
        }

        bodySprite.SetSprite(data.bodyPartSettings.sprite);
        leftClawSprite.SetSprite(data.leftClawPartSettings.sprite);
        rightClawSprite.SetSprite(data.rightClawPartSettings.sprite);
        leftLegSprite.SetSprite(data.legsPartSettings.sprite);
        // Both legs share the single legs sprite; only the claws have separate left and right
        // settings.
        rightLegSprite.SetSprite(data.legsPartSettings.sprite);
        // Amethyst offsets are the default, so a body family outside the three cases below still
        // gets a valid position.
        Vector3 clawPosition = customCrabPoint.amethystClawsPosition;
        Vector3 legPosition = customCrabPoint.amethystLegsPosition;
        // Krill uses the amethyst offsets, Crab the emerald ones and Lobster the garnet ones.
        switch (data.bodyPartSettings.family)
        {
            case Creature.Family.Krill:
                clawPosition = customCrabPoint.amethystClawsPosition;
                legPosition = customCrabPoint.amethystLegsPosition;
                break;
            case Creature.Family.Crab:
                clawPosition = customCrabPoint.emeraldClawsPosition;
                legPosition = customCrabPoint.emeraldLegsPosition;
                break;
            case Creature.Family.Lobster:
                clawPosition = customCrabPoint.garnetClawsPosition;
                legPosition = customCrabPoint.garnetLegsPosition;
                break;
        }
        leftClawTransform.localPosition = clawPosition;
        // The right claw mirrors the left across X; a left claw at (30, -10, 0) puts the right one
        // at (-30, -10, 0). The legs below follow the same rule.
        rightClawTransform.localPosition = new Vector3(-clawPosition.x, clawPosition.y, clawPosition.z);
        leftLegTransform.localPosition = legPosition;
        rightLegTransform.localPosition = new Vector3(-legPosition.x, legPosition.y, legPosition.z);
    }

    public void SetActive(bool isActive)
    {
        if (partsContainerObject != null)
        {
            partsContainerObject.SetActiveWithCheck(isActive);
        }

        if (frameToggleSprite != null)
        {
            frameToggleSprite.IsEnabled = isActive;
        }
    }

    public Tween GetAlphaTween(float alpha, float duration)
    {
        // All five fades are inserted at time 0, so they run in parallel and the sequence lasts
        // exactly one duration.
        return DOTween.Sequence()
                .Insert(0, bodySprite.DOToAlpha(alpha, duration))
                .Insert(0, leftClawSprite.DOToAlpha(alpha, duration))
                .Insert(0, rightClawSprite.DOToAlpha(alpha, duration))
                .Insert(0, leftLegSprite.DOToAlpha(alpha, duration))
                .Insert(0, rightLegSprite.DOToAlpha(alpha, duration));
    }

    public void SetColorAll(Color color)
    {
        // Only the body's colour is compared. If the body already has this colour, the limbs are
        // left as they are even when their colour differs.
        if (bodySprite.color != color)
        {
            bodySprite.color = color;
            leftClawSprite.color = color;
            rightClawSprite.color = color;
            leftLegSprite.color = color;
            rightLegSprite.color = color;
        }
    }
}
