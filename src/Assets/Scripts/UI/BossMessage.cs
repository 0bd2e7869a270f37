using UnityEngine;
using DG.Tweening;

// The "boss fight" banner that slides in when a boss appears, then goes away
public class BossMessage : MonoBehaviour
{
    public tk2dTextMesh messageText;
    public float showDuration = 2f;

    public void Show()
    {
        messageText.SetText(Evmevan.Language.Get("ui_text_bossmessage", "Game"));
        transform.DOKill();
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        DOTween.Sequence()
            .Append(transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack))
            .AppendInterval(showDuration)
            .Append(transform.DOScale(0f, 0.2f))
            .OnComplete(() => gameObject.SetActive(false))
            .SetTarget(transform);
    }
}
