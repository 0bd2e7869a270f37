// The settings menu (the HUD's settings button): it opens the crystals, achievements, badges, custom crab and credits
// screens and holds the music, sound and power-saving switches.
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
            // The crystals' "new" alerts hang under the crystal button's alert from the start.
            popUpManager.crystalsPopUp.Init();
            return true;
        }
        return false;
    }
}
