/*
 * Shows progress by clipping a sprite. The top-right clip corner, with x and y from 0 to 1, sets
 * how much of the bar's width and height is visible. Each method changes one axis and keeps the
 * other from the current clip, either at once through SetBarValueInternal or animated through
 * TweenBarValueInternal with DOClip.
 */
using UnityEngine;
using DG.Tweening;

public class ClippedProgressBar : MonoBehaviour
{
	/* public fields */
	public tk2dClippedSprite clippedSpriteBar;

	/* public methods */
	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
	protected void SetBarPercentageHeight(int percent)
	{
		// Out-of-range input is clamped before the float division. For example, 250 becomes 1.0,
		// 45 becomes 0.45, and -5 becomes 0.
		percent = Mathf.Clamp(percent, 0, 100);
		SetBarValueInternal(new Vector2(clippedSpriteBar.clipTopRight.x, percent / 100f));
	}

	protected void SetBarPercentageWidth(int percent)
	{
		percent = Mathf.Clamp(percent, 0, 100);
		SetBarValueInternal(new Vector2(percent/100f, clippedSpriteBar.clipTopRight.y));
	}

	protected void SetBarValueHeight(float value)
	{
		value = Mathf.Clamp01(value);
		SetBarValueInternal(new Vector2(clippedSpriteBar.clipTopRight.x, value));
	}

	protected void SetBarValueWidth(float value)
	{
		value = Mathf.Clamp01(value);
		SetBarValueInternal(new Vector2(value, clippedSpriteBar.clipTopRight.y));
	}

	protected void TweenBarValueWidth(float value)
	{
		// This one-argument overload sets the width instantly, exactly like SetBarValueWidth, with
		// no animation.
		value = Mathf.Clamp01(value);
		SetBarValueInternal(new Vector2(value, clippedSpriteBar.clipTopRight.y));
	}

	protected void SetBarValueInternal(Vector2 value)
	{
		clippedSpriteBar.clipTopRight = value;
	}

	protected void TweenBarValueWidth(float width, float duration, Ease ease = Ease.Linear) {
		// Unlike the setters, tween targets are not clamped. The other axis is read at call time,
		// so a running tween on it is not followed.
		TweenBarValueInternal(new Vector2(width, clippedSpriteBar.clipTopRight.y), duration, ease);
	}

	protected void TweenBarValueHeight(float height, float duration, Ease ease = Ease.Linear) {
		TweenBarValueInternal(new Vector2(clippedSpriteBar.clipTopRight.x, height), duration, ease);
	}

	protected void TweenBarValueInternal(Vector2 value, float duration, Ease ease = Ease.Linear)
	{
		clippedSpriteBar.DOClip(value, duration).SetEase(ease);
	}
}
