/*
 * Drives the running game through text commands ("click", "hold", "tap", "wait", "screen", "key")
 * and checks the crab families and the queens in slot 0 of the auto-creature list. Each fact
 * starts a fresh game, or restarts on kept data, and then reads state both from the singletons and
 * from the "screen" dump of "path: text" lines. The static helpers hold no state between tests:
 * the Queen and Gold properties look the slot and the balance up again on each read, and
 * UpgradeQueenTo combines LongPress with the extra step buttons to reach a level in a bounded
 * number of clicks. Several facts end by asserting that Driver.Exceptions stayed empty, so an
 * exception logged anywhere in the game during the run fails them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 6: the crabs and the queens, upgraded, taught, evolved and shown from the Player
public class CreatureTests
{
    /// <summary>
    /// Prefix of the crab list; upgradeButtonsN and creatureButtonsN below address crab slot N by
    /// its index.
    /// </summary>
    const string Crabs = "UIManager/uiPlayerCreatureList/";
    const string Queen0 = "UIManager/uiAutoCreatureList/scrollableArea/contentLayoutContainer/queen0/";
    const string Extra = Queen0 + "extraUpgradeButtonsContainer/extraUpgradeButtons";

    // Gold the player earned: the balance and the HUD's displayed balance, as a reward adds them
    static void EarnGold(double amount)
    {
        // The balance and the displayed balance are raised together; raising only one would leave
        // the HUD's number apart from the gold that purchases spend.
        PlayerSystem.Instance.AddGold(new BigNumber(amount));
        PlayerSystem.Instance.AddDisplayedGold(new BigNumber(amount));
    }

    /// <summary>
    /// Every game-driven fact begins here; the 2 s wait lets the scene come up before the first
    /// click or assert reads it.
    /// </summary>
    static void StartGame()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
    }

    static bool IsShown(string path)
    {
        // Driver.Find can return null, so a missing object counts as hidden; activeInHierarchy
        // also treats an object under an inactive parent as hidden.
        GameObject go = Driver.Find(path);
        return go != null && go.activeInHierarchy;
    }

    static string Text(string path)
    {
        // Unlike IsShown there is no null check, so a wrong path throws a NullReferenceException
        // instead of failing with a message.
        return Driver.Find(path).GetComponent<tk2dTextMesh>().text;
    }

    static AutoCreatureSlot Queen
    {
        get { return AutoCreatureSystem.Instance.GetCreatureSlot(0); }
    }

    static BigNumber Gold
    {
        get { return PlayerSystem.Instance.Gold.ToBigNumber(); }
    }

    // Levels queen 0 up to the level with the row's +N buttons (long press, then the button of the largest step that fits)
    static void UpgradeQueenTo(int level)
    {
        for (int clicks = 0; Queen.Level < level; clicks++)
        {
            Assert.True(clicks < 30 && IsShown(Queen0 + "upgradeButton"), "queen 0 stays at level " + Queen.Level);
            LongPress();
            int missing = level - Queen.Level;
            // The +100 step is taken only while its button is shown; otherwise the +10 and single
            // steps take over.
            string button = missing >= 100 && IsShown(Extra + "1") ? Extra + "1" : missing >= 10 ? Extra + "0" : Queen0 + "upgradeButton";
            Program.Execute("click " + button);
        }
        // Only the final wait lets the row redraw before callers read the screen.
        Program.Execute("wait 0.1");
    }

    static void LongPress()
    {
        Program.Execute("hold " + Queen0 + "upgradeButton 1");
    }

    static void LearnSkill()
    {
        // Fails at once if the learn button is absent, i.e. the queen is not at the next skill's
        // level or the skill is already learned.
        Assert.True(IsShown(Queen0 + "learnSkillButton"));
        Program.Execute("click " + Queen0 + "learnSkillButton");
        Program.Execute("wait 0.1");
    }

    [Fact]
    public void TapsSpawnCrabsAndGoldLevelsThemUp()
    {
        StartGame();
        CreatureSlot[] slots = PlayerCreatureSystem.Instance.CreatureSlots;
        // A new game starts with only the first crab slot unlocked and the crab upgrade at level
        // 1.
        Assert.False(slots[0].IsLocked);
        Assert.True(slots[1].IsLocked && slots[2].IsLocked);
        Assert.Equal(1, PlayerCreatureSystem.Instance.GetCrabUpgradeLevel());

        Program.Execute("tap 100");
        Program.Execute("wait 3");
        Assert.True(Gold >= new BigNumber(5));
        Assert.True(PlayerSystem.Instance.Progress > 1);

        int upgraded = 0;
        PlayerCreatureSystem.Instance.OnCreatureLevelUpgraded += () => upgraded++;
        Program.Execute("click UIManager/uiMenuTabButtons0");
        Assert.Contains(Crabs + "upgradeButtons0/goldText/textMesh: 5", Program.Execute("screen"));
        BigNumber gold = Gold;
        Program.Execute("click " + Crabs + "upgradeButtons0");
        Program.Execute("wait 0.1");
        Assert.Equal(2, PlayerCreatureSystem.Instance.GetCrabUpgradeLevel());
        Assert.Equal(1, upgraded);
        // A worked cost: level 1 to 2 takes the 5 gold that the button showed.
        Assert.Equal(gold - new BigNumber(5), Gold);
        Assert.Contains("UIManager/crabDamageText: Crab damage: 2", Program.Execute("screen"));

        // At level 10 the crab family joins (damage: floor of (16.89 + 25.34 rounded) / 2); taps then send krill and
        // crabs by their weights (50:30)
        EarnGold(1000);
        // Eight more clicks take the crab upgrade from level 2 to level 10, where the next
        // family's button can be used; the 1000 gold earned above covers them.
        for (int i = 0; i < 8; i++)
        {
            Program.Execute("click " + Crabs + "upgradeButtons0");
        }
        Program.Execute("wait 0.1");
        Assert.Contains("UIManager/crabDamageText: Crab damage: 21", Program.Execute("screen"));
        Program.Execute("click " + Crabs + "upgradeButtons1");
        Program.Execute("wait 0.1");
        Assert.False(slots[1].IsLocked);
        Assert.True(slots[2].IsLocked);
        Dictionary<CreatureSlot, int> spawned = new Dictionary<CreatureSlot, int>();
        // Counts spawns per origin slot: TryGetValue gives the previous count or starts at 1.
        MonoSingleton<CreatureSpawnManager>.Instance.OnPlayerCreatureSpawn += creature =>
            spawned[creature.OriginCreatureSlot] = spawned.TryGetValue(creature.OriginCreatureSlot, out int n) ? n + 1 : 1;
        Program.Execute("tap 80");
        // Each of the 80 taps spawns exactly one creature, and the checks after this one need no
        // wait.
        Assert.Equal(80, spawned.Values.Sum());
        // With weights 50:30 about 50 krill and 30 crabs are expected; the bounds leave room for
        // chance while still requiring more than 10 crabs and fewer crabs than krill.
        Assert.True(spawned[slots[0]] > spawned[slots[1]] && spawned[slots[1]] > 10);
        // Slot 2 is still locked, so no tap may spawn from it.
        Assert.False(spawned.ContainsKey(slots[2]));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void ACrabFamilyEvolvesFromItsDetails()
    {
        StartGame();
        // A gold amount far above the costs ahead, so no click below is turned down.
        EarnGold(1e9);
        Program.Execute("click UIManager/uiMenuTabButtons0");
        for (int i = 0; i < 5; i++)
        {
            Program.Execute("click " + Crabs + "upgradeButtons1");
        }
        PlayerCreatureSlot crab = (PlayerCreatureSlot)PlayerCreatureSystem.Instance.CreatureSlots[1];
        // Five clicks on family 1's button leave it at level 51, a level at which evolving is
        // already allowed.
        Assert.Equal(51, crab.Level);
        Assert.True(crab.IsEvolveRequirementMet);

        // The crab's button opens its details pop-up; the half-second wait lets the pop-up finish
        // opening before the screen is read.
        Program.Execute("click " + Crabs + "creatureButtons1");
        Program.Execute("wait 0.5");
        string screen = Program.Execute("screen");
        Assert.Contains("PopUpManager/playerCreatureDetailsPopUp/evolveChoiceTexts1: Seasalt", screen);
        // Choice 1 is the Seasalt branch whose label the screen showed.
        Program.Execute("click PopUpManager/playerCreatureDetailsPopUp/evolveButtons1");
        Program.Execute("wait 0.1");

        // Seasalt: its own base damage (5 for 1.5), +25% for this family, and 4% of the queens' DPS for all crabs
        Assert.Equal(new List<int> { 1 }, crab.EvolutionSelections);
        Assert.Equal("Seasalt", crab.CreatureName);
        Assert.Equal(1, MonoSingleton<EvolutionManager>.Instance.GetEvolutionCreatureInfo("crab_seasalt").count);
        Assert.Equal(25, crab.DamageIncrease);
        Assert.Equal(4, MonoSingleton<GlobalStatSystem>.Instance.AllPlayerCreatureBonusFromAutoDamage);
        // Both sides are rounded so that fractional BigNumber digits cannot make the equality
        // fail; the expected value is the base damage at level 51 raised by the 25% family
        // increase.
        Assert.Equal(BigNumber.Round(FormulaCalculations.CalculateCreatureDamage(crab, 51, false) * 1.25), BigNumber.Round(crab.FinalDamage));
        screen = Program.Execute("screen");
        Assert.Contains("PopUpManager/playerCreatureDetailsPopUp/nameText: Seasalt", screen);
        Assert.Contains("PopUpManager/playerCreatureDetailsPopUp/evolutionText: Fully evolved", screen);
        // The HUD's crab damage is compared with the system's average as the game formats it, so
        // this holds for any value.
        Assert.Contains("UIManager/crabDamageText: Crab damage: " + PlayerCreatureSystem.Instance.AverageDamage.ToGameDisplayString(), screen);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheFirstUpgradeUnlocksAQueenWhoFightsAlone()
    {
        StartGame();
        EarnGold(1000);
        Program.Execute("click UIManager/uiMenuTabButtons1");
        // Before she is unlocked, her button already previews the 4 DPS of level 1.
        Assert.Equal("+4 DPS", Text(Queen0 + "upgradeButton/buttonText2"));
        Program.Execute("click " + Queen0 + "upgradeButton");
        Program.Execute("wait 0.1");
        Assert.False(Queen.IsLocked);
        Assert.Equal(1, Queen.Level);
        Assert.Equal(new BigNumber(950), Gold);
        string screen = Program.Execute("screen");
        // The ^C…^C… sequences are the text mesh's inline colour codes around the number.
        Assert.Contains(Queen0 + "damageText: ^CFF9933FF4^CFFFFFFFF DPS", screen);
        Assert.Contains("UIManager/queenDpsText: Queen DPS: 4", screen);
        Assert.Contains("UIManager/totalDpsText: 5", screen); // her 4 DPS and the crabs' damage of 1

        // No taps: the queen's brood kills the 10 HP monsters at 4 a second
        Program.Execute("wait 8");
        // At 4 DPS a 10 HP monster falls in 2.5 s, so 8 s leaves room for three kills; the bound
        // of 3 allows for spawn delays.
        Assert.True(PlayerSystem.Instance.Progress >= 3);

        // The next level's "+DPS" is what the upgrade adds
        BigNumber dps = Queen.FinalDPS;
        // The preview is read before the click so it can be compared with the DPS the click
        // actually adds.
        string preview = Text(Queen0 + "upgradeButton/buttonText2");
        Program.Execute("click " + Queen0 + "upgradeButton");
        Program.Execute("wait 0.1");
        Assert.Equal(2, Queen.Level);
        // At level 2 the DPS formula gives 8, so the preview of a 4 DPS gain should read "+4 DPS".
        Assert.Equal("+" + (Queen.FinalDPS - dps).ToGameDisplayString() + " DPS", preview);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void ALongPressOffersBiggerSteps()
    {
        StartGame();
        EarnGold(1e9);
        Program.Execute("click UIManager/uiMenuTabButtons1");
        Program.Execute("click " + Queen0 + "upgradeButton");
        // A single click opens no extra steps; only the hold below does.
        Assert.False(IsShown(Extra + "0"));

        LongPress();
        Program.Execute("wait 0.1");
        string screen = Program.Execute("screen");
        Assert.Contains(Extra + "0/buttonText2: +10", screen);
        Assert.Contains(Extra + "1/buttonText2: +100", screen);
        // At this level and gold only the +10 and +100 steps are offered, not the third.
        Assert.False(IsShown(Extra + "2"));
        BigNumber tenLevels = BigNumber.ZERO;
        for (int level = 1; level < 11; level++)
        {
            // The per-level costs from level 1 through 10 are summed and rounded at each step,
            // giving the total the +10 button should show and charge.
            tenLevels = BigNumber.Round(tenLevels + FormulaCalculations.CalculateCreatureUpgradeCost(Queen, level));
        }
        Assert.Contains(Extra + "0/goldText/textMesh: " + tenLevels.ToGameDisplayString(), screen);

        BigNumber gold = Gold;
        Program.Execute("click " + Extra + "0");
        // The +10 step from level 1 lands at 11 at once and charges the full summed cost.
        Assert.Equal(11, Queen.Level);
        Assert.Equal(gold - tenLevels, Gold);

        // With less gold the last step is the most the gold buys ("max")
        PlayerSystem.Instance.AddGold(-Gold + new BigNumber(1e6));
        PlayerSystem.Instance.AddDisplayedGold(-PlayerSystem.Instance.DisplayedGold + new BigNumber(1e6));
        // 3.5 s without input lets the extra step row close again, as the next assert checks.
        Program.Execute("wait 3.5");
        Assert.False(IsShown(Extra + "0"));
        LearnSkill();
        Program.Execute("click " + Queen0 + "upgradeButton");
        Program.Execute("click " + Queen0 + "upgradeButton");
        Program.Execute("wait 0.1");
        // With 1e6 gold the +100 step cannot be paid, so its label switches to "MAX +" and the
        // count the gold covers.
        Assert.Contains(Extra + "1/buttonText2: MAX +", Program.Execute("screen"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void AQueenLearnsHerSkillsThenEvolves()
    {
        StartGame();
        // 1e30 gold pays for every level, skill and the evolution below.
        EarnGold(1e30);
        Program.Execute("click UIManager/uiMenuTabButtons1");
        UpgradeQueenTo(10);
        // At a skill's level the upgrade button gives way to the learn button until the skill is
        // learned.
        Assert.False(IsShown(Queen0 + "upgradeButton"));
        BigNumber cost = FormulaCalculations.CalculateAutoCreatureSkillCost(Queen, 10);
        string screen = Program.Execute("screen");
        Assert.Contains(Queen0 + "learnSkillButton/buttonText2: Royal Command", screen);
        Assert.Contains(Queen0 + "learnSkillButton/costIconText/textMesh: " + cost.ToGameDisplayString(), screen);
        BigNumber gold = Gold;
        BigNumber dps = Queen.FinalDPS;
        LearnSkill();
        Assert.Equal(1, Queen.CurrentSkillUnlock);
        Assert.Equal(gold - cost, Gold);
        Assert.Equal(50, MonoSingleton<GlobalStatSystem>.Instance.AllAutoCreatureDamageIncrease);
        // Royal Command's +50% multiplies her DPS by 1.5; both sides are rounded to avoid
        // fractional mismatches.
        Assert.Equal(BigNumber.Round(dps * 1.5), BigNumber.Round(Queen.FinalDPS));
        Assert.Equal(1, MonoSingleton<StatisticsManager>.Instance.GetStatistic(StatisticsManager.AllTimeStatisticsType.AccumulatedQueenSkillsLearned));
        UpgradeQueenTo(25);
        LearnSkill();
        UpgradeQueenTo(50);
        LearnSkill();

        // The evolve cap: +1000 stops at level 100, where the row offers Evolve
        LongPress();
        // At level 50, +1000 would overshoot; the step stops at 100, the evolve level, and the row
        // then shows Evolve in place of Upgrade.
        Program.Execute("click " + Extra + "2");
        Program.Execute("wait 0.1");
        Assert.Equal(100, Queen.Level);
        Assert.False(IsShown(Queen0 + "upgradeButton"));
        cost = FormulaCalculations.CalculateAutoCreatureEvolutionCost(Queen, 100);
        Assert.Contains(Queen0 + "evolveButton/costIconText/textMesh: " + cost.ToGameDisplayString(), Program.Execute("screen"));
        gold = Gold;
        Program.Execute("click " + Queen0 + "evolveButton");
        Program.Execute("wait 0.1");
        Assert.True(Queen.IsEvolved);
        Assert.Equal(gold - cost, Gold);
        Assert.Equal(0, MonoSingleton<GlobalStatSystem>.Instance.AllAutoCreatureDamageIncrease);
        Assert.Contains("Big Krill Queen", Text(Queen0 + "nameText"));
        Assert.True(IsShown(Queen0 + "evolvedFrameObject"));
        // The first skill's level after evolving is 10 plus the evolve level of 100.
        Assert.Equal("Lv.\n110", Text(Queen0 + "nextSkillText"));
        Program.Execute("click " + Queen0 + "upgradeButton");
        Assert.Equal(101, Queen.Level);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TappingAQueenRowShowsHerDetails()
    {
        StartGame();
        EarnGold(1e9);
        Program.Execute("click UIManager/uiMenuTabButtons1");
        // She is levelled to 10, taught Royal Command and taken to 12, so the pop-up has one
        // learned skill and a level above it to show.
        UpgradeQueenTo(10);
        LearnSkill();
        UpgradeQueenTo(12);
        Program.Execute("click " + Queen0 + "listItem");
        // Tapping the row opens the details pop-up; the half-second wait lets it open.
        Program.Execute("wait 0.5");

        const string popUp = "PopUpManager/autoCreatureDetailsPopUp/";
        string screen = Program.Execute("screen");
        Assert.Contains(popUp + "nameText: Krill Queen", screen);
        Assert.Contains(popUp + "levelText: Lv. ^C73FF59FF12^CFFFFFFFF", screen);
        Assert.Contains(popUp + "damageText: ^CFF9933FF" + Queen.FinalDPS.ToGameDisplayString() + "^CFFFFFFFF DPS", screen);
        Assert.Contains(popUp + "critRateText: 5%", screen);
        Assert.Contains(popUp + "critDamageText: x2", screen);
        Assert.Contains(popUp + "dodgeText: 0%", screen);
        Assert.Contains(popUp + "speedText: 300", screen);

        // Four rows: three skills and the evolution; only the learned skill is lit and has no level to reach
        AutoCreatureDetailsPopUpSkillItem[] rows = Driver.Find(popUp + "skillItemContainer").GetComponentsInChildren<AutoCreatureDetailsPopUpSkillItem>();
        // The rows are read in hierarchy order from the container, so this order is the order the
        // pop-up lays them out.
        Assert.Equal(new[] { "Royal Command", "Family Pride", "Sharp Eye", "Queen Evolution" }, rows.Select(r => r.nameText.text));
        Assert.Equal("+50% All queen damage", rows[0].descriptionText.text);
        Assert.Equal(new[] { false, true, true, true }, rows.Select(r => r.skillLevelText.gameObject.activeSelf));
        Assert.Equal(new[] { "Lv.\n10", "Lv.\n25", "Lv.\n50", "Lv.\n100" }, rows.Select(r => r.skillLevelText.text));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheBurrowerCrabIdolGivesCrabsWithTheirEffectAndTheLaunchCount()
    {
        // Starts with the idols before the burrower crab idol completed, so its claim is ready and
        // no burrow crab is owned yet.
        GameDriver.StartWithIdolsDone(IdolQuestManager.IdolQuests.BurrowerCrabIdol);
        Assert.False(IsShown("UIManager/launchBurrowCrabButton"));
        Program.Execute("click UIManager/idolQuestButton");
        Program.Execute("click PopUpManager/idolQuestPopUp/claimButton");
        // The claim grants 5 burrow crabs, and the launch button appears with that count.
        Assert.Equal(5, PlayerSystem.Instance.BurrowCrabCount);
        Assert.Contains("UIManager/launchBurrowCrabButton/countText: x5", Program.Execute("screen"));

        // The purchase effect plays on the idol pop-up: after 0.5 s its icon is at full scale, and
        // by 2 s the effect is hidden and its scale is back at zero, ready for its next play.
        BurrowCrabBuyEffect effect = PopUpManager.Instance.idolQuestPopUp.burrowCrabBuyEffect;
        Assert.True(effect.gameObject.activeSelf);
        Program.Execute("wait 0.5");
        Assert.Equal(Vector3.one, effect.iconContainer.localScale);
        Program.Execute("wait 1.5");
        Assert.False(effect.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, effect.iconContainer.localScale);

        // Each click spends one (saved) and launches it at the monster; the last hides the button
        BigNumber health = MonsterSystem.Instance.ActiveMonster.CurrentHealth;
        // Four launches in a row leave one; the one-second wait gives them time to reach the
        // monster.
        for (int i = 0; i < 4; i++)
        {
            Program.Execute("click UIManager/launchBurrowCrabButton");
        }
        Program.Execute("wait 1");
        Assert.True(MonsterSystem.Instance.ActiveMonster.CurrentHealth < health);
        Assert.Contains("UIManager/launchBurrowCrabButton/countText: x1", Program.Execute("screen"));
        Program.Execute("click UIManager/launchBurrowCrabButton");
        Assert.False(IsShown("UIManager/launchBurrowCrabButton"));
        // The count is checked in the save file itself. The C# literal matches
        // \"BurrowCrabCount\":0, so the saved state sits in the file as an escaped string inside
        // another JSON text.
        Assert.Contains("\\\"BurrowCrabCount\\\":0", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "savegame.txt")));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void CrabAndQueenProgressSurvivesARestart()
    {
        StartGame();
        EarnGold(1e30);
        Program.Execute("click UIManager/uiMenuTabButtons0");
        // With 1e30 gold this button takes the crab upgrade to the level 101 checked after the
        // restart; krill slot 0 is then evolved into choice 0 and Escape closes its pop-up.
        Program.Execute("click " + Crabs + "upgradeButtons2");
        Program.Execute("click " + Crabs + "creatureButtons0");
        Program.Execute("click PopUpManager/playerCreatureDetailsPopUp/evolveButtons0");
        Program.Execute("key Escape");
        // The queen as her row leaves her: evolved at 100, then levelled to 110 and taught her first skill again
        Queen.Upgrade(100);
        for (int i = 0; i < 3; i++)
        {
            AutoCreatureSystem.Instance.LearnNextSkill(Queen);
        }
        Queen.Evolve();
        Queen.Upgrade(10);
        AutoCreatureSystem.Instance.LearnNextSkill(Queen);
        Program.Execute("wait 0.1");
        // Both values are captured before Quit so that the reloaded game can be compared with
        // them.
        string crabDamage = PlayerCreatureSystem.Instance.AverageDamage.ToGameDisplayString();
        BigNumber queenDps = AutoCreatureSystem.Instance.TotalAutoCreatureDPS;
        Driver.Quit();

        // keepData keeps the save of the game that just quit, so every value below comes from
        // loading it.
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        PlayerCreatureSlot krill = (PlayerCreatureSlot)PlayerCreatureSystem.Instance.CreatureSlots[0];
        Assert.Equal(101, PlayerCreatureSystem.Instance.GetCrabUpgradeLevel());
        Assert.Equal(new List<int> { 0 }, krill.EvolutionSelections);
        Assert.Equal("Sprinter Krill", krill.CreatureName);
        Assert.Equal(110, Queen.Level);
        Assert.True(Queen.IsEvolved);
        Assert.Equal(1, Queen.CurrentSkillUnlock);
        Assert.Equal(50, MonoSingleton<GlobalStatSystem>.Instance.AllAutoCreatureDamageIncrease);
        // Exact equality: the reloaded queen's level, evolution and skill must rebuild the same
        // DPS.
        Assert.Equal(queenDps, AutoCreatureSystem.Instance.TotalAutoCreatureDPS);
        string screen = Program.Execute("screen");
        Assert.Contains("UIManager/crabDamageText: Crab damage: " + crabDamage, screen);
        Assert.Contains("UIManager/queenDpsText: Queen DPS: " + queenDps.ToGameDisplayString(), screen);

        // The restarted game goes on: the queens kill monsters, the crabs level up
        int progress = PlayerSystem.Instance.Progress;
        Program.Execute("wait 3");
        Assert.True(PlayerSystem.Instance.Progress > progress);
        Program.Execute("click UIManager/uiMenuTabButtons0");
        Program.Execute("click " + Crabs + "upgradeButtons0");
        // The upgrade continues from the loaded 101 and not from a new game's level 1.
        Assert.Equal(102, PlayerCreatureSystem.Instance.GetCrabUpgradeLevel());
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void QueenCostsAndDpsGrowWithTheLevel()
    {
        StartGame();
        // For a worked check of the cost formula: 50 x 1.075 = 53.75 rounds to 54, and 50 x
        // 1.075^10 ≈ 103.05 rounds to 103.
        AutoCreatureSlot queen = Queen;
        // Cost of the next level: 50 x 1.075^level; DPS: 4 x level x 1.04^(level - 1)
        Assert.Equal(new BigNumber(50), FormulaCalculations.CalculateCreatureUpgradeCost(queen, 0));
        Assert.Equal(new BigNumber(54), FormulaCalculations.CalculateCreatureUpgradeCost(queen, 1));
        Assert.Equal(new BigNumber(103), FormulaCalculations.CalculateCreatureUpgradeCost(queen, 10));
        Assert.Equal(new BigNumber(4), BigNumber.Round(FormulaCalculations.CalculateCreatureDamage(queen, 1, true)));
        // For the DPS formula: level 2 gives 4 x 2 x 1.04 = 8.32, rounded 8; level 10 gives 40 x
        // 1.04^9 ≈ 56.9, rounded 57.
        Assert.Equal(new BigNumber(8), BigNumber.Round(FormulaCalculations.CalculateCreatureDamage(queen, 2, true)));
        Assert.Equal(new BigNumber(57), BigNumber.Round(FormulaCalculations.CalculateCreatureDamage(queen, 10, true)));
        // A skill costs five times the upgrade cost at its level, e.g. 5 x 103 = 515 at level 10;
        // an evolution costs ten times the upgrade cost at 100.
        Assert.Equal(BigNumber.Round(FormulaCalculations.CalculateCreatureUpgradeCost(queen, 10) * 5d), FormulaCalculations.CalculateAutoCreatureSkillCost(queen, 10));
        Assert.Equal(BigNumber.Round(FormulaCalculations.CalculateCreatureUpgradeCost(queen, 100) * 10d), FormulaCalculations.CalculateAutoCreatureEvolutionCost(queen, 100));
    }

    [Fact]
    public void SkillsUnlockAtTheirLevelsAgainAfterEvolving()
    {
        StartGame();
        AutoCreatureSlot queen = Queen;
        Assert.Equal(10, queen.NextCreatureSkillLevelRequirement);
        // The queen starts at level 0; nine levels fall one short of the first skill, and the
        // tenth meets it.
        queen.Upgrade(9);
        Assert.False(queen.IsNextSkillRequirementMet);
        queen.Upgrade(1);
        Assert.True(queen.IsNextSkillRequirementMet);
        int[] levels = new int[3];
        for (int i = 0; i < 3; i++)
        {
            levels[i] = queen.NextCreatureSkillLevelRequirement;
            queen.LearnNextSkill();
        }
        Assert.Equal(new[] { 10, 25, 50 }, levels);
        // After the third skill none is left before evolving, and 90 more levels take her from 10
        // to the evolve level 100.
        Assert.Null(queen.NextCreatureSkill);
        queen.Upgrade(90);
        Assert.True(queen.IsEvolveRequirementMet);

        // Evolved, she learns the same skills again, each at its level + the evolve level (100)
        queen.Evolve();
        // Right after evolving the requirement is no longer met and the learned count restarts at
        // 0.
        Assert.False(queen.IsEvolveRequirementMet);
        Assert.Equal(0, queen.CurrentSkillUnlock);
        for (int i = 0; i < 3; i++)
        {
            levels[i] = queen.NextCreatureSkillLevelRequirement;
            queen.LearnNextSkill();
        }
        Assert.Equal(new[] { 110, 125, 150 }, levels);
    }
}
