/*
 * Shows the state of the monster gold boost power-up and lets the player start it by watching a
 * video ad. Init caches the power-up from PowerUpManager and wires the buttons. Each showing calls
 * UpdateDisplay to pick the active or inactive group, and Update refreshes the countdown every
 * frame while the boost runs. Pressing the ad button disables both buttons until
 * ShowVideoAdCallback either activates the boost and redraws, or restores the buttons and shows an
 * error.
 */
using UnityEngine;
using Evmevan;

public class MonsterGoldBoostPopUp : PopUp
{
    [SerializeField] public SpriteButton watchAdButton;
    [SerializeField] public SpriteButton okButton;
    [SerializeField] public tk2dTextMesh timeText;
    [SerializeField] public GameObject activeGroup;
    [SerializeField] public GameObject inactiveGroup;

    /// <summary>
    /// Cached in Init; Update and UpdateDisplay read it, so both rely on Init having run first.
    /// </summary>
    PowerUp powerUp;
    public override bool Init()
    {
        if (base.Init())
        {
            powerUp = PowerUpManager.Instance.monsterGoldBoostSpecialPowerUp;
            closeButton.OnClick += CloseButtonClickHandler;
            watchAdButton.OnClick += WatchAdButtonClickHandler;
            // OK needs no logic of its own, so it shares the close handler.
            okButton.OnClick += CloseButtonClickHandler;
            return true;
        }
        return false;
    }

    void Update()
    {
        if (powerUp.IsActive)
        {
            // While the boost is inactive this is skipped, so the text keeps whatever it last
            // showed.
            timeText.SetText(DateTimeEx.SecondsToMinutesString(powerUp.DurationRemaining), false);
        }
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        UpdateDisplay();
    }

    protected void UpdateDisplay() 
    {
        if (powerUp.IsActive){
            activeGroup.SetActive(true);
            inactiveGroup.SetActive(false);
            // The ad button is offered only while no boost is running.
            watchAdButton.IsEnabled = false;

        } else {
            activeGroup.SetActive(false);
            inactiveGroup.SetActive(true);
            watchAdButton.IsEnabled = true;

        }

        // Set in both branches because the ad flow disables the close button and this is where it
        // comes back.
        closeButton.IsEnabled = true;
    }

    protected void WatchAdButtonClickHandler(){
        // With no network no ad is requested; both buttons stay usable and the internet-required
        // pop-up opens over this one.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            watchAdButton.IsEnabled = true;
            closeButton.IsEnabled = true;
            PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED, false, false);
        }else {
            // The record is made and both buttons are disabled before the ad starts, so the player
            // cannot close or request again until the callback runs.
            PlayerSystem.Instance.RecordGoldBoostAdWatched();
            closeButton.IsEnabled = false;
            watchAdButton.IsEnabled = false;
            AdManager.Instance.ShowVideoAds("YOUR_2XMONSTERBOOST_AD_PLACEMENT_ID", ShowVideoAdCallback);
        }
    }

    void ShowVideoAdCallback(AdManager.VideoAdResult result)
    {
        // TIMEOUT and NOADS count as success, so the player still gets the boost; NOADS also shows
        // an info message first.
        if(result == AdManager.VideoAdResult.SUCCESS ||
            result == AdManager.VideoAdResult.TIMEOUT ||
            result == AdManager.VideoAdResult.NOADS){

            if(result == AdManager.VideoAdResult.NOADS){
                UIManager.Instance.DisplayGeneralMessagePopUp(Language.Get("ui_text_noads_title", "Game"), Language.Get("ui_text_noads_desc", "Game"), SpriteSettingManager.Instance.internetRequiredSprite);
            }

            // On activation, UpdateDisplay swaps to the active group and re-enables the close
            // button.
            if(PowerUpManager.Instance.monsterGoldBoostSpecialPowerUp.CanActivate())
            {
                PowerUpManager.Instance.monsterGoldBoostSpecialPowerUp.Activate();
                UpdateDisplay();
            }

        }else{
            // Any other result leaves the boost off and re-enables both buttons so the player can
            // retry.
            watchAdButton.IsEnabled = true;
            closeButton.IsEnabled = true;
            UIManager.Instance.DisplayGeneralMessagePopUp(Language.Get("ui_text_genericerror_title", "Game"), Language.Get("ui_text_genericerror_desc", "Game"), SpriteSettingManager.Instance.internetRequiredSprite);
        }
    }
}
