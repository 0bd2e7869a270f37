/*
 * Plays a named clip from the clip data's own animation library. It does nothing when that library
 * is null.
 */
using UnityEngine;

public static class tk2dSpriteAnimationClipDataExtension
{
	public static void Play(this tk2dSpriteAnimator animator, tk2dSpriteAnimationClipData clipData)
	{
		if (clipData.Animation != null)
		{
			// The library is assigned before the lookup, so the clip name is resolved in that
			// library.
			animator.Library = clipData.Animation;
			animator.Play(animator.Library.GetClipByName(clipData.ClipName));
		}
	}
}
