/*
 * Tests the game's timed features: the butterfly event and its fragment mission, the ad butterfly,
 * the daily dungeon, and the monthly Ancient Scarab board with its King Mount. Each test starts
 * the game through GameDriver and drives it with Program.Execute commands (click, wait, tap, key,
 * screen). It then checks both component state and the text dump that "screen" returns. Saved
 * state is put in through the mission save at startup, or by passing serialized save data to a
 * manager's LoadSaveGameData. Persistence is checked with Driver.Quit followed by
 * GameDriver.Start(keepData: true), and most tests finish by asserting that Driver.Exceptions is
 * empty.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class EventTests
{
    /// <summary>
    /// The dump pairs each object path with its text, as in
    /// "UIManager/butterflyEventButton/alertText: 2", so assertions match whole "path: text" pieces
    /// with Contains.
    /// </summary>
    static string Screen()
    {
        return Program.Execute("screen");
    }

    // The server's event data puts the butterfly event around today
    static void RunButterflyEventNow()
    {
        // The dates are set on the object the manager returns and nothing is restarted, so callers
        // wait afterwards before checking whether the game reacted.
        EventData butterfly = EventsManager.Instance.GetEventByEventCode("CNY2019_BFLY");
        // Start is inclusive and end exclusive (see EventDatesDecideWhichEventsRun), so a window
        // from one day back to one day ahead makes the event active now, whatever dates were
        // loaded.
        butterfly.startDate = DateTime.UtcNow.AddDays(-1);
        butterfly.endDate = DateTime.UtcNow.AddDays(1);
    }

    // What a saved game holds for the handler
    static void Load(ISaveGameDataHandler handler, object saveData)
    {
        // The save object goes through JSON, the same form a saved game hands the handler, and is
        // applied to the running manager; callers wait or restart before checking the effect.
        handler.LoadSaveGameData(0, JsonConvert.SerializeObject(saveData));
    }

    static string MonthlyEventId()
    {
        // Monthly save data stamped with this id counts as the current month's;
        // TheKingMountAwakensFromTheBoardAndIsOwnedAfterARestart shows data with another id is not
        // carried over.
        return EventsManager.Instance.GetEventByEventCode("MONTHLY").GetEventId(TimeManager.Instance.ServerUtcTime);
    }

    static void WaitForButterfly()
    {
        // Polls once a second for at most 95 seconds; on timeout it returns quietly, so the
        // caller's next find or click is what fails.
        for (int i = 0; i < 95 && Driver.Find("FairyManager/Fairy") == null; i++)
        {
            Program.Execute("wait 1");
        }
    }

    /// <summary>
    /// Path prefix of the butterfly upgrade panel inside the milestone event popup.
    /// </summary>
    const string Panel = "PopUpManager/milestoneEventPopUp/butterflyPanel/";

    [Fact]
    public void TheButterflyEventButtonOpensTheEventAndPearlsLevelTheEventButterfly()
    {
        // Two steps of the event mission reached (30 fragments), none claimed
        GameDriver.StartWithMissions(JsonConvert.SerializeObject(new MissionManagerSaveData { FairyEvent = new MissionSaveData { Progress = 30, Completed = 2 } }));
        UIManager ui = UIManager.Instance;
        // The event's dates do not cover today yet, so the side button starts disabled.
        Assert.False(ui.butterflyEventButton.IsEnabled);
        RunButterflyEventNow();
        Program.Execute("wait 2");
        Assert.True(ui.butterflyEventButton.IsEnabled);
        // The alert counts the completed but unclaimed steps, 2 here.
        Assert.Contains("UIManager/butterflyEventButton/alertText: 2", Screen());
        Program.Execute("click UIManager/butterflyEventButton");
        // The popup is expected on top of the popup stack, not merely active.
        Assert.Same(PopUpManager.Instance.milestoneEventPopUp, PopUpManager.Instance.PeekStack());
        string screen = Screen();
        Assert.Contains("milestoneEventPopUp/fragmentsText: 30 / 60", screen);
        Assert.Contains("milestoneEventPopUp/claimText: Claim", screen);
        // Each step is claimed once, for a gem
        Program.Execute("click PopUpManager/milestoneEventPopUp/claimButton");
        Program.Execute("click PopUpManager/milestoneEventPopUp/claimButton");
        // Two claims give two crystals; they do not add pearls, which is why Gems reads 0 further
        // down.
        Assert.Equal(2, CrystalManager.Instance.TotalCrystalCount);
        Assert.False(ui.butterflyEventButton.alertIcon.gameObject.activeSelf);
        // A third claim finds the button disabled, and the driver answers "item not enabled"
        // instead of clicking.
        Assert.StartsWith("item not enabled", Program.Execute("click PopUpManager/milestoneEventPopUp/claimButton"));
        // These checks read the dump taken before the claims: event butterfly level 1 and an
        // upgrade price of 50 pearls.
        Assert.Contains(Panel + "descIconText/textMesh: x1", screen);
        Assert.Contains(Panel + "yesButton/pearlText/textMesh: 50", screen);

        Program.Execute("click " + Panel + "yesButton");
        Program.Execute("click " + Panel + "confirmButton");
        // Confirming with no pearls opens the not-enough-gem popup, and the level stays at 1.
        Assert.Same(PopUpManager.Instance.notEnoughGemPopUp, PopUpManager.Instance.PeekStack());
        Assert.Equal(1, FairyManager.Instance.EventFairyLevel);
        // Two Escape presses back out of the popups opened above, so the shop can be reached.
        Program.Execute("key Escape");
        Program.Execute("key Escape");
        Assert.Equal(0, PlayerSystem.Instance.Gems);

        // Makes billing answer paid for this product, so the purchase below adds its pearls.
        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.gems1");
        Program.Execute("click UIManager/upgradeMenuButton");
        Program.Execute("click UIManager/uiMenuTabButtons4");
        Program.Execute("click UIManager/uiShop/scrollableArea/contentLayoutContainer/pearlPackListItemTemplate0/buyWithRealMoneyButton");
        Program.Execute("wait 3");
        // The first pearl pack brings the balance from 0 to 180.
        Assert.Equal(180, (int)PlayerSystem.Instance.Gems);

        Program.Execute("click UIManager/butterflyEventButton");
        Program.Execute("click " + Panel + "yesButton");
        Program.Execute("click " + Panel + "confirmButton");
        Program.Execute("wait 1");
        // The upgrade costs 50: 180 - 50 = 130 pearls, and the level goes from 1 to 2.
        Assert.Equal(130, (int)PlayerSystem.Instance.Gems);
        Assert.Equal(2, FairyManager.Instance.EventFairyLevel);
        screen = Screen();
        Assert.Contains(Panel + "descIconText/textMesh: x2", screen);
        // The next upgrade's price and multiplier follow the new level: x2 and 100 pearls.
        Assert.Contains(Panel + "yesButton/pearlText/textMesh: 100", screen);
        Assert.Contains(Panel + "currentPearlIconText/textMesh: 130", screen);
        Assert.Empty(Driver.Exceptions);
        Driver.Quit();

        // An event to come, at the start: the button opens its notice
        Driver.Reset();
        new GameObject("GameManager", typeof(GameManager));
        EventData butterfly = EventsManager.Instance.GetEventByEventCode("CNY2019_BFLY");
        butterfly.startDate = DateTime.UtcNow.AddDays(1);
        Program.Execute("wait 2");
        // This start does not carry over the mission progress used above, so nothing is left to
        // claim.
        Assert.Equal(0, MissionManager.Instance.FairyEventMission.RewardsLeftCount);
        Program.Execute("click UIManager/butterflyEventButton");
        // The notice shows the start date as day, full month name and year.
        Assert.Contains("PopUpManager/eventNoticePopUp/messageText: Starts on " + butterfly.startDate.ToString("d MMMM yyyy"), Screen());
    }

    [Fact]
    public void TheFirstEventMissionKeepsItsUnclaimedStepsThenEndlessStepsComeEvery50Fragments()
    {
        // 150 fragments with three steps unclaimed; 50 more counted meanwhile in the endless mission
        GameDriver.StartWithMissions(JsonConvert.SerializeObject(new MissionManagerSaveData {
            FairyEvent = new MissionSaveData { Progress = 150, Completed = 5, ClaimedRewards = new System.Collections.Generic.List<int> { 0, 1 } },
            FairyEvent2 = new MissionSaveData { Progress = 50 } }));
        RunButterflyEventNow();
        Program.Execute("wait 2");
        Program.Execute("click UIManager/butterflyEventButton");
        // The first mission's goal is reached, so progress shows as full.
        Assert.Contains("milestoneEventPopUp/fragmentsText: 150 / 150", Screen());
        Assert.Contains("UIManager/butterflyEventButton/alertText: 3", Screen());
        for (int i = 0; i < 3; i++)
        {
            Program.Execute("click PopUpManager/milestoneEventPopUp/claimButton");
        }
        Assert.Equal(3, CrystalManager.Instance.TotalCrystalCount);
        // Once the first mission's steps are claimed, the counter switches to the endless mission:
        // its 50 fragments against the next target.
        Assert.Contains("milestoneEventPopUp/fragmentsText: 50 / 100", Screen());
        Program.Execute("click PopUpManager/milestoneEventPopUp/claimButton");
        // The endless mission's 50 fragments make one step, claimable once: 3 + 1 = 4 crystals.
        Assert.Equal(4, CrystalManager.Instance.TotalCrystalCount);
        Assert.StartsWith("item not enabled", Program.Execute("click PopUpManager/milestoneEventPopUp/claimButton"));
    }

    [Fact]
    public void AButterflyOffersItsBonusForAVideoAndCollectPaysOnce()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        WaitForButterfly();
        // Gold and pearls are recorded first, since the bonus may pay either one.
        BigNumber gold = PlayerSystem.Instance.Gold.ToBigNumber();
        int gems = PlayerSystem.Instance.Gems;
        Program.Execute("click FairyManager/Fairy");
        string screen = Screen();
        Assert.Contains("PopUpManager/fairyAdPopUp/titleText: Butterfly!", screen);
        Assert.Contains("PopUpManager/fairyAdPopUp/descriptionText: Watch a video to get", screen);

        Program.Execute("click PopUpManager/fairyAdPopUp/yesButton");
        FairyAdPopUp popUp = PopUpManager.Instance.fairyAdPopUp;
        // After the video the yes button hides, and the watch-ad mission counts one.
        Assert.False(popUp.yesButton.gameObject.activeSelf);
        Assert.Equal(1, MissionManager.Instance.WatchAdMission.CurrentProgress);

        Program.Execute("click PopUpManager/fairyAdPopUp/collectRewardButton");
        Assert.False(popUp.gameObject.activeSelf);
        // Either balance may rise, depending on which bonus was offered.
        Assert.True(PlayerSystem.Instance.Gold.ToBigNumber() > gold || PlayerSystem.Instance.Gems > gems);
        // A gold bonus's coins reach the HUD's gold
        Program.Execute("wait 2");
        // After the coin animation the HUD's shown gold has caught up with the real balance.
        Assert.Equal(PlayerSystem.Instance.Gold.ToBigNumber(), PlayerSystem.Instance.DisplayedGold);
        Assert.Equal(1, MissionManager.Instance.goldenRayIdolQuest.SubMissions[2].CurrentProgress);
        // Paying once hides the collect button, so a second click is refused as "object not
        // active".
        Assert.Equal("object not active: PopUpManager/fairyAdPopUp/collectRewardButton", Program.Execute("click PopUpManager/fairyAdPopUp/collectRewardButton"));
        Assert.Empty(Driver.Exceptions);
    }

    static DailyDungeonSideButton DungeonButton()
    {
        // The cast reaches the dungeon-specific parts of the side button (incomplete, glow,
        // completed objects).
        return (DailyDungeonSideButton)UIManager.Instance.dailyDungeonButton;
    }

    /// <summary>
    /// Checks the button's three display parts at once; the tests below use it for available (true,
    /// true, false), available in power saving (true, false, false) and done (false, false, true).
    /// </summary>
    static void AssertDungeonButton(bool incomplete, bool glow, bool completed)
    {
        DailyDungeonSideButton button = DungeonButton();
        Assert.Equal(incomplete, button.incompleteObject.activeSelf);
        Assert.Equal(glow, button.availableEffectObject.activeSelf);
        Assert.Equal(completed, button.completedObject.activeSelf);
    }

    [Fact]
    public void TheDailyDungeonFightKeepsTheBossHpWhenLeftAndPaysItsRewardWhenTheBossDies()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // Yesterday's beaten boss left its reward uncollected: today's adds to it
        Load(DailyDungeonManager.Instance, new DailyDungeonSaveData { Migrate = true, BossHp = BigNumber.ZERO, LastFight = DateTime.UtcNow.AddDays(-1), Days = 1,
            Uncollected = new DailyDungeonManager.Reward { Amount = 1000 } });
        AssertDungeonButton(true, true, false);
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/powerSavingUI/button");
        Program.Execute("wait 1");
        // Power saving turns off the glow, while the button still shows today's boss as not
        // beaten.
        AssertDungeonButton(true, false, false);
        Program.Execute("key Escape");
        Program.Execute("click UIManager/dailyDungeonButton");
        Assert.Contains("PopUpManager/dailyDungeonPopUp/bossText: Today's boss: 200 HP", Screen());
        Program.Execute("click PopUpManager/dailyDungeonPopUp/fightButton");
        Program.Execute("wait 2");
        Assert.Equal(Monster.Type.DailyBoss, MonsterSystem.Instance.ActiveMonster.type);
        // While the dungeon fight runs, its side button is disabled.
        Assert.False(UIManager.Instance.dailyDungeonButton.IsEnabled);
        Program.Execute("tap 50");
        Program.Execute("wait 1");
        BigNumber hp = MonsterSystem.Instance.ActiveMonster.CurrentHealth;
        // Taps lower the boss below its 200 HP; this value is kept to compare after leaving.
        Assert.True(hp < new BigNumber(200));

        // Leave: back to the stage; the boss comes back with the HP it had
        Program.Execute("click UIManager/leaveDungeonButton");
        Program.Execute("wait 2");
        Assert.Equal(GameManager.GameMode.Normal, GameManager.Instance.CurrentGameMode);
        Assert.Equal(Monster.Type.Normal, MonsterSystem.Instance.ActiveMonster.type);
        Program.Execute("click UIManager/dailyDungeonButton");
        Program.Execute("click PopUpManager/dailyDungeonPopUp/fightButton");
        Program.Execute("wait 2");
        // Coming back restores the HP the boss had when left, not a full 200.
        Assert.Equal(hp, MonsterSystem.Instance.ActiveMonster.CurrentHealth);

        GameManager.Instance.Prestige(false); // a prestige without reset leaves the fight on
        // More taps kill the boss, and the reward popup opens.
        Program.Execute("tap 300");
        Assert.Contains("PopUpManager/dailyDungeonRewardPopUp/rewardText: Dungeon cleared! 60 gold", Screen());
        BigNumber gold = PlayerSystem.Instance.Gold.ToBigNumber();
        Program.Execute("click PopUpManager/dailyDungeonRewardPopUp/collectButton");
        Program.Execute("wait 2");
        // Displayed gold is compared after the wait so the coin animation has finished.
        Assert.Equal(gold + new BigNumber(60), PlayerSystem.Instance.DisplayedGold);
        AssertDungeonButton(false, false, true);
        Program.Execute("click UIManager/dailyDungeonButton");
        Assert.Contains("daysText: Days beaten: 2", Screen());
        // Once the boss is beaten, the fight button is hidden for the rest of the day.
        Assert.False(PopUpManager.Instance.dailyDungeonPopUp.fightButton.gameObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheDungeonButtonIsCompletedOnceTodaysBossIsBeatenAndNotAvailableWithoutServerTime()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // A saved game where today's boss was beaten; yesterday's doesn't count
        DailyDungeonSaveData beaten = new DailyDungeonSaveData { Migrate = true, BossHp = BigNumber.ZERO, LastFight = DateTime.UtcNow };
        Load(DailyDungeonManager.Instance, beaten);
        Program.Execute("wait 1");
        Assert.False(DungeonButton().incompleteObject.activeSelf);
        Assert.True(DungeonButton().completedObject.activeSelf);
        // The same save, but dated yesterday, counts as a new day, so the button is available
        // again.
        beaten.LastFight = DateTime.UtcNow.AddDays(-1);
        Load(DailyDungeonManager.Instance, beaten);
        Program.Execute("wait 1");
        AssertDungeonButton(true, true, false);
        Driver.Quit();

        // Offline at the start: no server time, so neither available nor completed
        Driver.Reset();
        // No network is set before the GameManager exists, so server time never syncs.
        Application.internetReachability = NetworkReachability.NotReachable;
        new GameObject("GameManager", typeof(GameManager));
        Program.Execute("wait 2");
        Assert.False(TimeManager.Instance.IsServerTimeSync);
        // Without server time the day can't be judged, so the button shows neither the glow nor
        // completed.
        AssertDungeonButton(true, false, false);
        // Nor does the monthly event run: its Ancient Scarab button is hidden
        Assert.False(UIManager.Instance.ancientScarabButton.gameObject.activeSelf);
    }

    [Fact]
    public void TheAncientScarabShowsTheMonthlyEventPointsAndBannerAndOpensTheBoard()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        AncientScarabButton scarab = UIManager.Instance.ancientScarabButton;
        // The first two days of each month run the preparing phase (MONTHLY_GENE in
        // EventDatesDecideWhichEventsRun); the rest of the month shows the awaken UI.
        bool isGene = DateTime.UtcNow.Day <= 2;
        Assert.Equal(isGene, scarab.prepareUI.activeSelf);
        Assert.Equal(!isGene, scarab.awakenUI.activeSelf);
        Assert.Contains("UIManager/ancientScarabButton/alertText: 0", Screen());
        Assert.False(scarab.alertIcon.gameObject.activeSelf);
        Assert.False(scarab.awakenMsgContainer.activeSelf);

        // With 2 skill points (and no King Mount) the banner says it can be awakened; the button hides it and opens the board
        RestartWithMonthlyData(new MonthlySkillManagerSaveData { Points = 2 });
        scarab = UIManager.Instance.ancientScarabButton;
        Assert.Contains("UIManager/ancientScarabButton/alertText: 2", Screen());
        Assert.True(scarab.alertIcon.gameObject.activeSelf);
        Assert.Contains("UIManager/ancientScarabButton/awakenMsgContainer/awakenText: The King Mount can be awakened!", Screen());
        Program.Execute("click UIManager/ancientScarabButton");
        Program.Execute("wait 1");
        // Opening the board hides the banner.
        Assert.False(scarab.awakenMsgContainer.activeSelf);
        Assert.Same(PopUpManager.Instance.ancientScarabPopUp, PopUpManager.Instance.PeekStack());
        Assert.Empty(Driver.Exceptions);
    }

    const string Board = "PopUpManager/ancientScarabPopUp/";

    // A restart from a saved game of this month; seed 1 puts +150% creature damage, +25% gold, +50% creature damage first
    static void RestartWithMonthlyData(MonthlySkillManagerSaveData monthly, KingMountManagerSaveData kingMount = null)
    {
        // The game must be running first: the event id comes from server time, and the managers
        // must exist to load the saves.
        GameDriver.Start();
        Program.Execute("wait 2");
        monthly.EventId = MonthlyEventId();
        monthly.Seed = 1;
        Load(MonthlySkillManager.Instance, monthly);
        // A null King Mount save is replaced by an empty one, so no King Mount is owned.
        Load(KingMountManager.Instance, kingMount ?? new KingMountManagerSaveData());
        // Quitting and restarting with kept data makes the loaded values go through a normal
        // startup.
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
    }

    static string ClickAndRead(string path)
    {
        // The dump is taken right after the click, before any wait.
        Program.Execute("click " + path);
        return Screen();
    }

    [Fact]
    public void TheBoardActivatesSkillsWithPointsAndTheyLastARestart()
    {
        RestartWithMonthlyData(new MonthlySkillManagerSaveData { Points = 3 });
        // Crab damage before any rune is active, to compare after the restart.
        Assert.Contains("UIManager/crabDamageText: Crab damage: 1", Screen());
        Assert.Equal(0, GlobalStatSystem.Instance.MonthlySkillGoldDroppedIncrease);
        Program.Execute("click UIManager/ancientScarabButton");
        // Each activation spends one point and turns on the next rune in order.
        Program.Execute("click " + Board + "activateButton");
        Program.Execute("click " + Board + "activateButton");
        Assert.Contains(Board + "runeTooltips/miniPopup/popupDesc: Not active yet", ClickAndRead(Board + "runeButtons2"));
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Program.Execute("click UIManager/ancientScarabButton");
        string screen = ClickAndRead(Board + "runeButtons1");
        // Two of the three points were spent, and both the points and the active runes survived
        // the restart.
        Assert.Contains(Board + "pointsText: Skill points: 1", screen);
        Assert.Contains(Board + "runeTooltips/miniPopup/popupTitle: +25% Monthly skill gold dropped", screen);
        Assert.Contains(Board + "runeTooltips/miniPopup/popupDesc: Active", screen);
        Assert.Contains("UIManager/crabDamageText: Crab damage: 3", screen);
        // The runes' stats and the Memory skill's at its level (2): +150% and +20% damage, +25% and +10% gold
        Assert.Equal(170, GlobalStatSystem.Instance.AllCreatureMonthlySkillDamageIncrease);
        Assert.Equal(35, GlobalStatSystem.Instance.MonthlySkillGoldDroppedIncrease);

        // The Memory skill's tooltip: its stats at its level (the skills activated) and its trigger factors
        screen = ClickAndRead(Board + "memoryButton");
        Assert.Contains(Board + "memoryPopup/factor2/amountText: x1", screen);
        Assert.Contains(Board + "memoryPopup/attributeList0/title: All creature monthly skill damage ^CFFD659FF+10%^CFFFFFFFF", screen);
        Assert.Contains(Board + "memoryPopup/attributeList1/number: ^CFFFFFFFF+10%^CFFFFFFFF Monthly skill gold dropped", screen);
        // The Memory skill lists two stats here, so the third attribute row stays hidden.
        Assert.False(PopUpManager.Instance.ancientScarabPopUp.memoryPopup.attributeList[2].gameObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void WithoutPointsActivateIsRefusedAndACompletedLineGlowsAndItsChestGivesPearls()
    {
        RestartWithMonthlyData(new MonthlySkillManagerSaveData { Points = 3 });
        AncientScarabPopUp board = PopUpManager.Instance.ancientScarabPopUp;
        Program.Execute("click UIManager/ancientScarabButton");
        // Three points pay for three activations; the fourth click has no point to spend.
        for (int i = 0; i < 4; i++)
        {
            Program.Execute("click " + Board + "activateButton");
        }
        string screen = ClickAndRead(Board + "runeButtons3");
        Assert.Contains(Board + "pointsText: Skill points: 0", screen);
        // The fourth rune stayed off after the refused activation.
        Assert.Contains(Board + "runeTooltips/miniPopup/popupDesc: Not active yet", screen);
        // The first three activations fill the first row, so its first rune reports a complete
        // line.
        Assert.Contains(Board + "runeTooltips/miniPopup/popupDesc: Active, its line complete", ClickAndRead(Board + "runeButtons0"));
        // The first row is complete, the first column isn't
        Assert.True(board.lineCompleteEffect.gameObject.activeSelf);
        Assert.True(board.lineGlowEffects[0].gameObject.activeSelf);
        Assert.False(board.lineGlowEffects[1].gameObject.activeSelf);
        Program.Execute("wait 2.1");
        // The line-complete effect shows for a little over two seconds, then turns itself off.
        Assert.False(board.lineCompleteEffect.gameObject.activeSelf);

        // The chest's particles fly, then its reward shows until a touch
        Program.Execute("click " + Board + "chestButton");
        Program.Execute("wait 3");
        Assert.Contains(Board + "chestRewardEffect/multiplyNo: x50", Screen());
        // While the chest reward is shown, the back button is off, so only a touch on the overlay
        // closes it.
        Assert.False(UIManager.Instance.IsBackButtonEnabled);
        Program.Execute("click " + Board + "chestRewardEffect/overlay");
        Program.Execute("wait 0.5");
        // The touch pays the chest's 50 pearls, and the chest button hides.
        Assert.Contains("UIManager/playerGemText2/textMesh: 50", Screen());
        Assert.False(board.chestRewardEffect.gameObject.activeSelf);
        Assert.False(board.chestButton.gameObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheKingMountAwakensFromTheBoardAndIsOwnedAfterARestart()
    {
        // Last month's King Mount is gone: with a skill activated this month's can be awakened
        RestartWithMonthlyData(new MonthlySkillManagerSaveData { Activated = 1 }, new KingMountManagerSaveData { EventId = "MONTHLY_200001", KingMount = true });
        Assert.True(UIManager.Instance.ancientScarabButton.awakenMsgContainer.activeSelf);
        Program.Execute("click UIManager/ancientScarabButton");
        Assert.Contains(Board + "kingMountText: The King Mount is awake", ClickAndRead(Board + "kingMountButton"));
        // Awakening turns on the King Mount creature stat at once, and it is still on after the
        // restart.
        Assert.Equal(1, GlobalStatSystem.Instance.KingMountCreature);
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Assert.True(KingMountManager.Instance.HasKingMount);
        Assert.Equal(1, GlobalStatSystem.Instance.KingMountCreature);
        // Once the King Mount is owned, the awaken banner stays hidden.
        Assert.False(UIManager.Instance.ancientScarabButton.awakenMsgContainer.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void EventDatesDecideWhichEventsRun()
    {
        EventData butterfly = new EventData { eventCode = "CNY2019_BFLY", startDate = new DateTime(2019, 2, 1), endDate = new DateTime(2019, 2, 20) };
        // One minute before the start day the event is inactive; it is active from the start
        // itself.
        Assert.False(butterfly.IsActive(new DateTime(2019, 1, 31, 23, 59, 0)));
        Assert.True(butterfly.IsActive(new DateTime(2019, 2, 1)));
        // The end date itself is already outside the window.
        Assert.False(butterfly.IsActive(new DateTime(2019, 2, 20)));

        // Monthly events use days of the month instead of fixed dates; the two windows here meet
        // without overlapping.
        EventData gene = new EventData { eventCode = "MONTHLY_GENE", monthlyStartDay = 1, monthlyEndDay = 2 };
        EventData monthly = new EventData { eventCode = "MONTHLY", monthlyStartDay = 3, monthlyEndDay = 31 };
        Assert.True(gene.IsActive(new DateTime(2026, 12, 2)));
        Assert.False(monthly.IsActive(new DateTime(2026, 12, 2)));
        Assert.True(monthly.IsActive(new DateTime(2026, 12, 3)));
        // The id joins the event code, the year and a two-digit month.
        Assert.Equal("MONTHLY_202701", monthly.GetEventId(new DateTime(2027, 1, 3)));
    }

    [Fact]
    public void EventProgressButterflyDatesDungeonAndMonthlyDataSurviveARestart()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        RunButterflyEventNow();
        WaitForButterfly();
        // While the butterfly event runs, the butterfly that appears is the event one.
        Assert.True(Driver.Find("FairyManager/Fairy").GetComponent<Fairy>().isEventFairy);
        Program.Execute("click FairyManager/Fairy");
        // Tapping the event butterfly counts one fragment for the event mission.
        Assert.Equal(1, MissionManager.Instance.FairyEventMission.CurrentProgress);
        // Raises the event butterfly from level 1 to 2, which is checked after the restart.
        FairyManager.Instance.UpgradeEventFairyLevel(1);
        string eventId = MonthlyEventId();
        Load(MonthlySkillManager.Instance, new MonthlySkillManagerSaveData { EventId = eventId, Points = 3, Memory = new[] { 2, 4 } });
        Load(DailyDungeonManager.Instance, new DailyDungeonSaveData { Migrate = true, BossHp = BigNumber.ZERO, LastFight = DateTime.UtcNow });
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Assert.Equal(1, MissionManager.Instance.FairyEventMission.CurrentProgress);
        // The saved event-butterfly record is stamped with today's date.
        Assert.Equal(DateTime.UtcNow.Date, JsonConvert.DeserializeObject<FairyManagerSaveData>(FairyManager.Instance.GetSaveGameData()).EventFairy.Date);
        Assert.Equal(2, FairyManager.Instance.EventFairyLevel);
        Assert.Equal(3, MonthlySkillManager.Instance.SkillPoints);
        // The Memory trigger counts come back exactly as loaded, in order.
        Assert.Equal(new[] { 2, 4 }, MonthlySkillManager.Instance.MemoryTriggersCount);
        Assert.True(DailyDungeonManager.Instance.IsBossDefeated);
        Assert.True(DungeonButton().completedObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }
}
