// The settings menu (the HUD's settings button): it opens the crystals, achievements, badges, custom crab and credits
// screens and holds the music, sound and power-saving switches, the game services sign-in button and the restore purchases row.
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
            // The crystals' "new" alerts hang under the crystal button's alert from the start.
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
