/*
 * Sets up and runs the achievements pop-up. Init wires the achievement list, the ads achievement
 * item, the gem-collect effect, the gem counter and the game service button, and only when the
 * base Init succeeds. The gem text then follows the player's displayed gems through an event.
 * Before each showing, item progress is updated; after the base show, the list is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsPopUp : PopUp
{
    public AchievementList achievementList;
    public SpriteButton gameCenterButton;

    public IconText achievementsPopUpGemText;
    public ClaimAchievementGemEffect achievementCollectGemEffect;

    public AdsAchievementListItem adsAchievementListItem;


    public override bool Init()
    {
        if (base.Init())
        {
            achievementList.Init();
            adsAchievementListItem.Init();
            MonoSingleton<EffectsManager>.Instance.AddSceneEffect(EffectsManager.Effects.Achievement_CollectGem, achievementCollectGemEffect);
            // Seeds the counter with the current value; later changes arrive through
            // PlayerGemsUpdated.
            achievementsPopUpGemText.SetText(PlayerSystem.Instance.DisplayedGems.ToString(), false, false);
            gameCenterButton.OnClick += GameCenterButtonClickHandler;
            PlayerSystem.Instance.OnDisplayedGemsUpdated += PlayerGemsUpdated;

            // Activating the object briefly lets Unity run Awake and OnEnable on its components,
            // then it stays hidden until shown.
            gameObject.SetActive(true);
            gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    private void PlayerGemsUpdated()
    {
        achievementsPopUpGemText.SetText(PlayerSystem.Instance.DisplayedGems.ToString(), false, false);
    }

    private void GameCenterButtonClickHandler()
    {
        // A logged-out click only starts a connection with the cloud save login handler and does
        // not open the achievement UI.
        if (GameAgent.Instance.isLogined())
        {
            MonoSingleton<UIManager>.Instance.ShowGameServiceAchievementUI();
        }
        else
        {
            GameAgent.Instance.connect(MonoSingleton<CloudSaveManager>.Instance.GameAgentLoginHandler);
        }
    }


    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        achievementList.UpdateAllItemsProgress();
        adsAchievementListItem.UpdateProgress();
    }

    public override void ShowPopUp(bool isSilent = false)
    {
        base.ShowPopUp(isSilent);
        achievementList.Refresh();
    }
}
