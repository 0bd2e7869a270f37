using UnityEngine;

public static class tk2dSpriteAnimationClipDataExtension
{
	public static void Play(this tk2dSpriteAnimator sprite, tk2dSpriteAnimationClipData spriteData)
	{
		if (spriteData.Animation != null)
		{
			sprite.Library = spriteData.Animation;
			sprite.Play(sprite.Library.GetClipByName(spriteData.ClipName));
		}
	}
}
