/*
 * Offers the gold earned while the game was closed, to collect as it is or to increase by watching
 * a video ad. PrepareBeforeShowPopUp resets the ad bonus and shows the uncollected total. When the
 * monster gold boost is super-active, it also computes an extra amount and counts the label up to
 * it. A successful or tolerated ad result computes a further bonus from the boosted total, counts
 * it up, and swaps the two buttons for a single collect-reward button. Both collect handlers write
 * the combined amount into PlayerSystem's uncollected gold before GameManager collects it and the
 * pop-up hides.
 */
using UnityEngine;
using DG.Tweening;
using Evmevan;

public class OfflineGoldPopUp : PopUp
{
    [SerializeField] public SpriteButton watchAdButton;
    [SerializeField] public SpriteButton collectButton;

    [SerializeField] public IconText goldText;

    [SerializeField] public SpriteButton collectAdRewardButton;

    [SerializeField] public GameObject goldBoostIconObject;

    /// <summary>
    /// Ad bonus: zero until an ad result sets it, and reset on every showing.
    /// </summary>
    private ObscuredBigNumber adRewardExtraGold = default(ObscuredBigNumber);

    /// <summary>
    /// Boost bonus computed on showing; it stays separate from PlayerSystem's gold until a collect
    /// handler adds it.
    /// </summary>
    private ObscuredBigNumber clawOfMidasExtraGold = default(ObscuredBigNumber);

    /// <summary>
    /// Static, so all instances share one plugin that lets DOTween interpolate BigNumber values.
    /// </summary>
    private static BigNumber.TweenPlugin bigNumberTweenPlugin = new BigNumber.TweenPlugin();

    public override bool Init()
    {
        if (base.Init())
        {
            watchAdButton.OnClick += WatchAdButtonClickHandler;
            collectButton.OnClick += CollectButtonClickHandler;

            collectAdRewardButton.OnClick += CollectAdRewardButtonClickHandler;

            return true;
        }
        return false;
    }

    protected void WatchAdButtonClickHandler()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            watchAdButton.IsEnabled = true;
            collectButton.IsEnabled = true;
            PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED, false, false);
        }else {
            watchAdButton.IsEnabled = false;
            collectButton.IsEnabled = false;
            // Both buttons are disabled before the ad so the player cannot collect or request
            // twice while it plays.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:QueenGold:Watched");
            AdManager.Instance.ShowVideoAds("YOUR_QUEENGOLD_AD_PLACEMENT_ID", ShowVideoAdCallback);
        }
    }

    void ShowVideoAdCallback(AdManager.VideoAdResult result)
    {
        if (result == AdManager.VideoAdResult.SUCCESS ||
            result == AdManager.VideoAdResult.TIMEOUT ||
            result == AdManager.VideoAdResult.NOADS)
        {

            if (result == AdManager.VideoAdResult.NOADS)
            {
                UIManager.Instance.DisplayGeneralMessagePopUp(Language.Get("ui_text_noads_title", "Game"), Language.Get("ui_text_noads_desc", "Game"), SpriteSettingManager.Instance.internetRequiredSprite);
            }

            // The ad bonus is based on the base gold plus the boost bonus; e.g. 1000 base, 500
            // boost and a multiplier of 2 give round(1500 × 2) = 3000 extra.
            BigNumber offlineGold = PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber() + clawOfMidasExtraGold.ToBigNumber();
            BigNumber extraGold = BigNumber.Round(offlineGold * (BigNumber)FormulaSettings.Instance.monsterGoldVars.offlineGoldBonusMultiplier);
            

            // Sets the label to the starting value of the count-up.
            goldText.SetText(NumberUtils.ToGameDisplayString(offlineGold));

            adRewardExtraGold = (ObscuredBigNumber)extraGold;

            collectButton.gameObject.SetActive(false);
            watchAdButton.gameObject.SetActive(false);
            // The reward button stays disabled until the count-up finishes, so collection follows
            // the final displayed value.
            collectAdRewardButton.gameObject.SetActive(true);
            collectAdRewardButton.IsEnabled = false;
            
            // The target offlineGold + extraGold is evaluated before the tween starts; the setter
            // updates the captured local and the label on each step for one second.
            DOTween.Sequence()
            .Append(DOTween.To(bigNumberTweenPlugin, ()=> offlineGold, 
                x => {
                    offlineGold = x;
                    goldText.SetText(NumberUtils.ToGameDisplayString(offlineGold));
                }, 
                offlineGold + extraGold, 1f))
            .AppendCallback(()=>{
                collectAdRewardButton.IsEnabled = true;
                });

        }
        else
        {
            // On failure the original two choices stay available and a generic error is shown.
            watchAdButton.IsEnabled = true;
            collectButton.IsEnabled = true;
            UIManager.Instance.DisplayGeneralMessagePopUp(Language.Get("ui_text_genericerror_title", "Game"), Language.Get("ui_text_genericerror_desc", "Game"), SpriteSettingManager.Instance.internetRequiredSprite);
        }
    }

    protected void CollectButtonClickHandler()
    {
        collectButton.IsEnabled = false;
        // Base gold and the boost bonus are merged into PlayerSystem's uncollected gold before
        // CollectOfflineGold runs.
        PlayerSystem.Instance.UncollectedOfflineGold = (ObscuredBigNumber)(PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber() + clawOfMidasExtraGold.ToBigNumber());
        GameManager.Instance.CollectOfflineGold();
        HidePopUp();
    }

    protected void CollectAdRewardButtonClickHandler()
    {
        collectAdRewardButton.IsEnabled = false;

        // The ad bonus was already computed from base plus boost, so with 1000 base, 500 boost and
        // a multiplier of 2 the player collects 1000 + 3000 + 500 = 4500.
        PlayerSystem.Instance.UncollectedOfflineGold = (ObscuredBigNumber)(PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber() 
            + adRewardExtraGold.ToBigNumber()
            + clawOfMidasExtraGold.ToBigNumber());

        GameManager.Instance.CollectOfflineGold();
        HidePopUp();
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        // Clears a bonus left over from an earlier showing.
        adRewardExtraGold = ObscuredBigNumber.ZERO;

        BigNumber offlineGold = (BigNumber)PlayerSystem.Instance.UncollectedOfflineGold;

        goldText.SetText(NumberUtils.ToGameDisplayString(offlineGold));

        if(PowerUpManager.Instance.monsterGoldBoostSpecialPowerUp.IsSuperActive)
        {
            // E.g. 1000 base gold with a boost multiplier of 0.5 gives 500 extra, counted up over
            // one second.
            clawOfMidasExtraGold = (ObscuredBigNumber)BigNumber.Round(offlineGold * (BigNumber)FormulaSettings.Instance.monsterGoldVars.monsterGoldBoostMultiplier);
            BigNumber extraGold = (BigNumber)clawOfMidasExtraGold;
            DOTween.Sequence()
                .Append(DOTween.To(bigNumberTweenPlugin, ()=> offlineGold, 
                    x => {
                        offlineGold = x;
                        goldText.SetText(NumberUtils.ToGameDisplayString(offlineGold));
                        }, 
                    offlineGold + extraGold, 1f));
            goldBoostIconObject.SetActiveWithCheck(true);
        }else {
            clawOfMidasExtraGold = ObscuredBigNumber.ZERO;
            goldBoostIconObject.SetActiveWithCheck(false);
        }


        // Restores the two-choice layout that an earlier ad result replaced.
        collectButton.gameObject.SetActive(true);
        watchAdButton.gameObject.SetActive(true);
        collectAdRewardButton.gameObject.SetActive(false);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:QueenGold:Shown");
    }

    /// <summary>
    /// Toggles the watch and collect buttons along with the base ones; the collect-reward button is
    /// not included.
    /// </summary>
    public override void EnableButtons()
    {
        base.EnableButtons();
        watchAdButton.IsEnabled = true;
        collectButton.IsEnabled = true;
    }

    public override void DisableButtons()
    {
        base.DisableButtons();
        watchAdButton.IsEnabled = false;
        collectButton.IsEnabled = false;
    }
}
