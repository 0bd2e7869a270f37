/*
 * Init runs once: it wires each button and subscribes to gold and crab events. Every text refresh
 * ends by repricing the upgrade buttons. A cost is the first crab slot's level costs summed over
 * the steps bought, and a click charges that sum before all crabs level up. Newly unlocked
 * families are found by comparing lock states before and after.
 */
using UnityEngine;

// The crabs tab: one upgrade row that levels every crab family with gold (+1, +10, +100),
// and a button per family that opens its details (where a crab evolves).
public class PlayerCreatureUpgradeList : MonoBehaviour
{
    private static readonly int[] UPGRADE_LEVELS = { 1, 10, 100 };

    public tk2dTextMesh levelText;
    public tk2dTextMesh damageText;
    public UpgradeButton[] upgradeButtons;
    public SpriteButton[] creatureButtons;
    public tk2dTextMesh[] creatureNameTexts;

    private bool isInit;

    public void Init()
    {
        // Guards against subscribing twice, which would run every handler twice per event.
        if (isInit)
            return;

        for (int i = 0; i < upgradeButtons.Length; i++)
        {
            // Button i gets UPGRADE_LEVELS[i]; buttons past the array's end reuse its last entry,
            // so a fourth button also gives +100.
            upgradeButtons[i].upgradeLevels = UPGRADE_LEVELS[Mathf.Min(i, UPGRADE_LEVELS.Length - 1)];
            upgradeButtons[i].OnClickUIItem += UpgradeButtonClickHandler;
        }

        for (int i = 0; i < creatureButtons.Length; i++)
        {
            // A copy of i, so each closure keeps its own index rather than the loop's final value.
            int index = i;
            creatureButtons[i].OnClick += () => CreatureButtonClickHandler(index);
        }

        PlayerSystem.Instance.OnDisplayedGoldUpdated += UpdateButtons;
        PlayerCreatureSystem.Instance.OnAverageStatsRecalculated += UpdateTexts;
        PlayerCreatureSystem.Instance.OnCreatureLevelUpgraded += UpdateTexts;

        isInit = true;
        UpdateTexts();
    }

    private void OnDestroy()
    {
        if (PlayerSystem.IsInstanceReady)
            PlayerSystem.Instance.OnDisplayedGoldUpdated -= UpdateButtons;
        PlayerCreatureSystem.Instance.OnAverageStatsRecalculated -= UpdateTexts;
        PlayerCreatureSystem.Instance.OnCreatureLevelUpgraded -= UpdateTexts;
    }

    /// <summary>
    /// Prices levels L to L+n-1 from the first slot's current level L, rounding the running sum
    /// after each addition. For example, n=10 at level 5 sums the costs of levels 5 through 14.
    /// </summary>
    private BigNumber GetUpgradeCost(int upgradeLevels)
    {
        CreatureSlot slot = PlayerCreatureSystem.Instance.CreatureSlots[0];
        BigNumber cost = BigNumber.ZERO;
        for (int i = 0; i < upgradeLevels; i++)
        {
            cost = BigNumber.Round(cost + FormulaCalculations.CalculateCreatureUpgradeCost(slot, slot.Level + i));
        }

        return cost;
    }

    private void UpgradeButtonClickHandler(tk2dUIItem uiItem)
    {
        int upgradeLevels = uiItem.GetComponent<UpgradeButton>().upgradeLevels;
        CreatureSlot[] slots = PlayerCreatureSystem.Instance.CreatureSlots;
        // Lock states are recorded before upgrading so that slots unlocked by this upgrade can be
        // announced afterwards.
        bool[] wasLocked = new bool[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            wasLocked[i] = slots[i].IsLocked;
        }

        // If the gold can't be spent, nothing is upgraded.
        if (!UpgradeSystem.SpendGold(GetUpgradeCost(upgradeLevels)))
            return;

        PlayerCreatureSystem.Instance.UpgradeAllCreatures(upgradeLevels);

        for (int i = 0; i < slots.Length; i++)
        {
            if (wasLocked[i] && !slots[i].IsLocked)
                MonoSingleton<UIManager>.Instance.ShowCrabUnlockedMessage(slots[i]);
        }

        UpdateTexts();
    }

    private void CreatureButtonClickHandler(int index)
    {
        CreatureSlot[] slots = PlayerCreatureSystem.Instance.CreatureSlots;
        // Indexes past the slots and locked crabs open nothing.
        if (index < slots.Length && !slots[index].IsLocked)
            MonoSingleton<UIManager>.Instance.ShowPlayerCreatureDetailsPopUp((PlayerCreatureSlot)slots[index]);
    }

    private void UpdateTexts()
    {
        PlayerCreatureSystem crabs = PlayerCreatureSystem.Instance;
        Color highlight = MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor;
        // The highlight colour code and white are passed as the format's extra arguments around
        // the level.
        levelText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_level_colored", "Game"), crabs.GetCrabUpgradeLevel(), highlight.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
        damageText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_crabdamage", "Game"), crabs.AverageDamage.ToGameDisplayString()));

        for (int i = 0; i < creatureNameTexts.Length && i < crabs.CreatureSlots.Length; i++)
        {
            PlayerCreatureSlot slot = (PlayerCreatureSlot)crabs.CreatureSlots[i];
            // Locked crabs show their unlock level through the locked format. An evolve-ready crab
            // gets a tag after its name, whether locked or not.
            string name = slot.IsLocked ? string.Format(Evmevan.Language.Get("ui_textformat_crablocked", "Game"), slot.CreatureName, slot.BaseSetting.unlockLevel) : slot.CreatureName;
            if (slot.IsEvolveRequirementMet)
                name += " " + Evmevan.Language.Get("ui_text_evolveready", "Game");
            creatureNameTexts[i].SetText(name);
        }

        UpdateButtons();
    }

    private void UpdateButtons()
    {
        for (int i = 0; i < upgradeButtons.Length; i++)
        {
            BigNumber cost = GetUpgradeCost(upgradeButtons[i].upgradeLevels);
            upgradeButtons[i].UpdateGoldText(cost);
            upgradeButtons[i].UpdateButtonText2("+" + upgradeButtons[i].upgradeLevels);
            // Enabled when displayed gold covers the cost; whether the charge goes through is
            // still decided by SpendGold.
            upgradeButtons[i].IsEnabled = PlayerSystem.Instance.DisplayedGold >= cost;
        }
    }

    public void PrestigeReset()
    {
        UpdateTexts();
    }
}
