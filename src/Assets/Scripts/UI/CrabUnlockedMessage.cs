/*
 * Pops in a message with a crab thumbnail, holds it for three seconds, shrinks it away, then
 * deactivates it.
 */
using UnityEngine;
using DG.Tweening;

// "New crab unlocked": the crab's thumbnail and a message that pop up for a moment.
public class CrabUnlockedMessage : MonoBehaviour
{
    private const float ShowDuration = 3f;

    public tk2dTextMesh messageText;
    public tk2dSprite thumbnailSprite;

    public void Show(string message, tk2dSpriteData creatureThumbnailSprite)
    {
        // Killing the sequence by id and on the transform stops any earlier show. A second Show
        // then restarts the animation instead of letting the old OnComplete hide the new message.
        DOTween.Kill(this);
        transform.DOKill();
        messageText.SetText(message);
        thumbnailSprite.SetSprite(creatureThumbnailSprite);
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        DOTween.Sequence()
            .Append(transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack))
            .AppendInterval(ShowDuration)
            .Append(transform.DOScale(0f, 0.3f).SetEase(Ease.InBack))
            .OnComplete(() => gameObject.SetActive(false))
            .SetId(this);
    }
}
