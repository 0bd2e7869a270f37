/*
 * Plays a fixed DOTween timeline for a completed artifact set. The background fades in over 0.3 s,
 * and from 0.2 s the text pops in with an elastic scale while the particles start. Particles stop
 * at 2 s, and both visuals fade out from 2.5 s to 3.5 s before the object deactivates itself.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class ArtifactSetCompleteEffect : VisualEffect
{
	public tk2dBaseSprite background;
	public tk2dTextMesh textMesh;
	[FormerlySerializedAs("particleSystem")]
	public ParticleSystem effectsParticleSystem;

	public override void PlayEffect(Action onCompleteHandler, Action onTriggerHandler)
	{
		base.PlayEffect(onCompleteHandler, onTriggerHandler);

		// Start values are reset first so every replay begins hidden. The text is hidden by scale
		// zero rather than by alpha, which is why its alpha is forced back to 1.
		background.SetAlpha(0f);
		textMesh.transform.localScale = Vector3.zero;
		textMesh.SetAlpha(1f);
		DOTween.Sequence()
			.Insert(0, background.DOToAlpha(1f, 0.3f))
			.Insert(0.2f, textMesh.transform.DOScale(1f, 0.5f).SetEase(Ease.OutElastic))
			.InsertCallback(0.2f, delegate ()
			{
				effectsParticleSystem.Play();
			})
			.InsertCallback(2f, delegate ()
			{
				effectsParticleSystem.Stop();
			})
			.Insert(2.5f, textMesh.DOToAlpha(0f, 1f))
			.Insert(2.5f, background.DOToAlpha(0f, 1f))
			.OnComplete(delegate ()
			{
				gameObject.SetActive(false);
			});

		gameObject.SetActive(true);
	}

}
