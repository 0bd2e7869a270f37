/*
 * Treats an array of tk2d sprites as one unit for setting alpha or color and for fading them
 * together.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

[Serializable]
public class tk2dSpriteGroup
{
	public tk2dBaseSprite[] sprites;

	public void SetAlpha(float alpha)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].SetAlpha(alpha);
		}
	}

	public Tween DOToAlpha(float endValue, float duration)
	{
		Sequence sequence = DOTween.Sequence();
		for (int i = 0; i < sprites.Length; i++)
		{
			sequence.Join(sprites[i].DOToAlpha(endValue, duration));
		}
		// Joined tweens run in parallel, and using the group as the id lets DOTween find this
		// sequence by id.
		sequence.SetId(this);
		return sequence;
	}

	public void SetColor(Color color)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].color = color;
		}
	}
}
