/*
 * Tests the mutation tab, whose entries are Artifact objects bought with the relics a prestige
 * gives. It covers buying a new mutation at a growing cost, upgrading a row once or by a long
 * press, the details popup with its upgrade and its extraction paid in pearls (Gems), saving, and
 * the last mutation of the set. Most tests first play a run to prestige through the PowerUpTests
 * helpers. They then drive the tab by clicks and compare relics, pearls and stat fields with
 * FormulaCalculations and ArtifactManager. Rows share the template's name, so a row is found by
 * the artifact it shows and clicked through PowerUpTests.ClickIn.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class MutationTests
{
    static string Run(string command)
    {
        return Program.Execute(command);
    }

    // Relics as a player gets them: a run to crab level 100, a few more stages, then prestige
    static void PrestigeForRelics()
    {
        // PlayToPrestige starts the game itself and reaches crab level 100. The 1200 extra taps
        // raise the stage the relics are computed from, so the buy test gets at least the four
        // relics it asserts.
        PowerUpTests.PlayToPrestige();
        Run("tap 1200");
        Run("click UIManager/uiMenuTabButtons2");
        Run("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
        // Confirms the prestige popup; the wait lets the reset finish before the relics are read.
        Run("click PopUpManager/prestigePopUp/yesButton");
        Run("wait 2");
    }

    /// <summary>
    /// Path prefix of the mutation details popup and its children.
    /// </summary>
    const string Pop = "PopUpManager/artifactPopUp/";

    static string Screen()
    {
        return Run("screen");
    }

    // The rows all have the template's name: the row of the given mutation
    static GameObject RowOf(Artifact artifact)
    {
        // Opens the mutation tab first, then picks the row whose AssignedArtifact is this very
        // artifact.
        Run("click UIManager/uiMenuTabButtons3");
        return Object.FindObjectsOfType<ArtifactItem>().First(row => row.AssignedArtifact == artifact).gameObject;
    }

    static Artifact Owned(int index = 0)
    {
        // Returns the index-th owned mutation (level above 0) in the manager's list order; it
        // throws when fewer are owned.
        return ArtifactManager.Instance.Artifacts.Where(a => a.Level > 0).ElementAt(index);
    }

    [Fact]
    public void BuyButtonSpendsRelicsForARandomNewMutationUntilShort()
    {
        PrestigeForRelics();
        BigNumber relics = PlayerSystem.Instance.Relics;
        Assert.True(relics >= new BigNumber(4));
        Run("click UIManager/uiMenuTabButtons3");
        // Before any buy, the tab shows the first family damage line and a buy cost of 1.
        Assert.Contains("UIManager/uiArtifactList/artifactDamageListItem/artifactDamageText1: ", Screen());
        Assert.Contains("UIManager/buyArtifactButton/costIconText/textMesh: 1", Screen());
        Run("click UIManager/buyArtifactButton");
        // The new-mutation effect names the mutation just bought.
        Assert.Contains("UIManager/newArtifactEffect/artifactNameText: " + Owned().Name, Screen());
        Run("wait 3");
        Assert.Equal(1, ArtifactManager.Instance.ArtifactsCount);
        // The first buy costs one relic, and the button then shows 3, following the cost sequence
        // 1, 3, 7.
        Assert.Equal(relics - BigNumber.ONE, PlayerSystem.Instance.Relics);
        Assert.Contains("/nameText: " + Owned().Name, Screen());
        Assert.Contains("UIManager/buyArtifactButton/costIconText/textMesh: 3", Screen());
        // The family damage line of the tab follows the mutation's damage stat
        string damageLine = Driver.Screen().Single(l => l.StartsWith("UIManager/uiArtifactList/artifactDamageListItem/artifactDamageText" + (Owned().data.parentSetIndex + 1)));
        // The damage line is picked by the mutation's family, where parentSetIndex 0 is
        // artifactDamageText1. At level 1 it shows damagePerLevel.
        Assert.Contains("+" + Owned().data.damagePerLevel + "%", damageLine);

        Run("click UIManager/buyArtifactButton");
        Run("wait 3");
        Assert.Equal(2, ArtifactManager.Instance.ArtifactsCount);
        // Two buys give two different mutations.
        Assert.NotEqual(Owned(0), Owned(1));
        Assert.Contains("UIManager/buyArtifactButton/costIconText/textMesh: 7", Screen());
        // The disabled check runs only when fewer than 7 relics remain; a click then buys nothing.
        if (PlayerSystem.Instance.Relics < new BigNumber(7))
        {
            Assert.False(Driver.Find("UIManager/buyArtifactButton").GetComponent<BuyArtifactButton>().IsEnabled);
            Run("click UIManager/buyArtifactButton");
            Assert.Equal(2, ArtifactManager.Instance.ArtifactsCount);
        }
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void RowUpgradeSpendsItsCostAndRaisesTheStats()
    {
        PrestigeForRelics();
        Run("click UIManager/buyArtifactButton");
        Run("wait 3");
        Artifact artifact = Owned();
        GameObject row = RowOf(artifact);
        // Rows of mutations not owned hide their upgrade button.
        Assert.False(Object.FindObjectsOfType<ArtifactItem>().First(item => item.AssignedArtifact != artifact).upgradeButton.gameObject.activeInHierarchy);
        BigNumber relics = PlayerSystem.Instance.Relics;
        // This is the cost of going from level 1 to 2, from the mutation's cost factors, and the
        // row's button shows the same number.
        BigNumber cost = FormulaCalculations.CalculateUpgradeArtifactCost(1, artifact.CostFactorX, artifact.CostFactorY);
        Assert.Equal(cost.ToString(), row.transform.Find("enabledLayerLayout/upgradeButton/costIconText/textMesh").GetComponent<tk2dTextMesh>().text);
        PowerUpTests.ClickIn(row, "enabledLayerLayout/upgradeButton");
        Assert.Equal(2, artifact.Level);
        Assert.Equal(relics - cost, PlayerSystem.Instance.Relics);
        // GetStats index 1 is the bonus stat. At level 2 it is twice bonusPerLevel, and the
        // GlobalStatSystem field of the same name, read by reflection, holds it.
        Stat bonus = artifact.GetStats(false)[1];
        Assert.Equal(artifact.data.bonusPerLevel * 2, bonus.amount);
        Assert.Equal(bonus.amount, (int)typeof(GlobalStatSystem).GetField(bonus.type.ToString()).GetValue(GlobalStatSystem.Instance));

        // The row's first stat line shows damage at level 2: twice damagePerLevel.
        Assert.Contains("+" + artifact.data.damagePerLevel * 2 + "%", RowOf(artifact).transform.Find("statsTextList0").GetComponent<tk2dTextMesh>().text);

        // A long press offers the most levels the relics buy; that button spends their summed cost
        ArtifactItem item = row.GetComponent<ArtifactItem>();
        // Holding for 1 s is long enough to bring up the extra upgrade buttons.
        Run("hold " + PowerUpTests.PathIn(row, "enabledLayerLayout/upgradeButton") + " 1");
        int levels = item.extraUpgradeButtons[0].upgradeLevels;
        Assert.True(levels >= 2);
        Assert.Contains("+" + levels, item.extraUpgradeButtons[0].buttonText1.text);
        BigNumber sum = BigNumber.ZERO;
        // CalculateUpgradeArtifactCost(n) is the cost of going from level n to n+1, so the levels
        // bought from level 2 use n = 2 up to 1 + levels.
        for (int i = 0; i < levels; i++)
        {
            sum += FormulaCalculations.CalculateUpgradeArtifactCost(2 + i, artifact.CostFactorX, artifact.CostFactorY);
        }
        relics = PlayerSystem.Instance.Relics;
        PowerUpTests.ClickIn(row, "extraUpgradeButtonsContainer/extraUpgradeButtons0");
        Assert.Equal(2 + levels, artifact.Level);
        Assert.Equal(relics - sum, PlayerSystem.Instance.Relics);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void PopUpShowsTheMutationUpgradesAndExtractsForPearls()
    {
        PrestigeForRelics();
        Run("click UIManager/buyArtifactButton");
        Run("wait 3");
        Artifact artifact = Owned();
        // A click on the row's listItem opens the details popup.
        PowerUpTests.ClickIn(RowOf(artifact), "listItem");
        string screen = Screen();
        Assert.Contains(Pop + "artifactNameText: " + artifact.Name, screen);
        Assert.Contains(Pop + "descriptionText: " + artifact.Description, screen);
        // At level 1, extraction returns the one relic the buy cost.
        Assert.Contains(Pop + "relicsUsed/textMesh: Extracting returns 1 relics", screen);
        Assert.Contains("+" + artifact.data.damagePerLevel + "%", Driver.Find(Pop + "statsTextList0").GetComponent<tk2dTextMesh>().text);
        // The next-level line previews level 2: twice damagePerLevel.
        Assert.Contains("+" + artifact.data.damagePerLevel * 2 + "%", Driver.Find(Pop + "nextLevelStatsTextList0").GetComponent<tk2dTextMesh>().text);

        BigNumber relics = PlayerSystem.Instance.Relics;
        Run("click " + Pop + "upgradeButton");
        Assert.Equal(2, artifact.Level);
        // The upgrade from 1 to 2 costs 3 relics, so the refund rises to 1 + 3 = 4.
        Assert.Equal(relics - new BigNumber(3), PlayerSystem.Instance.Relics);
        Assert.Contains(Pop + "relicsUsed/textMesh: Extracting returns 4 relics", Screen());

        // Extract asks for a confirmation, spends the pearls shown and gives the relics back
        int pearls = PlayerSystem.Instance.Gems;
        int sellCost = FormulaCalculations.CalculateSellArtifactCost(1, 2);
        Assert.Contains(Pop + "sellButton/costIconText/textMesh: " + sellCost, Screen());
        relics = PlayerSystem.Instance.Relics;
        // The first click only asks for confirmation, so the level is unchanged.
        Run("click " + Pop + "sellButton");
        Assert.Equal(2, artifact.Level);
        // The second click confirms the extraction.
        Run("click " + Pop + "sellButton");
        // The buttons are off during the relic flight, then the popup closes
        Run("click " + Pop + "sellButton");
        Run("click " + Pop + "sellButton");
        Run("wait 3");
        Assert.DoesNotContain(Pop, Screen());
        Assert.Equal(0, artifact.Level);
        Assert.Equal(0, ArtifactManager.Instance.ArtifactsCount);
        // Pearls drop by the shown cost, the 4 relics spent come back, and the global bonus field
        // goes back to 0.
        Assert.Equal(pearls - sellCost, PlayerSystem.Instance.Gems);
        Assert.Equal(relics + new BigNumber(4), PlayerSystem.Instance.Relics);
        Stat bonus = artifact.GetStats(false)[1];
        Assert.Equal(0, (int)typeof(GlobalStatSystem).GetField(bonus.type.ToString()).GetValue(GlobalStatSystem.Instance));

        // Short of pearls (spent on Killer Crabs), Extract shows the not-enough-pearls popup and keeps the mutation
        Run("click UIManager/buyArtifactButton");
        Run("wait 3");
        artifact = Owned();
        Run("click UIManager/uiMenuTabButtons4");
        // Buys Killer Crabs (perk row 2) over and over until fewer than 50 pearls remain, waiting
        // after each buy before the next.
        while (PlayerSystem.Instance.Gems >= 50)
        {
            PowerUpTests.BuyPerk(2);
            Run("wait 11");
        }
        PowerUpTests.ClickIn(RowOf(artifact), "listItem");
        Run("click " + Pop + "sellButton");
        Run("click " + Pop + "sellButton");
        // The ask and confirm clicks bring up the not-enough popup instead of extracting, and the
        // mutation stays at level 1.
        Assert.True(Driver.Find("PopUpManager/notEnoughGemPopUp").activeSelf);
        Assert.Equal(1, artifact.Level);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void OwnedMutationsLevelsAndOrderSurviveARestart()
    {
        PrestigeForRelics();
        Run("click UIManager/buyArtifactButton");
        Run("click UIManager/buyArtifactButton");
        Run("wait 1");
        // Records the ids of the owned mutations in list order, compared after the restart
        // together with the manager's whole save string.
        int[] order = ArtifactManager.Instance.Artifacts.Where(a => a.Level > 0).Select(a => a.data.id).ToArray();
        string saved = ArtifactManager.Instance.GetSaveGameData();
        // Quit writes the save that Start with keepData reads back.
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.Equal(order, ArtifactManager.Instance.Artifacts.Where(a => a.Level > 0).Select(a => a.data.id).ToArray());
        Assert.Equal(saved, ArtifactManager.Instance.GetSaveGameData());
        // With two owned, the next buy still costs 7.
        Assert.Contains("UIManager/buyArtifactButton/costIconText/textMesh: 7", Screen());
    }

    [Fact]
    public void BuyCostGrowsUpgradeCostsSumAndExtractionRefundsTheRelicsSpent()
    {
        GameDriver.Start();
        // Buy costs by the number of mutations owned: 1, 3, 7, 13, 22.
        Assert.Equal(new[] { 1, 3, 7, 13, 22 }, Enumerable.Range(0, 5).Select(FormulaCalculations.CalculateBuyArtifactCost).ToArray());
        // Upgrade cost with factors 1 and 1.5: 3 from level 1 and 5 from level 2.
        Assert.Equal(new BigNumber(3), FormulaCalculations.CalculateUpgradeArtifactCost(1, 1f, 1.5f));
        Assert.Equal(new BigNumber(5), FormulaCalculations.CalculateUpgradeArtifactCost(2, 1f, 1.5f));
        Assert.Equal(new[] { 50, 61, 75 }, new[] { FormulaCalculations.CalculateSellArtifactCost(1, 0), FormulaCalculations.CalculateSellArtifactCost(2, 1), FormulaCalculations.CalculateSellArtifactCost(3, 5) });

        Artifact artifact = ArtifactManager.Instance.BuyArtifact(1);
        // Two levels for 8 relics take it to level 3. The 1 passed to BuyArtifact plus these 8
        // make the 9 that extraction returns.
        ArtifactManager.Instance.UpgradeArtifact(artifact, new BigNumber(8), 2);
        Assert.Equal(3, artifact.Level);
        Assert.Equal(new BigNumber(9), ArtifactManager.Instance.CalculateSellArtifactRelicRegained(artifact));
        Assert.Equal(new BigNumber(9), ArtifactManager.Instance.SellArtifact(artifact));
        // Selling again returns nothing, since the mutation is no longer owned.
        Assert.Equal(BigNumber.ZERO, ArtifactManager.Instance.SellArtifact(artifact));
        Assert.Equal(0, ArtifactManager.Instance.ArtifactsCount);
        // With nine owned the buy cost is 0, which the button shows as MAX.
        Assert.Equal(0, FormulaCalculations.CalculateBuyArtifactCost(9));
    }

    [Fact]
    public void LastMutationShowsTheSetBannerAndEndsTheBuyButton()
    {
        GameDriver.Start();
        // A prepared save: every mutation but Spiny Carapace owned, 300 relics
        List<int> ids = Enumerable.Range(1, 8).ToList();
        // The loaded manager save owns ids 1 to 8 at level 1 with one relic each. The player's own
        // save is round-tripped with only Relics changed to 300.
        ArtifactManager.Instance.LoadSaveGameData(0, JsonConvert.SerializeObject(new ArtifactManagerSaveData { OrderedId = ids, BuyCost = ids,
            Artifacts = ids.ToDictionary(id => id, id => new ArtifactSaveData { Lvl = 1, Relics = BigNumber.ONE }) }));
        PlayerSystemSaveData player = JsonConvert.DeserializeObject<PlayerSystemSaveData>(PlayerSystem.Instance.GetSaveGameData());
        player.Relics = new BigNumber(300);
        PlayerSystem.Instance.LoadSaveGameData(0, JsonConvert.SerializeObject(player));
        Run("click UIManager/uiMenuTabButtons3");
        Run("click UIManager/buyArtifactButton");
        Run("wait 1");
        // Buying the last mutation shows the set banner for a few seconds.
        Assert.Contains("ArtifactManager/artifactSetCompleteEffect/textMesh: Mutation set complete!", Screen());
        Run("wait 3");
        Assert.DoesNotContain("artifactSetCompleteEffect", Screen());
        Assert.Contains("UIManager/buyArtifactButton/zeroCostText: MAX", Screen());
        Run("click UIManager/buyArtifactButton");
        // The one buy spent 134 relics, and the click on MAX spends nothing more.
        Assert.Equal(new BigNumber(300 - 134), PlayerSystem.Instance.Relics);
        Assert.Empty(Driver.Exceptions);
    }
}
