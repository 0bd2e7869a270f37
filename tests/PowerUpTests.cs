/*
 * Tests the power-ups tab and the skills it unlocks. Rows stay locked until a crab level, then buy
 * levels with gold one at a time or several by a long press. Genetic Split and Golden Leech are
 * run from the HUD skill bar, talent cards open at level 10, and the prestige row opens at crab
 * level 100. The helpers are shared with MutationTests. PlayTo buys pearls with two marked-paid
 * purchases and spends them on perks and crab upgrades to reach a stage quickly. PlayToPrestige
 * reaches crab level 100. PathIn builds the NAME#N path needed for rows that share one name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests
{
    const string Shop = "UIManager/uiShop/scrollableArea/contentLayoutContainer/";
    const string SkillBar = "UIManager/layoutSkillBarTransform/";

    internal static string Run(string command)
    {
        return Program.Execute(command);
    }

    internal static string Screen()
    {
        return Run("screen");
    }

    // How a player gets ahead quickly: two paid packs of 500 pearls, Tapper Crab perks (and crab upgrades) up to the
    // given stage, then Golden Rays (they need stage 30)
    internal static void PlayTo(int progress, int rays = 0)
    {
        Run("click UIManager/uiMenuTabButtons4");
        for (int i = 0; i < 2; i++)
        {
            // Marking the product as paid lets the shop row's purchase go through without a real
            // payment.
            IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.gems2");
            Run("click " + Shop + "listItemTemplate(Clone)/buyWithRealMoneyButton");
            Run("wait 2");
        }
        // Up to six rounds, stopping once the stage is reached. Each round buys perk row 3 (Tapper
        // Crab), then ten +1 crab upgrades, with a 15 s wait after each step for the game to move
        // on.
        for (int i = 0; i < 6 && PlayerSystem.Instance.Progress < progress; i++)
        {
            Run("click UIManager/uiMenuTabButtons4");
            BuyPerk(3);
            Run("wait 15");
            UpgradeCrabs(0, 10);
            Run("wait 15");
        }
        Run("click UIManager/uiMenuTabButtons4");
        // Perk row 0, Golden Rays, is bought rays times.
        for (int i = 0; i < rays; i++)
        {
            BuyPerk(0);
            Run("wait 1");
        }
        Run("wait 5"); // the coins fly to the gold counter
    }

    internal static void BuyPerk(int row)
    {
        // A perk buy takes two clicks: buy, then confirm.
        Run("click " + Shop + "perksListItemTemplate" + row + "/buyWithGemButton");
        Run("click " + Shop + "perksListItemTemplate" + row + "/confirmWithGemButton");
    }

    // The crab upgrade buttons of the crabs tab: 0 = +1, 1 = +10, 2 = +100
    internal static void UpgradeCrabs(int button, int times = 1)
    {
        Run("click UIManager/uiMenuTabButtons0");
        for (int i = 0; i < times; i++)
        {
            Run("click UIManager/uiPlayerCreatureList/upgradeButtons" + button);
        }
    }

    // The rows of the power-ups tab all have the template's name: the n-th row's object, and a touch on a part of it
    // as the Player's click does
    static GameObject Row(int index)
    {
        Run("click UIManager/uiMenuTabButtons2");
        // Only children that carry a PowerUpUpgradeListItem count, so index 0 is the first skill
        // row and any other children are skipped.
        return Driver.Find("UIManager/uiPowerUpList/scrollableArea/contentLayoutContainer").transform.Cast<Transform>()
            .Select(t => t.gameObject).Where(go => go.GetComponent<PowerUpUpgradeListItem>() != null).ElementAt(index);
    }

    // The rows share one name: the Player's path picks the row's place among them (NAME#N)
    internal static string PathIn(GameObject row, string child)
    {
        // nth is the row's position among siblings with the same name; for example, the second row
        // with the template's name gives #1.
        int nth = row.transform.parent.Cast<Transform>().Where(t => t.name == row.name).ToList().IndexOf(row.transform);
        return Driver.PathOf(row) + "#" + nth + "/" + child;
    }

    internal static void ClickIn(GameObject row, string child)
    {
        Run("click " + PathIn(row, child));
    }

    internal static string RowText(GameObject row, string child)
    {
        return row.transform.Find(child).GetComponent<tk2dTextMesh>().text;
    }

    // The HUD's skill bar shows while the menu is closed
    static void ClickSkill(string name)
    {
        // Clicking the menu button while the menu is open closes it, so the skill bar can be
        // reached.
        if (UIManager.Instance.CheckIsMenuOpen())
        {
            Run("click UIManager/upgradeMenuButton");
        }
        Run("click " + SkillBar + name);
    }

    /// <summary>
    /// Genetic Split is power-up 0, and Golden Leech is power-up 1, cast to GoldPowerUp for its
    /// gold members.
    /// </summary>
    static PowerUp GeneticSplit { get { return PowerUpManager.Instance.powerUps[0]; } }
    static GoldPowerUp GoldenLeech { get { return (GoldPowerUp)PowerUpManager.Instance.powerUps[1]; } }

    [Fact]
    public void RowIsLockedUntilTheCrabLevelThenBuysLevelsWithGold()
    {
        GameDriver.Start();
        Run("wait 2");
        GameObject row = Row(0);
        Assert.Contains("Genetic Split", Screen());
        // Below crab level 10 the row shows the unlock level, and a click buys nothing.
        Assert.Equal("Unlock at\nLv. 10", RowText(row, "upgradeButton/unlockText"));
        ClickIn(row, "upgradeButton");
        Assert.Equal(0, GeneticSplit.level);

        PlayTo(31);
        // One +10 crab upgrade brings the crab to level 10 or more.
        UpgradeCrabs(1);
        row = Row(0);
        Assert.True(PlayerCreatureSystem.Instance.GetCrabUpgradeLevel() >= 10);
        Assert.Equal("UNLOCK", RowText(row, "upgradeButton/unlockText"));
        BigNumber gold = PlayerSystem.Instance.Gold.ToBigNumber();
        ClickIn(row, "upgradeButton");
        Assert.Equal(1, GeneticSplit.level);
        // Unlocking gives level 1 and costs the level 1 price.
        Assert.Equal(gold - FormulaCalculations.CalculatePowerUpUpgradeCost(GeneticSplit, 1), PlayerSystem.Instance.Gold.ToBigNumber());
        Assert.Contains("Lv. ^C73FF59FF1^CFFFFFFFF", Screen());

        // A long press offers +10 (or the most the gold buys: "MAX +n"); that button buys its levels for their summed cost
        PlayTo(0, 1);
        row = Row(0);
        Run("hold " + PathIn(row, "upgradeButton") + " 1");
        int levels = row.GetComponent<PowerUpUpgradeListItem>().extraUpgradeButtons[0].upgradeLevels;
        Assert.True(levels > 1);
        // Ten affordable levels show "+10"; fewer show "MAX +n".
        Assert.Equal(levels == 10 ? "+10" : "MAX +" + levels, RowText(row, "extraUpgradeButtonsContainer/extraUpgradeButtons0/buttonText2"));
        BigNumber cost = BigNumber.ZERO;
        for (int level = 2; level <= 1 + levels; level++)
        {
            // Adds the cost of each level from 2 to 1 + levels and rounds the running total,
            // matching the gold shown on the button.
            cost = BigNumber.Round(cost + FormulaCalculations.CalculatePowerUpUpgradeCost(GeneticSplit, level));
        }
        Assert.Equal(cost.ToGameDisplayString(), RowText(row, "extraUpgradeButtonsContainer/extraUpgradeButtons0/goldText/textMesh"));
        gold = PlayerSystem.Instance.Gold.ToBigNumber();
        ClickIn(row, "extraUpgradeButtonsContainer/extraUpgradeButtons0");
        Assert.Equal(1 + levels, GeneticSplit.level);
        Assert.Equal(gold - cost, PlayerSystem.Instance.Gold.ToBigNumber());
        // 3 s after the press they hide, and a touch on them buys nothing
        Run("wait 3");
        ClickIn(row, "extraUpgradeButtonsContainer/extraUpgradeButtons0");
        Assert.Equal(1 + levels, GeneticSplit.level);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void CostStartsFromTheUnlockLevelAndGrowsHalfEachLevel()
    {
        GameDriver.Start();
        // Genetic Split's first level costs 49. Golden Leech starts at 136, and level 2 is 136 x
        // 1.5 = 204.
        Assert.Equal(new BigNumber(49), FormulaCalculations.CalculatePowerUpUpgradeCost(GeneticSplit, 1));
        Assert.Equal(new BigNumber(136), FormulaCalculations.CalculatePowerUpUpgradeCost(GoldenLeech, 1));
        Assert.Equal(new BigNumber(204), FormulaCalculations.CalculatePowerUpUpgradeCost(GoldenLeech, 2));
        Assert.Equal(new BigNumber(5216), FormulaCalculations.CalculatePowerUpUpgradeCost(GoldenLeech, 10));
    }

    [Fact]
    public void GeneticSplitAddsItsStatsForItsDurationThenCoolsDown()
    {
        GameDriver.Start();
        Run("wait 2");
        PlayTo(31);
        UpgradeCrabs(1);
        ClickIn(Row(0), "upgradeButton");
        Assert.Equal(1, GeneticSplit.level);
        GlobalStatSystem stats = GlobalStatSystem.Instance;
        // A skill at level 0: its skill-bar button is locked and does nothing
        ClickSkill("GoldenLeech");
        Assert.False(GoldenLeech.IsActive);
        Assert.True(Driver.Find(SkillBar + "GoldenLeech/lockIcon").activeSelf);

        string damage = UIManager.Instance.crabDamageText.text;
        // Average crab damage before the skill, for comparison with its boosted value.
        double before = PlayerCreatureSystem.Instance.AverageDamage.ToDouble();
        ClickSkill("GeneticSplit");
        Assert.True(GeneticSplit.IsActive);
        // While the skill runs it adds one extra crab and +50% skill damage; together they raise
        // average damage by more than 40%.
        Assert.Equal(1, stats.ExtraPlayerCreature);
        Assert.Equal(50, stats.AllPlayerCreatureSkillDamageIncrease);
        Assert.True(PlayerCreatureSystem.Instance.AverageDamage.ToDouble() > before * 1.4d);
        Assert.Contains("crabDamageText: Crab damage: " + PlayerCreatureSystem.Instance.AverageDamage.ToGameDisplayString(), Screen());
        // The 30 s duration shows as 00:30.
        Assert.Contains(SkillBar + "GeneticSplit/timeText: 00:30", Screen());
        // After 31 s the stats are gone, the HUD damage text is back, and the cooldown shows in
        // minutes (09:xx).
        Run("wait 31");
        Assert.False(GeneticSplit.IsActive);
        Assert.Equal(0, stats.ExtraPlayerCreature);
        Assert.Equal(damage, UIManager.Instance.crabDamageText.text);
        Assert.Contains(SkillBar + "GeneticSplit/timeText: 09:", Screen());
        // A press during the cooldown does nothing.
        ClickSkill("GeneticSplit");
        Assert.False(GeneticSplit.IsActive);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void GoldenLeechPoolsGoldPerTapAndPaysItOutAtTheEnd()
    {
        GameDriver.Start();
        Run("wait 2");
        // One Golden Rays here, then two +10 crab upgrades, before Golden Leech is unlocked.
        PlayTo(31, 1);
        UpgradeCrabs(1, 2);
        ClickIn(Row(1), "upgradeButton");
        Assert.Equal(1, GoldenLeech.level);

        ClickSkill("GoldenLeech");
        Assert.True(GoldenLeech.goldCreature.gameObject.activeSelf);
        BigNumber perTap = GoldenLeech.GetCurrentGoldPerTap(State.Active);
        // Gold per tap is 5% of the current level monster's gold, compared to 3 decimals.
        Assert.Equal((PlayerSystem.Instance.GetCurrentLevelMonsterGold() * 0.05d).ToDouble(), perTap.ToDouble(), 3);
        Run("wait 4"); // the leech flies in and latches onto the monster
        Assert.NotNull(GoldenLeech.goldCreature.attachedTransform);
        Assert.Equal(MonsterSystem.Instance.ActiveMonster.animationController.centerVertexController, GoldenLeech.goldCreature.attachedTransform);
        BigNumber before = PlayerSystem.Instance.Gold.ToBigNumber();
        // Two taps 0.2 s apart both count; the third, right after the second, falls inside the tap
        // cooldown.
        Run("tap 1");
        Run("wait 0.2");
        Run("tap 1");
        Run("tap 1"); // within the tap cooldown: not counted
        Run("wait 20");
        // Gold is read again after 20 s, so the gain over the last 10 s, when the skill ends and
        // pays out, is only the pool of the two counted taps.
        before = PlayerSystem.Instance.Gold.ToBigNumber();
        Run("wait 10");
        Assert.False(GoldenLeech.IsActive);
        Assert.False(GoldenLeech.goldCreature.gameObject.activeSelf);
        Assert.Equal((perTap * 2d).ToDouble(), (PlayerSystem.Instance.Gold.ToBigNumber() - before).ToDouble(), 3);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TalentCardsOpenFromTheRowAndTheChosenTalentWorks()
    {
        GameDriver.Start();
        Run("wait 2");
        PlayTo(31, 1);
        UpgradeCrabs(1);
        GameObject row = Row(0);
        for (int i = 0; i < 10; i++)
        {
            ClickIn(row, "upgradeButton");
        }
        Assert.Equal(10, GeneticSplit.level);
        // At level 10 the row swaps its upgrade button for the talent button.
        Assert.True(row.transform.Find("talentButton").gameObject.activeSelf);
        Assert.False(row.transform.Find("upgradeButton").gameObject.activeSelf);

        ClickIn(row, "talentButton");
        string screen = Screen();
        Assert.Contains("PopUpManager/powerUpDetailsPopUp/nameText: Genetic Split", screen);
        for (int i = 0; i < 4; i++)
        {
            // The popup lists four talents.
            Assert.Contains("PopUpManager/powerUpDetailsPopUp/talentItems" + i + "/nameText: ", screen);
        }
        Assert.Equal(30f, GeneticSplit.CalculateActualDuration());
        // Choosing talent 1, Increased Duration, raises the duration from 30 to 45 s and brings
        // back the row's upgrade button.
        Assert.Equal("clicked PopUpManager/powerUpDetailsPopUp/talentItems1", Run("click PopUpManager/powerUpDetailsPopUp/talentItems1"));
        Assert.Equal(ExtraPlayerCreaturePowerUp.Talent.IncreasedDuration, ((ExtraPlayerCreaturePowerUp)GeneticSplit).selectedTalent);
        Assert.Equal(45f, GeneticSplit.CalculateActualDuration());
        Assert.True(row.transform.Find("upgradeButton").gameObject.activeSelf);
        Run("key Escape");

        // Level, talent and the running activation survive a restart
        ClickSkill("GeneticSplit");
        // The skill is running when the game quits. After the restart it is still active with its
        // extra crab, ends 45 s later, and its cooldown of more than 500 s also survives a second
        // restart.
        Run("wait 1");
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.Equal(10, GeneticSplit.level);
        Assert.Equal(ExtraPlayerCreaturePowerUp.Talent.IncreasedDuration, ((ExtraPlayerCreaturePowerUp)GeneticSplit).selectedTalent);
        Assert.True(GeneticSplit.IsActive);
        Assert.Equal(1, GlobalStatSystem.Instance.ExtraPlayerCreature);
        Run("wait 45");
        Assert.False(GeneticSplit.IsActive);
        Assert.True(GeneticSplit.CooldownRemaining > 500f);
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Assert.True(GeneticSplit.CooldownRemaining > 500f);
        Assert.Empty(Driver.Exceptions);
    }

    // Crab level 100 opens the prestige row
    internal static void PlayToPrestige()
    {
        GameDriver.Start();
        Run("wait 2");
        PlayTo(31, 6);
        // Up to ten +10 upgrades, stopping once crab level 100 is reached.
        for (int i = 0; i < 10 && PlayerCreatureSystem.Instance.GetCrabUpgradeLevel() < 100; i++)
        {
            UpgradeCrabs(1);
        }
        Run("click UIManager/uiMenuTabButtons1");
        // Buys the first queen and the first power-up level, so the prestige test can check that
        // both reset.
        Run("click UIManager/uiAutoCreatureList/scrollableArea/contentLayoutContainer/queen0/upgradeButton");
        ClickIn(Row(0), "upgradeButton");
    }

    [Fact]
    public void PrestigeRowOpensAtLevel100AndPrestigeStartsARunForRelics()
    {
        GameDriver.Start();
        Run("wait 2");
        Run("click UIManager/uiMenuTabButtons2");
        // Before crab level 100 the prestige button shows the unlock level and opens no popup.
        Assert.Contains("UIManager/uiPowerUpList/prestigeListItem/prestigeButton/buttonText1: Unlock at\nLv. 100", Screen());
        Run("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
        Assert.False(Driver.Find("PopUpManager/prestigePopUp").activeSelf);

        PlayToPrestige();
        Assert.True(PlayerCreatureSystem.Instance.GetCrabUpgradeLevel() >= 100);
        Assert.Equal(1, AutoCreatureSystem.Instance.CreatureSlots[0].Level);
        Assert.Equal(1, GeneticSplit.level);
        Run("click UIManager/uiMenuTabButtons2");
        Assert.Contains("UIManager/uiPowerUpList/prestigeListItem/prestigeButton/buttonText1: PRESTIGE", Screen());
        Run("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
        Assert.True(Driver.Find("PopUpManager/prestigePopUp").activeSelf);
        // The relics come from the stage reached, and the popup shows the same number.
        BigNumber relics = FormulaCalculations.CalculatePrestigeRelics(PlayerSystem.Instance.Progress);
        Assert.True(relics >= BigNumber.ONE);
        Assert.Contains("PopUpManager/prestigePopUp/relicsText: " + relics.ToGameDisplayString() + " relics", Screen());
        Run("click PopUpManager/prestigePopUp/yesButton");
        Run("wait 2");

        // Prestige grants those relics, resets gold, stage, crab level, the queen and the power-up
        // levels, and shows prestige rank 1.
        Assert.Equal(relics, PlayerSystem.Instance.Relics);
        Assert.Equal(BigNumber.ZERO, PlayerSystem.Instance.Gold.ToBigNumber());
        Assert.Equal(1, PlayerSystem.Instance.Progress);
        Assert.Equal(1, PlayerCreatureSystem.Instance.GetCrabUpgradeLevel());
        Assert.Equal(0, AutoCreatureSystem.Instance.CreatureSlots[0].Level);
        Assert.Equal(0, GeneticSplit.level);
        Assert.Contains("UIManager/prestigeText: Prestige rank 1", Screen());
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void PrestigeKeepsRelicsAndMutationsAndResetsTheRunsStats()
    {
        PlayToPrestige();
        // Starts Genetic Split before prestiging, so the test can check that prestige ends it and
        // removes its extra crab.
        ClickSkill("GeneticSplit");
        Run("click UIManager/uiMenuTabButtons2");
        Run("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
        Run("click PopUpManager/prestigePopUp/yesButton");
        Assert.Equal(0, GlobalStatSystem.Instance.ExtraPlayerCreature);
        Assert.False(GeneticSplit.IsActive);

        // The first relic buys a mutation; the next prestige keeps it, its stats and the relics left
        Run("click UIManager/buyArtifactButton");
        Run("wait 1");
        Artifact owned = ArtifactManager.Instance.Artifacts.Find(a => a.Level == 1);
        Assert.NotNull(owned);
        Stat[] stats = owned.GetStats(false);
        BigNumber relics = PlayerSystem.Instance.Relics;
        // A direct prestige from stage 1 adds CalculatePrestigeRelics(1) relics on top of those
        // left and keeps the mutation at level 1.
        GameManager.Instance.Prestige(true);
        Assert.Equal(1, owned.Level);
        Assert.Equal(relics + FormulaCalculations.CalculatePrestigeRelics(1), PlayerSystem.Instance.Relics);
        // The mutation's bonus stat is still in the global field after the reset.
        Assert.Equal(stats[1].amount, (int)typeof(GlobalStatSystem).GetField(stats[1].type.ToString()).GetValue(GlobalStatSystem.Instance));
        Assert.Equal(2, PlayerSystem.Instance.PrestigeCount);
        Assert.Empty(Driver.Exceptions);
    }
}
