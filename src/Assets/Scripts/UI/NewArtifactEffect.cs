using UnityEngine;
using DG.Tweening;

// The reveal of a newly bought mutation: its icon and name grow in, stay a moment, then the effect goes away
public class NewArtifactEffect : MonoBehaviour
{
    public Transform content;
    public tk2dSprite artifactIcon;
    public tk2dSprite frameSprite;
    public tk2dTextMesh artifactNameText;
    public tk2dTextMesh titleText;
    public float displayDuration = 2f;

    // The reveal waits hidden until a mutation is bought
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void AssignArtifact(Artifact newArtifact)
    {
        artifactIcon.SetSprite(newArtifact.Icon);
        frameSprite.SetSprite(MonoSingleton<SpriteSettingManager>.Instance.GetArtifactItemBackgroundSprite(newArtifact.parentSet.data.family));
        artifactNameText.SetText(newArtifact.Name);
        titleText.SetText(Evmevan.Language.Get("ui_text_newartifact", "Game"));
    }

    private void OnEnable()
    {
        content.DOKill();
        content.localScale = Vector3.zero;
        DOTween.Sequence()
            .Append(content.DOScale(1f, 0.4f).SetEase(Ease.OutBack))
            .AppendInterval(displayDuration)
            .Append(content.DOScale(0f, 0.2f))
            .OnComplete(() => gameObject.SetActive(false))
            .SetTarget(content);
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.ARTIFACT_BOUGHT);
    }
}
