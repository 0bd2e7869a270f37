using UnityEngine;
using DG.Tweening;

// A message bar with an icon that slides down from the top of the screen and, when given a time, slides back after it.
public class SlidingMessage : MonoBehaviour
{
    private const float SlideDuration = 0.5f;

    public tk2dTextMesh messageText;
    public tk2dSprite iconSprite;
    public float shownPositionY = 0f;
    public float hiddenPositionY = 300f;

    public void SetMessage(string message, tk2dSpriteData iconSpriteData)
    {
        messageText.SetText(message);
        iconSprite.SetSprite(iconSpriteData);
    }

    public void ShowMessage(float duration)
    {
        DOTween.Kill(this);
        transform.DOKill();
        gameObject.SetActive(true);
        transform.SetLocalPositionY(hiddenPositionY);
        transform.DOLocalMoveY(shownPositionY, SlideDuration).SetEase(Ease.OutBack);
        if (duration > 0f)
        {
            DOVirtual.DelayedCall(SlideDuration + duration, HideMessage).SetId(this);
        }
    }

    public void HideMessage()
    {
        DOTween.Kill(this);
        transform.DOKill();
        if (!gameObject.activeSelf)
        {
            return;
        }
        transform.DOLocalMoveY(hiddenPositionY, SlideDuration).SetEase(Ease.InBack).OnComplete(() => gameObject.SetActive(false));
    }
}
