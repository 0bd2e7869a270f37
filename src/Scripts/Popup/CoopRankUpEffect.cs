/*
 * Builds a fresh DOTween sequence on each call: show the object, shrink it to nearly nothing, play
 * the particles and sound, pop to full scale with overshoot over 0.3 s, hold for 0.5 s, then hide.
 * The caller decides when to play it.
 */
using DG.Tweening;
using UnityEngine;

public class CoopRankUpEffect : MonoBehaviour
{
    public Transform rankUpTransform;

    public ParticleSystem rankUpParticles;

    public Tween GetEffectTween()
    {
        return DOTween.Sequence()
            .AppendCallback(() =>
            {
                gameObject.SetActiveWithCheck(true);
                rankUpTransform.localScale = Vector3.one * 1e-05f;
                rankUpParticles.Play();
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.BUY_GEM);
            })
            .Append(rankUpTransform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
            .AppendInterval(0.5f)
            .AppendCallback(() => gameObject.SetActiveWithCheck(false));
    }
}
