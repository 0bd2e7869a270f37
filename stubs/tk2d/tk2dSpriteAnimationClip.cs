// Stands in for 2D Toolkit's tk2dSpriteAnimationClip and tk2dSpriteAnimationFrame
using System;

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name = "Default";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30;
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
}
