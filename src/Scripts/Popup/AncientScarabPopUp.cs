/*
 * Drives the monthly board popup from MonthlySkillManager state. Init wires the buttons and
 * effects once, and each showing closes the tooltips and calls UpdateUI. Each action handler asks
 * a manager to change state, saves the game and calls UpdateUI again. UpdateUI rebuilds the rune
 * states, line glows, chest button and King Mount controls from scratch each time, so any new
 * manager state must be reflected there to appear.
 */
using System.Collections.Generic;
using UnityEngine;
using Evmevan;

// The monthly board (Ancient Scarab): the month's rune skills, activated one by one with skill points, each with its
// tooltip; a completed line glows and earns a chest; the Memory skill's tooltip; the King Mount's awakening.
public class AncientScarabPopUp : PopUp
{
    public tk2dTextMesh pointsText;
    public SpriteButton activateButton;
    public MiniPopupController runeTooltips;
    public MiniPopupButton[] runeButtons;
    public MiniPopupController memoryTooltips;
    public MemoryPopup memoryPopup;
    public MiniPopupButton memoryButton;
    public BingoLineCompleteEffect lineCompleteEffect;
    public BoostedRuneLineGlowEffect[] lineGlowEffects;
    public SpriteButton chestButton;
    public BingoChestParticleFlyEffect chestFlyEffect;
    public BingoChestRewardItemEffect chestRewardEffect;
    public KingMountActivateButton kingMountButton;
    public tk2dTextMesh kingMountText;

    public override bool Init()
    {
        // When the base setup fails, nothing below runs and no handler is attached.
        if (!base.Init())
        {
            return false;
        }
        foreach (MiniPopupButton rune in runeButtons)
        {
            rune.Init(runeTooltips);
        }
        memoryButton.Init(memoryTooltips);
        activateButton.OnClick += ActivateButtonClickHandler;
        chestButton.OnClick += ChestButtonClickHandler;
        kingMountButton.OnClick += KingMountButtonClickHandler;
        // Chains the fly effect to the reward effect, so the reveal follows the particles. All
        // three effects start hidden.
        chestFlyEffect.SetNextEffect(chestRewardEffect);
        lineCompleteEffect.gameObject.SetActive(false);
        chestFlyEffect.gameObject.SetActive(false);
        chestRewardEffect.gameObject.SetActive(false);
        return true;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        // Tooltips left open from a previous visit are closed before the board is refreshed.
        runeTooltips.CloseAllPopup();
        memoryTooltips.CloseAllPopup();
        UpdateUI();
    }

    void UpdateUI()
    {
        MonthlySkillManager manager = MonoSingleton<MonthlySkillManager>.Instance;
        pointsText.SetText(string.Format(Language.Get("ui_textformat_skillpoints", Language.SHEET_GAME), manager.SkillPoints));
        List<int[]> lines = manager.Lines;
        // Collects the indices of every rune on a completed line. Each line is an array of rune
        // indices, and lineGlowEffects is indexed in step with manager.Lines, so it needs at least
        // as many entries.
        HashSet<int> boosted = new HashSet<int>();
        for (int i = 0; i < lines.Count; i++)
        {
            if (manager.IsLineComplete(lines[i]))
            {
                boosted.UnionWith(lines[i]);
                lineGlowEffects[i].PlayEffect(null, null);
            }
            else
            {
                lineGlowEffects[i].StopEffect();
            }
        }
        int[] ids = manager.ChosenSkills.BingoSkillIdList;
        for (int i = 0; i < runeButtons.Length; i++)
        {
            // A rune on a completed line shows as boosted. Otherwise the first ActivatedSkillCount
            // runes are active, e.g. a count of 3 makes runes 0 to 2 active and the rest inactive.
            runeButtons[i].bingoRuneState = boosted.Contains(i) ? MiniPopupButton.BingoRuneState.BOOSTEDACTIVE
                : i < manager.ActivatedSkillCount ? MiniPopupButton.BingoRuneState.ACTIVE : MiniPopupButton.BingoRuneState.INACTIVE;
            // ids maps a board position to a rune skill id, so it must have at least as many
            // entries as runeButtons.
            runeButtons[i].popupTitle = manager.settings.runeSkills[ids[i]].GetDescription(false, true);
            // The tooltip key is built from the enum name, e.g. the ACTIVE state reads
            // ui_ancientscarab_rune_ACTIVE.
            runeButtons[i].popupDesc = Language.Get("ui_ancientscarab_rune_" + runeButtons[i].bingoRuneState, Language.SHEET_GAME);
        }
        memoryPopup.UpdateUI(manager.GetMemorySkill());
        // The chest button is shown only while unopened chests remain.
        chestButton.gameObject.SetActive(manager.UnopenedChestCount > 0);
        KingMountManager kingMount = MonoSingleton<KingMountManager>.Instance;
        // The button is clickable only while awakening is possible. The label prefers the owned
        // text, then the awaken text, and is otherwise empty.
        kingMountButton.IsEnabled = kingMount.CanAwaken;
        kingMountText.SetText(kingMount.HasKingMount ? Language.Get("ui_ancientscarab_kingmount_owned", Language.SHEET_GAME)
            : kingMount.CanAwaken ? Language.Get("ui_ancientscarab_kingmount_awaken", Language.SHEET_GAME) : string.Empty);
        // Keeps the HUD button's alert in step with the board that was just refreshed.
        MonoSingleton<UIManager>.Instance.ancientScarabButton.UpdateAlertText();
    }

    void ActivateButtonClickHandler()
    {
        // Null means nothing was activated, so nothing is saved or redrawn. Otherwise the list
        // holds the lines this activation completed, and it may be empty.
        List<int[]> completedLines = MonoSingleton<MonthlySkillManager>.Instance.ActivateSkill();
        if (completedLines == null)
        {
            return;
        }
        foreach (int[] line in completedLines)
        {
            // One effect object is reused: it is placed at the line's first rune and stretched to
            // its last. With several lines completed at once, each pass moves the same effect.
            Vector3 start = runeButtons[line[0]].transform.position;
            lineCompleteEffect.transform.position = start;
            lineCompleteEffect.SetLength(Vector3.Distance(start, runeButtons[line[line.Length - 1]].transform.position));
            lineCompleteEffect.PlayEffect(null, null);
        }
        // Saves before redrawing so the activation persists even if the popup closes right away.
        GameManager.Instance.SaveGame(false);
        runeTooltips.CloseAllPopup();
        memoryTooltips.CloseAllPopup();
        UpdateUI();
    }

    // The chest's reward is given at once; its particles fly to the board's middle, where the reward is revealed
    void ChestButtonClickHandler()
    {
        // The manager grants the reward here, and the game is saved straight after.
        RewardItemData reward = MonoSingleton<MonthlySkillManager>.Instance.OpenChest();
        GameManager.Instance.SaveGame(false);
        // The reveal starts at the popup's own position with no sprite, showing only the amount in
        // the multiply format.
        chestRewardEffect.SetParams(transform.position, default(tk2dSpriteData), chestRewardEffect.GetMultiplyFormat(reward.amount));
        chestFlyEffect.SetParams(transform.position, chestButton.transform.position);
        // Hands SyncDisplayedGems to the fly effect so the shown gem count can catch up with the
        // reward already granted.
        chestFlyEffect.PlayEffect(PlayerSystem.Instance.SyncDisplayedGems, null);
        UpdateUI();
    }

    void KingMountButtonClickHandler()
    {
        // Awakens, saves and redraws, so the button disables itself once awakening is no longer
        // possible.
        MonoSingleton<KingMountManager>.Instance.AwakenKingMount();
        GameManager.Instance.SaveGame(false);
        UpdateUI();
    }
}
