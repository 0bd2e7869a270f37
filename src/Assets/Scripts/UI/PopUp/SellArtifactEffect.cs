using UnityEngine;
using DG.Tweening;

// Relics bursting out of an extracted mutation and flying to the HUD relic counter.
// The relics are already in PlayerSystem.Relics; the displayed count catches up as they land.
// The popup's buttons stay off during the flight, and the popup closes when it ends.
public class SellArtifactEffect : MonoBehaviour
{
    public int relicAmount;
    public int relicCount;
    public Transform relicIcon;
    public string relicSpriteName = "ui_icon_relic";
    public float spreadRadius = 150f;
    public float flyDuration = 0.6f;

    private void OnEnable()
    {
        ArtifactPopUp popUp = GetComponentInParent<ArtifactPopUp>();
        popUp.upgradeButton.IsEnabled = false;
        popUp.sellButton.IsEnabled = false;
        int count = Mathf.Max(1, Mathf.Min(relicCount, Mathf.Max(1, relicAmount)));
        int share = relicAmount / count;
        int landed = 0;

        for (int i = 0; i < count; i++)
        {
            GameObject relic = new GameObject("Relic", typeof(tk2dSprite));
            relic.transform.SetParent(transform, false);
            relic.GetComponent<tk2dSprite>().SetSprite(relicSpriteName);
            Vector3 spread = transform.position + Quaternion.AngleAxis(360f * i / count, Vector3.forward) * (Vector3.up * spreadRadius);

            DOTween.Sequence()
                .Append(relic.transform.DOMove(spread, 0.3f).SetEase(Ease.OutQuad))
                .Append(relic.transform.DOMove(relicIcon.position, flyDuration).SetEase(Ease.InCubic))
                .OnComplete(() =>
                {
                    Destroy(relic);
                    landed++;
                    if (landed < count)
                    {
                        PlayerSystem.Instance.AddDisplayedRelics(new BigNumber(share));
                    }
                    else
                    {
                        // The last relic brings the display level with the real count (the effect shows at most 100)
                        PlayerSystem.Instance.AddDisplayedRelics(PlayerSystem.Instance.Relics - PlayerSystem.Instance.DisplayedRelics);
                        gameObject.SetActive(false);
                        popUp.HidePopUp();
                    }
                });
        }
    }
}
