// Stands in for 2D Toolkit's tk2dSpriteAnimation
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        for (int i = 0; clips != null && i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == name)
            {
                return clips[i];
            }
        }
        return null;
    }
}
