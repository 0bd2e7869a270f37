/*
 * Drives the main screen through Program.Execute text commands (wait, tap, click by object path,
 * type, key) and reads it back through the "screen" command, whose output is lines of the form
 * "path: text", so assertions test substrings of it. Each test starts its own game through
 * StartGame or GameDriver, which clear earlier saved data unless keepData is set. The tests then
 * check HUD values, menu tabs, the order in which the back key closes layers, name entry, the
 * yes/no dialog, message pop-ups, the timed banner, buy button texts and the progress ruler. Most
 * end by asserting that Driver.Exceptions is empty.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainScreenTests
{
    /// <summary>
    /// Path prefixes of the welcome and prestige pop-ups, and the banner's full path, joined with
    /// child names in commands and expected lines.
    /// </summary>
    const string Welcome = "PopUpManager/welcomeMessagePopUp/";
    const string Dialog = "PopUpManager/prestigePopUp/";
    const string Banner = "UIManager/displayTextContainerWhenMenuClosed/displayTextContainer/DisplayText";

    /// <summary>
    /// The dump is a snapshot, so tests call this again after each command that changes the screen.
    /// </summary>
    static string Screen()
    {
        return Program.Execute("screen");
    }

    /// <summary>
    /// Gives a folder holding a named player unless keepData is set, then waits 2 s so the main
    /// screen is up before the first command.
    /// </summary>
    static void StartGame(bool keepData = false)
    {
        GameDriver.Start(keepData);
        Program.Execute("wait 2");
    }

    [Fact]
    public void HudShowsTheBalancesTheProgressAndTheDamage()
    {
        StartGame();
        // Twenty taps and 5 s of play earn gold, so the gold line below checks a non-zero amount.
        Program.Execute("tap 20");
        Program.Execute("wait 5");
        PlayerSystem player = PlayerSystem.Instance;
        Assert.True(player.DisplayedGold > BigNumber.ZERO);
        string screen = Screen();
        // Both sides end in a newline so the whole gold line must match; without it an expected
        // "1.5" would also match a shown "1.5K".
        Assert.Contains("UIManager/playerGoldText/textMesh: " + player.DisplayedGold.ToGameDisplayString() + "\n", screen + "\n");
        Assert.Contains("UIManager/playerRelicsText2/textMesh: " + player.Relics.ToGameDisplayString(), screen);
        Assert.Contains("UIManager/progressRuler/ProgressRulerText: " + player.Progress + " M", screen);
        Assert.Contains("UIManager/crabDamageText: Crab damage: " + PlayerCreatureSystem.Instance.AverageDamage.ToGameDisplayString(), screen);
        Assert.Contains("UIManager/queenDpsText: Queen DPS: 0", screen);

        // Pearls bought in the shop reach the HUD through OnDisplayedGemsUpdated
        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.gems1");
        Program.Execute("click UIManager/upgradeMenuButton");
        // Tab 4 is the shop; MarkPaid above makes the purchase succeed instead of raising the
        // error pop-up seen in MessagePopUpsShowTheirTitleMessageAndCode.
        Program.Execute("click UIManager/uiMenuTabButtons4");
        Program.Execute("click UIManager/uiShop/scrollableArea/contentLayoutContainer/pearlPackListItemTemplate0/buyWithRealMoneyButton");
        Program.Execute("wait 5");
        // The player starts with 0 gems, so 180 comes from this one purchase.
        Assert.Equal(180, player.Gems);
        Assert.Contains("UIManager/playerGemText2/textMesh: 180", Screen());

        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void UpgradeButtonOpensTheMenuOnItsLastTab()
    {
        StartGame();
        // One text per tab, in tab order, expected only while that tab is shown; index j pairs
        // with tabs[j], so the array needs as many entries as uiMenuTabButtons.
        string[] tabTexts =
        {
            "UIManager/uiPlayerCreatureList/creatureNameTexts0: Krill",
            "queen0/nameText: ",
            "listItemTemplate(Clone)/nameText: Genetic Split",
            "listItemTemplate(Clone)/disabledLayerLayout/nameTextDisabled: Gilded Shell",
            "perksListItemTemplate0/nameText: Golden Ray",
        };
        MenuTabButton[] tabs = UIManager.Instance.uiMenuTabButtons;
        // The menu starts closed, so even the first tab's text is absent.
        Assert.DoesNotContain(tabTexts[0], Screen());

        Program.Execute("click UIManager/upgradeMenuButton");
        Assert.True(UIManager.Instance.CheckIsMenuOpen());
        Assert.Contains(tabTexts[0], Screen());
        // For each clicked tab, only its text shows, and only it is disabled and undimmed; every
        // other tab stays enabled and dimmed.
        for (int i = 0; i < tabs.Length; i++)
        {
            Program.Execute("click UIManager/uiMenuTabButtons" + i);
            string screen = Screen();
            for (int j = 0; j < tabs.Length; j++)
            {
                Assert.Equal(i == j, screen.Contains(tabTexts[j]));
                Assert.Equal(i != j, tabs[j].IsEnabled);
                Assert.Equal(i != j, tabs[j].dimOverlay.activeSelf);
            }
        }

        // Closing with tab 1 chosen and reopening must show tab 1 again, not tab 0.
        Program.Execute("click UIManager/uiMenuTabButtons1");
        Program.Execute("click UIManager/upgradeMenuButton");
        Assert.False(UIManager.Instance.CheckIsMenuOpen());
        Assert.DoesNotContain(tabTexts[1], Screen());
        Program.Execute("click UIManager/upgradeMenuButton");
        Assert.Contains(tabTexts[1], Screen());
        Assert.False(tabs[1].IsEnabled);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void BackKeyClosesTheSkillTreeThenThePopUpThenTheMenuThenAsksToQuit()
    {
        StartGame();
        // The skill tree is the top layer, so the first Escape must close it alone.
        Program.Execute("click UIManager/skillTreeButton");
        Assert.Contains("SkillTreeManager/titleText: Skill Tree", Screen());
        Program.Execute("key Escape");
        Assert.False(SkillTreeManager.Instance.IsSkillTreeActive);
        Assert.DoesNotContain("SkillTreeManager/titleText", Screen());

        // With the settings pop-up over the open menu, Escape pops only the pop-up; the next
        // Escape closes the menu.
        Program.Execute("click UIManager/upgradeMenuButton");
        Program.Execute("click UIManager/settingsMenuButton");
        Assert.Same(PopUpManager.Instance.menuPopUp, PopUpManager.Instance.PeekStack());
        Program.Execute("key Escape");
        Assert.Equal(0, PopUpManager.Instance.StackCount);
        Assert.True(UIManager.Instance.CheckIsMenuOpen());
        Program.Execute("key Escape");
        Assert.False(UIManager.Instance.CheckIsMenuOpen());
        // No quit request yet: the quit prompt comes only once every layer is closed.
        Assert.False(Driver.QuitRequested);

        // The quit dialog's stand-in answers OK: the game saves and quits
        string save = Path.Combine(Application.persistentDataPath, "savegame.txt");
        // Deleting the save first means the file found afterwards was written by the quit path.
        File.Delete(save);
        Program.Execute("key Escape");
        Assert.True(Driver.QuitRequested);
        Assert.True(File.Exists(save));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void NameEntryShowsAtTheFirstStartAndTakesOnlyAGoodName()
    {
        // newPlayer leaves the folder empty, so the player has no name and the welcome pop-up
        // opens.
        GameDriver.Start(newPlayer: true);
        Program.Execute("wait 2");
        WelcomeMessagePopUp popUp = PopUpManager.Instance.welcomeMessagePopUp;
        // Close stays disabled while the name field is empty, and clicking it leaves the pop-up
        // open.
        Assert.False(popUp.closeButton.IsEnabled);
        Program.Execute("click " + Welcome + "closeButton");
        Assert.True(popUp.gameObject.activeSelf);

        Assert.Equal("typed into " + Welcome + "nameInputField", Program.Execute("type " + Welcome + "nameInputField Sh1t head"));
        Assert.True(popUp.closeButton.IsEnabled);
        Program.Execute("click " + Welcome + "closeButton");
        Assert.Contains(Welcome + "messageTextObj: That name is not allowed. Please choose another one.", Screen());
        // A rejected name is never stored; the name stays empty.
        Assert.Equal("", PlayerSystem.Instance.Name);

        // A type command with no text empties the field, which disables close again.
        Program.Execute("type " + Welcome + "nameInputField");
        Assert.False(popUp.closeButton.IsEnabled);
        // Despite the doubled space before it, the stored name has no leading space.
        Program.Execute("type " + Welcome + "nameInputField  Captain Pinch");
        Program.Execute("click " + Welcome + "closeButton");
        Program.Execute("wait 2");
        Assert.Equal("Captain Pinch", PlayerSystem.Instance.Name);
        string screen = Screen();
        Assert.Contains("UIManager/playerNameText: Captain Pinch", screen);
        Assert.DoesNotContain(Welcome, screen);
        Assert.Equal(0, PopUpManager.Instance.StackCount);
        // A restart that keeps data must show the saved name and open no welcome pop-up.
        Driver.Quit();
        StartGame(true);
        Assert.Contains("UIManager/playerNameText: Captain Pinch", Screen());
        Assert.Equal(0, PopUpManager.Instance.StackCount);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void YesNoDialogClosesOnNoCloseAndBackAndRunsYesOnce()
    {
        // The save holds a crab at level 100, which opens the prestige button used below.
        GameDriver.StartAtPrestige();
        Program.Execute("wait 2");
        Program.Execute("click UIManager/uiMenuTabButtons2");
        // The dialog is reopened before each of no, close and back, and each must dismiss it
        // without prestiging.
        foreach (string press in new[] { "click " + Dialog + "noButton", "click " + Dialog + "closeButton", "key Escape" })
        {
            Program.Execute("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
            Program.Execute(press);
            Assert.False(Driver.Find("PopUpManager/prestigePopUp").activeSelf);
        }
        Program.Execute("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
        // Yes is clicked twice but the count must be 1: the second click may not run prestige
        // again.
        Program.Execute("click " + Dialog + "yesButton");
        Program.Execute("click " + Dialog + "yesButton");
        Assert.Equal(1, PlayerSystem.Instance.PrestigeCount);
        Assert.Equal(0, PopUpManager.Instance.StackCount);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void MessagePopUpsShowTheirTitleMessageAndCode()
    {
        StartGame();
        // An unpaid purchase: the error-code message
        Program.Execute("click UIManager/upgradeMenuButton");
        Program.Execute("click UIManager/uiMenuTabButtons4");
        Program.Execute("click UIManager/uiShop/scrollableArea/contentLayoutContainer/pearlPackListItemTemplate0/buyWithRealMoneyButton");
        string screen = Screen();
        Assert.Contains("PopUpManager/errorCodePopUp/titleText: Oops!", screen);
        Assert.Contains("PopUpManager/errorCodePopUp/messageText: Something went wrong. Please try again later.", screen);
        // The code line shows the enum's numeric value, hence the cast to int.
        Assert.Contains("PopUpManager/errorCodePopUp/codeText: Error code: " + (int)IAPCode.PLUGIN_ERROR_MSG, screen);
        Program.Execute("click PopUpManager/errorCodePopUp/closeButton");
        // The upgrade button toggles the menu, so this closes it before the tournament step.
        Program.Execute("click UIManager/upgradeMenuButton");

        // The tournament without a connection: a general message
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.Execute("click UIManager/joinTournamentButton");
        screen = Screen();
        Assert.Contains("PopUpManager/tournamentInternetRequiredPopUp/titleText: No connection", screen);
        Assert.Contains("PopUpManager/tournamentInternetRequiredPopUp/messageText: The tournament needs an internet connection.", screen);
        // Escape closes this pop-up like the others.
        Program.Execute("key Escape");

        UIManager.Instance.DisplayAutoSizeMessagePopUp("Patch notes", "New crabs\nNew queens", "Got it");
        AutoSizeMessagePopUp autoSize = PopUpManager.Instance.autoSizeMessagePopUp;
        screen = Screen();
        Assert.Contains("PopUpManager/autoSizeMessagePopUp/titleText: Patch notes", screen);
        Assert.Contains("PopUpManager/autoSizeMessagePopUp/messageText: New crabs\nNew queens", screen);
        Assert.Contains("PopUpManager/autoSizeMessagePopUp/closeButtonText: Got it", screen);
        // The two-line height is the baseline; four lines must make the auto-size content taller.
        float twoLines = autoSize.contentLayout.GetBoundsHeight();
        Program.Execute("click PopUpManager/autoSizeMessagePopUp/closeButton");
        UIManager.Instance.DisplayAutoSizeMessagePopUp("Patch notes", "New crabs\nNew queens\nNew shop\nNew events");
        Assert.True(autoSize.contentLayout.GetBoundsHeight() > twoLines);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TimedBannerCountsDownAndGoesBackToItsPool()
    {
        StartGame();
        // The callback returns seconds left (end minus now), so 1 s in the timer reads 00:04 (5 −
        // 1 = 4).
        float end = Time.time + 5f;
        UIManager.Instance.ShowDisplayText("Double gold", default(tk2dSpriteData), () => end - Time.time);
        // Found once and kept, so later checks show whether the pool hands back this same object.
        GameObject banner = Driver.Find(Banner);
        Program.Execute("wait 1");
        string screen = Screen();
        Assert.Contains(Banner + "/mainTextMesh: Double gold", screen);
        Assert.Contains(Banner + "/timerTextMesh: 00:04", screen);

        // After 3 s it folds to the timer alone; a tap unfolds it
        Program.Execute("wait 2.5");
        Assert.DoesNotContain(Banner + "/mainTextMesh", Screen());
        Program.Execute("click " + Banner + "/button");
        Program.Execute("wait 1");
        Assert.Contains(Banner + "/mainTextMesh: Double gold", Screen());

        // At 6.5 s in total (1 + 2.5 + 1 + 2) the 5 s timer has run out, so the banner is inactive
        // and its text gone.
        Program.Execute("wait 2");
        Assert.False(banner.activeSelf);
        Assert.DoesNotContain("Double gold", Screen());

        // Without a timer it fades at once; the pool gives the same banner again
        UIManager.Instance.ShowDisplayText("Pearls found", default(tk2dSpriteData));
        Assert.True(banner.activeSelf);
        Assert.Contains(Banner + "/mainTextMesh: Pearls found", Screen());
        // 1.5 s is enough for a banner without a timer to fade out.
        Program.Execute("wait 1.5");
        Assert.False(banner.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void BuyButtonShowsTheCostOrTheZeroText()
    {
        StartGame();
        BuyButton button = UIManager.Instance.buyArtifactButton;
        // A cost of 1500 is shown shortened as 1.5K.
        button.UpdateCostText(new BigNumber(1500));
        Assert.Contains("UIManager/buyArtifactButton/costIconText/textMesh: 1.5K", Screen());

        button.UpdateZeroCostText("Free");
        // A zero cost hides the cost icon text and shows the zero text set just before.
        button.UpdateCostText(0);
        string screen = Screen();
        Assert.Contains("UIManager/buyArtifactButton/zeroCostText: Free", screen);
        Assert.DoesNotContain("UIManager/buyArtifactButton/costIconText", screen);

        // A string cost shows as given and hides the zero text again.
        button.UpdateCostText("Max");
        Assert.Contains("UIManager/buyArtifactButton/costIconText/textMesh: Max", Screen());
        Assert.False(button.zeroCostText.gameObject.activeSelf);
    }

    [Fact]
    public void RulerMarksEveryTenthMeterAndEveryFiftieth()
    {
        StartGame();
        // At meter 50 the ruler shows marks 46 to 50, five marks ending at the current meter.
        UIManager.Instance.UpdateProgress(50);
        AssertRuler(46, 50);
        UIManager.Instance.UpdateProgress(12);
        AssertRuler(8, 12);

        // After moving by 1 and waiting 1 s, the marks for meter 12 (8 to 12) must run 9 to 13.
        UIManager.Instance.MoveProgressRuler(1, 0.5f);
        Program.Execute("wait 1");
        AssertRuler(9, 13);
    }

    /// <summary>
    /// Checks that every text mark under the ruler is a meter within first..last with the right
    /// color, and that there is one mark per meter; for 46..50, 50 gets the boss color and 46 to 49
    /// the normal color.
    /// </summary>
    static void AssertRuler(int first, int last)
    {
        ProgressRuler ruler = UIManager.Instance.progressRuler;
        int count = 0;
        foreach (tk2dTextMesh mark in ruler.GetComponentsInChildren<tk2dTextMesh>())
        {
            // The meter is the number before the first space of the mark text.
            int meter = int.Parse(mark.text.Split(' ')[0]);
            Assert.InRange(meter, first, last);
            // Multiples of 50 are tested first because they are also multiples of 10.
            Color expected = meter % 50 == 0 ? ruler.bossColor : meter % 10 == 0 ? ruler.miniBossColor : ruler.normalColor;
            // Only red, green and blue are compared; alpha may differ.
            Assert.Equal(expected.r, mark.color.r);
            Assert.Equal(expected.g, mark.color.g);
            Assert.Equal(expected.b, mark.color.b);
            count++;
        }
        Assert.Equal(last - first + 1, count);
    }
}
