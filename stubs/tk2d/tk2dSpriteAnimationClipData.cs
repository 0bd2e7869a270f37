// Stands in for the project's tk2d add-on tk2dSpriteAnimationClipData: an animation library and the name of one of its clips
using System;

[Serializable]
public class tk2dSpriteAnimationClipData
{
    public tk2dSpriteAnimation Animation;
    public string ClipName = "";
}
