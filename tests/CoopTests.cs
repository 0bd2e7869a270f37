/*
 * Drives the game through text commands (click a path, wait seconds, tap, key, screen) to check
 * co-op reptile fights: the menu, the free entry and its eight-hour cooldown, helpers from Parse
 * rows, winning, failing and paying pearls, the ad fight, and progress kept over a restart. Every
 * test starts the game through GameDriver.Start. The screen command returns lines of the form
 * path: text, which the asserts search, and many tests end by checking that Driver caught no
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Parse;
using UnityEngine;
using Xunit;

public class CoopTests
{
    /// <summary>
    /// Path prefixes of the co-op menu and of the win and fail popups, as they appear in the screen
    /// text and in click commands.
    /// </summary>
    const string Main = "PopUpManager/coopMainPopUp/";
    const string Win = "CoopGameManager/battleWinPopUp/";
    const string Fail = "CoopGameManager/battleFailPopUp/";

    /// <summary>
    /// Runs one command line through Program.Execute; its returned text is what the screen
    /// assertions search.
    /// </summary>
    static string Run(string line)
    {
        return Program.Execute(line);
    }

    static CoopManager Coop
    {
        get { return CoopManager.Instance; }
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object counts as hidden when it or any of its parents is
    /// inactive.
    /// </summary>
    static bool Active(string path)
    {
        return Driver.Find(path).activeInHierarchy;
    }

    static void Start()
    {
        GameDriver.Start();
        Run("wait 2");
    }

    // The server data a test puts in: a player who fought before, who becomes a helper of the next fight
    // (or the player's own record, with the EXP that other players' thanks credited), with the crab data their game sent
    static void PutHelper(string name, int level, string user = null, long allyExp = 0, object helper = null)
    {
        ParseObject contribution = new ParseObject("CoopContribution");
        // Without a user id the row belongs to another player. Passing the player's own object id
        // makes it their own record, whose allyExp waits to be added, as the ad test's 12 EXP
        // shows.
        contribution["user"] = user ?? "other-" + name;
        contribution["allyExp"] = allyExp;
        contribution["playerName"] = name;
        contribution["playerLevel"] = (long)level;
        contribution["difficulty"] = 1L;
        contribution["contribution"] = 6L;
        contribution["thanks"] = 0L;
        contribution["time"] = DateTime.UtcNow.Ticks;
        // Null means no crab data, and the test comment below counts such a helper's hits as the
        // player's crabs.
        contribution["helper"] = helper;
        contribution.SaveAsync().Wait();
    }

    // A paid 180-pearl pack from the shop tab
    static void BuyPearls()
    {
        Run("click UIManager/uiMenuTabButtons4");
        // The product is marked paid before the buy button is pressed, so the purchase goes
        // through. The five seconds let it complete before the tab is clicked again.
        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.gems1");
        Run("click UIManager/uiShop/scrollableArea/contentLayoutContainer/pearlPackListItemTemplate0/buyWithRealMoneyButton");
        Run("wait 5");
        Run("click UIManager/uiMenuTabButtons4");
    }

    static void FightFree()
    {
        // Opens the co-op menu, takes the free entry and closes the start popup, which is what
        // starts the 30-second clock and the helpers' hits.
        Run("click UIManager/coopButton");
        Run("wait 1");
        Run("click " + Main + "fightButton");
        Run("wait 1");
        Run("click CoopGameManager/battleStartPopUp/triggerUiItem");
    }

    static void WinFight()
    {
        // In the fail test, 200 taps leave a 300 HP reptile at 100 HP, so 320 taps outlast it; the
        // eight seconds let the win popup come up.
        Run("tap 320");
        Run("wait 8");
    }

    static int ReptileHp()
    {
        // Pulls the number from a HUD line such as monsterHealthText: 282 HP. When that line is
        // missing the group is empty and int.Parse throws, which fails the test.
        return int.Parse(Regex.Match(Run("screen"), "monsterHealthText: (\\d+) HP").Groups[1].Value);
    }

    [Fact]
    public void CoopButtonShowsDifficultiesFreeEntryAndReptiles()
    {
        Start();
        Run("click UIManager/coopButton");
        Run("wait 1");
        string screen = Run("screen");
        Assert.Contains(Main + "coopLevelSelector0/levelText: Lv. 1", screen);
        Assert.Contains(Main + "coopLevelSelector1/levelText: Lv. 2", screen);
        Assert.Contains(Main + "specialReptileDescription: Defeat 5 more reptiles to face the special reptile", screen);
        // The first difficulty unlocks (its animation), the others stay locked
        Assert.False(Active(Main + "coopLevelSelector0/lockedObject"));
        Assert.True(Active(Main + "coopLevelSelector1/lockedObject"));
        Assert.True(Active(Main + "coopLevelSelector2/lockedObject"));
        Assert.True(Active(Main + "cooldownReadyPanel"));
        Assert.False(Active(Main + "cooldownNotReadyPanel"));
        Assert.False(Active(Main + "doubleExpIconObject"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void FreeFightEntersCoopModeWithTheHelpersAndTakesTheFreeEntry()
    {
        Start();
        // Crab data nested the way the server holds it: Damage is a big number given by its
        // significand, 5.
        Dictionary<string, object> damage = new Dictionary<string, object> { { "Damage", new Dictionary<string, object> { { "Significand", 5 } } } };
        PutHelper("Pinchy", 7, helper: new Dictionary<string, object> { { "creatureSlotData", damage } });
        PutHelper("Shelly", 3);
        Run("click UIManager/coopButton");
        Run("wait 1");
        Run("click " + Main + "fightButton");
        Run("wait 1");

        Assert.True(CoopGameManager.Instance.IsInCoopMode);
        Assert.False(Coop.IsFreeEntryAvailable);
        Assert.Contains("Coop:Start:Free", GameAnalyticsSDK.GameAnalytics.RecordedEvents);
        // The cooldown starts at eight hours (28800 s); the ten-second window allows for the game
        // time since the entry was taken.
        Assert.InRange(Coop.TimeUntilNextFreeEntry, 8 * 3600 - 10, 8 * 3600);
        Assert.Equal(new[] { "Shelly", "Pinchy" }, Coop.CoopHelpersList.Select(h => h.PlayerName));
        string screen = Run("screen");
        Assert.Contains("CoopGameManager/battleStartPopUp/helperNameText0: Shelly", screen);
        Assert.Contains("CoopGameManager/battleStartPopUp/helperNameText1: Pinchy", screen);
        Assert.DoesNotContain(Main, screen);
        // The clock and the helpers' hits wait for the start popup to close
        Assert.Contains("CoopGameManager/timeText: 00:30", screen);
        Assert.Contains("UIManager/monsterHealthText: 300 HP", screen);
        Run("click CoopGameManager/battleStartPopUp/triggerUiItem");
        Run("wait 1");
        screen = Run("screen");
        Assert.Contains("CoopGameManager/timeText: 00:29", screen);
        Assert.DoesNotContain("UIManager/monsterHealthText: 300 HP", screen);

        // No taps: Pinchy's crab hits as its own (5), Shelly's without one as the player's crabs (1), 3 times a second
        int hp = ReptileHp();
        Run("wait 1");
        // Per second 3 × (5 + 1) = 18 damage; the range 17 to 19 allows one hit more or less to
        // land inside the second.
        Assert.InRange(hp - ReptileHp(), 17, 19);

        // The entry was saved with the fight
        Driver.Quit();
        // keepData restarts over the saved data, so the spent entry has to come back from the
        // save.
        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.False(Coop.IsFreeEntryAvailable);
        // Eight hours counted down on the co-op button, 08:00 or 07:59 depending on where the
        // second falls.
        Assert.Matches("UIManager/coopButton/timeText: (07:59|08:00)", Run("screen"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void WinningAddsExpAndContributionThenDoneLeavesCoopMode()
    {
        Start();
        PutHelper("Pinchy", 7);
        FightFree();
        WinFight();

        string screen = Run("screen");
        // ^C with eight hex digits is a tk2d colour code, so each reward figure sits between two
        // codes in the text.
        Assert.Contains(Win + "playerExpRewardText: ^C73FF59FF+30^CFFFFFFFF EXP", screen);
        Assert.Contains(Win + "playerContributionRewardText: ^C73FF59FF+6^CFFFFFFFF EXP to your helpers", screen);
        // Level 1 needs 100 EXP (ExpToNextLevel), and the win gave 30 of them.
        Assert.Contains(Win + "playerExpText: 30/100", screen);
        Assert.Contains(Win + "coopHelperListTransform/listItemPrefab(Clone)/nameText: Pinchy", screen);
        Assert.Equal(30, Coop.CurrentLevelExp);
        Assert.Equal(0, Coop.PooledExp);
        Assert.Equal(1, Coop.NormalReptileKillCount);
        // The contribution reached the server, and the helper was thanked
        Assert.Equal(2, ParseObject.GetQuery("CoopContribution").FindAsync().Result.Count());
        ParseObject pinchy = ParseObject.GetQuery("CoopContribution").WhereEqualTo("playerName", "Pinchy").FirstOrDefaultAsync().Result;
        // The thanks add 1 to Pinchy's thanks, and the win's 6 helper EXP go to its allyExp.
        Assert.Equal(1L, pinchy.Get<long>("thanks"));
        Assert.Equal(6L, pinchy.Get<long>("allyExp"));

        Run("click " + Win + "doneButton");
        Run("wait 1");
        Assert.False(CoopGameManager.Instance.IsInCoopMode);
        screen = Run("screen");
        Assert.DoesNotContain(Win, screen);
        Assert.DoesNotContain("CoopGameManager/timeText", screen);
        Assert.False(MonsterSystem.Instance.IsMonsterPaused);

        // A won difficulty unlocks the next one; the reptile count shows
        Run("click UIManager/coopButton");
        Run("wait 1");
        Assert.False(Active(Main + "coopLevelSelector1/lockedObject"));
        Assert.True(Active(Main + "coopLevelSelector2/lockedObject"));
        screen = Run("screen");
        // The win's reptile kill takes the count left before the special reptile from 5 to 4.
        Assert.Contains(Main + "specialReptileDescription: Defeat 4 more reptiles to face the special reptile", screen);
        Assert.True(Active(Main + "cooldownNotReadyPanel"));
        // The free entry is spent, so the menu shows the eight-hour cooldown instead of the ready
        // panel.
        Assert.Matches(Main + "cooldownTimeText: (07:59|08:00)", screen);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void WatchAdOnTheWinPopupStartsAnAdFight()
    {
        Start();
        PutHelper("", 1, ParseUser.CurrentUser.ObjectId, 12);
        FightFree();
        WinFight();
        // 30 from the win plus the 12 waiting = 42.
        Assert.Equal(42, Coop.CurrentLevelExp);
        Run("click " + Win + "watchAdButton");
        Run("wait 1");

        Assert.True(CoopGameManager.Instance.IsAdFight);
        Assert.True(CoopGameManager.Instance.IsInCoopMode);
        Assert.DoesNotContain(Win, Run("screen"));
        Run("click CoopGameManager/battleStartPopUp/triggerUiItem");
        WinFight();
        // The waiting EXP was added once
        Assert.Equal(72, Coop.CurrentLevelExp);
        // No second ad after an ad fight
        Assert.False(MonoSingleton<CoopGameManager>.Instance.battleWinPopUp.watchAdButton.IsEnabled);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void FailingOffersARevivalForPearlsAndCancelLeaves()
    {
        // A save whose player holds two burrower crabs, so the end of the test can check that
        // launching one during the fight used none.
        GameDriver.Start(savedGame: Newtonsoft.Json.JsonConvert.SerializeObject(new { Data = new { Player = "{\"Name\":\"Tester\",\"BurrowCrabCount\":2}" } }));
        Run("wait 2");
        BuyPearls();
        Assert.Equal(180, (int)PlayerSystem.Instance.Gems);
        FightFree();
        // The taps hit the reptile, whose health the HUD shows; no crab (nor burrower crab) runs at the stage monster
        Run("tap 200");
        Run("click UIManager/launchBurrowCrabButton");
        Assert.Contains("UIManager/monsterHealthText: 100 HP", Run("screen"));
        // 31 seconds outlast the 30-second clock, so the fail popup shows a revival for 100
        // pearls.
        Run("wait 31");
        Assert.Contains(Fail + "reviveButton/costIconText/textMesh: 100", Run("screen"));

        Run("click " + Fail + "reviveButton");
        // reviveButton only asks; the pearls go on confirm: 180 − 100 = 80.
        Assert.Equal(180, (int)PlayerSystem.Instance.Gems);
        Run("click " + Fail + "confirmButton");
        Run("wait 1");
        Assert.Equal(80, (int)PlayerSystem.Instance.Gems);
        string screen = Run("screen");
        Assert.DoesNotContain(Fail, screen);
        Assert.Contains("CoopGameManager/timeText: 00:29", screen);

        // Out of time again, short of pearls: the not-enough-pearls popup; Cancel leaves
        Run("wait 31");
        Run("click " + Fail + "reviveButton");
        Run("click " + Fail + "confirmButton");
        // 80 pearls are short of 100, so the revival is refused and nothing is taken.
        Assert.Contains("PopUpManager/notEnoughGemPopUp/", Run("screen"));
        Assert.Equal(80, (int)PlayerSystem.Instance.Gems);
        Run("key Escape");
        Run("click " + Fail + "cancelButton");
        Run("wait 5");
        Assert.False(CoopGameManager.Instance.IsInCoopMode);
        // Back on the stage: progress 1, gold 0, the stage monster at 10 HP and still two burrower
        // crabs, as the taps and the launch went only to the reptile.
        Assert.Equal(1, PlayerSystem.Instance.Progress);
        screen = Run("screen");
        Assert.Contains("UIManager/playerGoldText/textMesh: 0", screen);
        Assert.Contains("UIManager/monsterHealthText: 10 HP", screen);
        Assert.Contains("UIManager/launchBurrowCrabButton/countText: x2", screen);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void FightNowCostsAHundredPearlsInTwoSteps()
    {
        Start();
        BuyPearls();
        FightFree();
        // The free fight runs out and is cancelled, so the free entry is spent and the menu offers
        // only fight now.
        Run("wait 31");
        Run("click " + Fail + "cancelButton");
        Run("wait 1");

        Run("click UIManager/coopButton");
        Run("wait 1");
        Run("click " + Main + "fightNowButton");
        Assert.False(CoopGameManager.Instance.IsInCoopMode);
        // fightNowButton only asks; the 100 pearls go on confirm: 180 − 100 = 80.
        Assert.Equal(180, (int)PlayerSystem.Instance.Gems);
        Run("click " + Main + "confirmFightNowButton");
        Run("wait 1");
        Assert.True(CoopGameManager.Instance.IsInCoopMode);
        Assert.Equal(80, (int)PlayerSystem.Instance.Gems);

        Run("click CoopGameManager/battleStartPopUp/triggerUiItem");
        Run("wait 31");
        Run("click " + Fail + "cancelButton");
        Run("click UIManager/coopButton");
        Run("wait 1");
        Run("click " + Main + "fightNowButton");
        Run("click " + Main + "confirmFightNowButton");
        Assert.Contains("PopUpManager/notEnoughGemPopUp/", Run("screen"));
        Assert.False(CoopGameManager.Instance.IsInCoopMode);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void FightWithoutServerTimeAsksForInternet()
    {
        GameDriver.Start();
        // Set before the first two seconds pass, so the game has no server time when fight is
        // pressed; it asks for internet and keeps the entry.
        Application.internetReachability = NetworkReachability.NotReachable;
        Run("wait 2");
        Run("click UIManager/coopButton");
        Run("wait 1");
        Run("click " + Main + "fightButton");
        Assert.Contains("An internet connection is required", Run("screen"));
        Assert.False(CoopGameManager.Instance.IsInCoopMode);
        Assert.True(Coop.IsFreeEntryAvailable);
    }

    [Fact]
    public void CoopProgressSurvivesARestart()
    {
        Start();
        FightFree();
        WinFight();
        Run("click " + Win + "doneButton");
        int exp = Coop.CurrentLevelExp;
        float untilFree = Coop.TimeUntilNextFreeEntry;
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.Equal(exp, Coop.CurrentLevelExp);
        Assert.Equal(1, Coop.PlayerLevel);
        Assert.Equal(0, Coop.ChestCount);
        Assert.Equal(1, Coop.NormalReptileKillCount);
        // The cooldown ran on across the restart: it can only have dropped, by ten seconds at
        // most.
        Assert.InRange(Coop.TimeUntilNextFreeEntry, untilFree - 10, untilFree);
        Assert.False(CoopGameManager.Instance.IsInCoopMode);
    }

    [Fact]
    public void ExpLevelsUpByAGrowingAmount()
    {
        Start();
        Assert.Equal(100, Coop.ExpToNextLevel);
        // AddExp returns the levels gained: 99 gives none, and one more reaches 100 and level 2.
        Assert.Equal(0, Coop.AddExp(99));
        Assert.Equal(1, Coop.AddExp(1));
        Assert.Equal(2, Coop.PlayerLevel);
        Assert.Equal(150, Coop.ExpToNextLevel);
        // 150 for level 3, 200 for level 4, 50 left over
        Assert.Equal(2, Coop.AddExp(400));
        Assert.Equal(4, Coop.PlayerLevel);
        Assert.Equal(50, Coop.CurrentLevelExp);
    }

    [Fact]
    public void FreeEntryIsTakenOnceThenCoolsDownEightHours()
    {
        Start();
        Assert.True(Coop.IsFreeEntryAvailable);
        Assert.Equal(0f, Coop.TimeUntilNextFreeEntry);
        // GiveFreeEntry tells whether it took the entry; while the cooldown runs, it gives false.
        Assert.True(Coop.GiveFreeEntry());
        Assert.False(Coop.GiveFreeEntry());
        Assert.False(Coop.IsFreeEntryAvailable);
        Assert.InRange(Coop.TimeUntilNextFreeEntry, 8 * 3600 - 5, 8 * 3600);
    }
}
