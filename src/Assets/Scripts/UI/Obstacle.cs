/*
 * Drops from above into its resting place with an overshoot ease. Hiding snaps it back to rest and
 * deactivates it.
 */
using UnityEngine;
using DG.Tweening;

// The wall that drops in front of the path while the player stays before a boss
public class Obstacle : MonoBehaviour
{
    public float hiddenOffsetY = 600f;

    private Vector3 shownLocalPosition;
    private bool isPositionKnown;

    public void Show(float tweenDuration)
    {
        // The resting position is captured on the first Show, so wherever the object sits at that
        // moment becomes the target for every later drop.
        if (!isPositionKnown)
        {
            shownLocalPosition = transform.localPosition;
            isPositionKnown = true;
        }

        transform.DOKill();
        gameObject.SetActive(true);
        transform.localPosition = shownLocalPosition + Vector3.up * hiddenOffsetY;
        transform.DOLocalMove(shownLocalPosition, tweenDuration).SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        transform.DOKill();
        if (isPositionKnown)
            transform.localPosition = shownLocalPosition;
        gameObject.SetActive(false);
    }
}
