/*
 * Fills the boss health and day count from DailyDungeonManager each time the popup is prepared.
 * Its Fight button closes the popup and enters the dungeon through GameManager.
 */
using Evmevan;

// Today's dungeon boss and the days it was beaten; Fight while it is available.
public class DailyDungeonPopUp : PopUp
{
    public tk2dTextMesh bossText;
    public tk2dTextMesh daysText;
    public SpriteButton fightButton;

    public override bool Init()
    {
        if (base.Init())
        {
            fightButton.OnClick += FightButtonClickHandler;
            return true;
        }
        return false;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        DailyDungeonManager dungeon = MonoSingleton<DailyDungeonManager>.Instance;
        bossText.SetText(string.Format(Language.Get("ui_dailydungeon_boss"), dungeon.BossHp));
        daysText.SetText(string.Format(Language.Get("ui_dailydungeon_days"), dungeon.Days));
        // The button is hidden rather than disabled when the dungeon isn't available, so the popup
        // still opens, as information only.
        fightButton.gameObject.SetActive(dungeon.IsAvailable);
    }

    void FightButtonClickHandler()
    {
        HidePopUp();
        GameManager.Instance.EnterDailyDungeon();
    }
}
