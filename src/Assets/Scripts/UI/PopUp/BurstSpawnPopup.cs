/*
 * Extends the yes/no option popup to show a fairy bonus offer, with a second mode in which a
 * single collect button replaces yes and no. Call SetFairyBonus before showing, because
 * PrepareBeforeShowPopUp reads that bonus to fill the title and description and then resets to
 * yes/no mode. ShowCollectButton switches to collect mode and stores a callback. A click on
 * collect runs that callback at most once. EnableButtons and DisableButtons extend the base
 * versions so the collect button follows the same state.
 */
using UnityEngine;

public class BurstSpawnPopup : OptionPopUp
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh descriptionText;
    public tk2dBaseSprite iconSprite;
    public SpriteButton collectRewardButton;
    
    private Fairy.Bonus currentFairyBonus;
    private System.Action onCollectCallback;

    public void SetFairyBonus(Fairy.Bonus bonus)
    {
        this.currentFairyBonus = bonus;
    }

    public override bool Init()
    {
        if (base.Init())
        {
            // The handler is attached only when base initialization succeeds, and Init then
            // reports that result.
            collectRewardButton.OnClick += CollectRewardButtonClickHandler;

            return true;
        }

        return false;
    }

    private void CollectRewardButtonClickHandler()
    {
        if (onCollectCallback != null)
        {
            onCollectCallback();

            // The callback is cleared after it runs, so repeated clicks cannot run the reward
            // again until ShowCollectButton stores a new callback.
            onCollectCallback = null;
        }
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        this.titleText.SetText(MonoSingleton<FairyManager>.Instance.GetFairyBonusAdTitle(this.currentFairyBonus));
        this.descriptionText.SetText(MonoSingleton<FairyManager>.Instance.GetFairyBonusAdDescription(this.currentFairyBonus));

        // Every showing starts in yes/no mode, which undoes any ShowCollectButton call made before
        // the popup was prepared.
        HideCollectButton();
    }

    public void ShowCollectButton(System.Action callback)
    {
        this.onCollectCallback = callback;

        this.collectRewardButton.gameObject.SetActive(true);
        this.yesButton.gameObject.SetActive(false);
        this.noButton.gameObject.SetActive(false);
    }

    public void HideCollectButton()
    {
        this.collectRewardButton.gameObject.SetActive(false);
        this.yesButton.gameObject.SetActive(true);
        this.noButton.gameObject.SetActive(true);
    }

    public override void EnableButtons()
    {
        base.EnableButtons();

        this.collectRewardButton.IsEnabled = true;
    }

    public override void DisableButtons()
    {
        base.DisableButtons();

        this.collectRewardButton.IsEnabled = false;
    }
}
