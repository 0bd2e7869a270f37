// Stands in for 2D Toolkit's tk2dSpriteAnimator: keeps the clip it plays and shows the clip's first frame on its sprite
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    private tk2dSpriteAnimation library;
    private tk2dSpriteAnimationClip currentClip;
    private bool playing;

    public tk2dSpriteAnimation Library
    {
        get { return library; }
        set { library = value; }
    }

    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return currentClip; }
    }

    public bool Playing
    {
        get { return playing; }
    }

    public bool IsPlaying(string name)
    {
        return playing && currentClip != null && currentClip.name == name;
    }

    public void Play(string name)
    {
        Play((library != null ? library.GetClipByName(name) : null) ?? new tk2dSpriteAnimationClip { name = name });
    }

    /// <summary>
    /// This stub shows only the clip's first frame, while 2D Toolkit's animator steps through the
    /// clip's frames over time.
    /// </summary>
    public void Play(tk2dSpriteAnimationClip clip)
    {
        currentClip = clip;
        playing = clip != null;
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (clip != null && clip.frames != null && clip.frames.Length > 0 && clip.frames[0] != null && sprite != null)
        {
            sprite.SetSprite(clip.frames[0].spriteCollection ?? sprite.Collection, clip.frames[0].spriteId);
        }
    }
}
