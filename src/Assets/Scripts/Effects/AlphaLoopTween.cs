using UnityEngine;
using DG.Tweening;

// While enabled, the sprite on its object fades between its alpha and minAlpha, back and forth.
public class AlphaLoopTween : MonoBehaviour
{
    public float minAlpha = 0.3f;
    public float duration = 0.5f;

    private Tween tween;

    private void OnEnable()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null)
        {
            // -1 loops forever; Yoyo fades to minAlpha and then back to the alpha the sprite had
            // when enabled.
            tween = sprite.DOToAlpha(minAlpha, duration).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void OnDisable()
    {
        if (tween != null)
        {
            // Rewind puts the starting alpha back before the kill, so a re-enabled sprite fades
            // from it again.
            tween.Rewind();
            tween.Kill();
            tween = null;
        }
    }
}
