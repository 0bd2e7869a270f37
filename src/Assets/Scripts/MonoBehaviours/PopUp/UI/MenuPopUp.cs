using System;

// The settings menu (the HUD's settings button): it opens the crystals, achievements, badges, custom crab and credits
// screens and holds the music, sound and power-saving switches, the game services sign-in button, the restore purchases
// row and the follow and rate buttons.
public class MenuPopUp : PopUp
{
    public AlertIcon crystalButtonAlertIcon;

    public SpriteButton crystalsButton;
    public SpriteButton achievementsButton;
    public SpriteButton badgesButton;
    public SpriteButton customCreatureButton;
    public SpriteButton creditsButton;
    public SpriteButton musicButton;
    public SpriteButton soundButton;
    public PowerSavingUI powerSavingUI;
    public LoginButton loginButton;
    public RestorePurchasesListItem restorePurchasesListItem;
    public SpriteButton facebookButton;
    public SpriteButton twitterButton;
    public SpriteButton instagramButton;
    public SpriteButton youtubeButton;
    public SpriteButton rateButton;

    public override bool Init()
    {
        if (base.Init())
        {
            PopUpManager popUpManager = PopUpManager.Instance;
            crystalsButton.OnClick += () => popUpManager.crystalsPopUp.ShowPopUp();
            achievementsButton.OnClick += () => popUpManager.achievementsPopUp.ShowPopUp();
            badgesButton.OnClick += () => popUpManager.badgesPopUp.ShowPopUp();
            customCreatureButton.OnClick += () => popUpManager.customCreatureDetailsPopUp.ShowPopUp();
            creditsButton.OnClick += () => popUpManager.creditsPopUp.ShowPopUp();
            musicButton.OnClick += () => AudioManager.Instance.ToggleBGM();
            soundButton.OnClick += () => AudioManager.Instance.ToggleSFX();
            powerSavingUI.Init();
            loginButton.OnClick += LoginButtonClickHandler;
            UIManager ui = UIManager.Instance;
            RewardManager rewards = RewardManager.Instance;
            facebookButton.OnClick += () => LinkButtonClickHandler(ui.OpenFacebookUrl, rewards.GiveFacebookReward);
            twitterButton.OnClick += () => LinkButtonClickHandler(ui.OpenTwitterUrl, rewards.GiveTwitterReward);
            instagramButton.OnClick += () => LinkButtonClickHandler(ui.OpenInstagramUrl, rewards.GiveInstagramReward);
            youtubeButton.OnClick += () => LinkButtonClickHandler(ui.OpenYoutubeUrl, rewards.GiveYoutubeReward);
            rateButton.OnClick += () => LinkButtonClickHandler(ui.OpenRateAppUrl, GiveRateAppReward);
            // The crystals' "new" alerts hang under the crystal button's alert, and that under the HUD's settings button's, from the start.
            ui.settingsButtonAlertIcon.AddChild(crystalButtonAlertIcon);
            popUpManager.crystalsPopUp.Init();
            return true;
        }
        return false;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        UpdateLoginButton();
    }

    // The link opens; the first time, its reward is given
    private void LinkButtonClickHandler(Action openUrl, Func<bool> giveReward)
    {
        openUrl();
        if (giveReward())
        {
            PlayerSystem.Instance.SyncDisplayedGems();
            GameManager.Instance.SaveGame(false);
        }
    }

    private static bool GiveRateAppReward()
    {
        RewardManager rewards = RewardManager.Instance;
        if (rewards.HasAskedForRating)
        {
            return false;
        }
        rewards.GiveRateAppReward();
        rewards.HasAskedForRating = true;
        return true;
    }

    // Signed out, the button asks the game services to connect
    private void LoginButtonClickHandler()
    {
        if (!GameAgent.Instance.isLogined())
        {
            GameAgent.Instance.connect(isLoggedIn => UpdateLoginButton());
        }
    }

    private void UpdateLoginButton()
    {
        loginButton.UpdateText(Evmevan.Language.Get(GameAgent.Instance.isLogined() ? "ui_text_signedin" : "ui_text_signin", "Game"));
    }
}
