using UnityEngine;
using DG.Tweening;

// The butterfly that flies across the screen; a touch on it hands it to FairyManager.
public class Fairy : MonoBehaviour
{
    // What the butterfly gives, paid out through RewardManager.
    public class Bonus : RewardItemData
    {
    }

    // A bonus sold for pearls instead of a video.
    public class Offer
    {
        public Bonus bonus;
        public int gemCost;
    }

    public Bonus bonus;
    public bool isEventFairy;

    public void Fly(float fromX, float toX, float y, float duration)
    {
        if (isEventFairy)
        {
            MonoSingleton<EventBugManager>.Instance.BeginPremiumSpawn();
        }
        transform.localPosition = new Vector3(fromX, y, 0f);
        GetComponent<tk2dUIItem>().OnClick += ClickHandler;
        transform.DOLocalMoveX(toX, duration).SetEase(Ease.Linear).OnComplete(() => Destroy(gameObject));
    }

    void OnDestroy()
    {
        if (isEventFairy && MonoSingleton<EventBugManager>.isInstanceReady)
        {
            MonoSingleton<EventBugManager>.Instance.EndPremiumSpawn();
        }
    }

    void ClickHandler()
    {
        transform.DOKill();
        MonoSingleton<FairyManager>.Instance.FairyCaught(this);
        Destroy(gameObject);
    }
}
