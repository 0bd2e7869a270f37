/*
 * Checks the crystal sets, the idol quests with their sub-missions, the achievements and badges
 * pop-ups, and the saving of these across a restart, driving the game through the same text
 * commands as the creature tests. Screen returns the "path: text" dump used by most asserts.
 * Reward hands a reward to the reward manager directly rather than through a UI flow.
 * CatchButterflyAndWatchTheVideo waits for the butterfly, then steps through its pop-up, counting
 * as both a caught butterfly and a watched video.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrystalMissionTests
{
    static string Screen()
    {
        return Program.Execute("screen");
    }

    static void Reward(RewardItemData.RewardType type, int amount)
    {
        // Goes straight to RewardManager, so the reward takes the same path as one from gameplay,
        // including alerts and new-crystal flags.
        RewardManager.Instance.GiveReward(new RewardItemData { type = type, amount = amount });
    }

    [Fact]
    public void AGainedCrystalLightsTheMenuAlertShowsInThePopUpAndRaisesTheDamage()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        GameObject menuAlert = Driver.Find("PopUpManager/menuPopUp/crystalButtonAlertIcon");
        GameObject hudAlert = Driver.Find("UIManager/settingsButtonAlertIcon");
        // Both alert icons start off in a new game, and the crab damage starts at 1.
        Assert.False(menuAlert.activeSelf);
        Assert.False(hudAlert.activeSelf);
        Assert.Contains("UIManager/crabDamageText: Crab damage: 1", Screen());

        Reward(RewardItemData.RewardType.AmethystCrystalSet, 1);
        Program.Execute("wait 1");
        // One amethyst set counts as 3 crystals in the total.
        Assert.Equal(3, CrystalManager.Instance.TotalCrystalCount);
        Assert.True(menuAlert.activeSelf);
        Assert.True(hudAlert.activeSelf);
        // One set gives the amethyst multiplier of 2 and a 30% bonus; the pop-up below shows the
        // next set would make it x4.
        Assert.Equal(2, GlobalStatSystem.Instance.AllKrillCrystalSetDamageMultiplierIncrease);
        Assert.Equal(30, GlobalStatSystem.Instance.AllKrillCrystalBonusDamageIncrease);

        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/crystalsButton");
        string screen = Screen();
        Assert.Contains("PopUpManager/crystalsPopUp/set1Items0/amountText: 1", screen);
        Assert.Contains("PopUpManager/crystalsPopUp/set2Items0/amountText: 0", screen);
        Assert.Contains("Krill^CFFFFFFFF sets: ^C73FF59FF1", screen);
        Assert.Contains("Krill^CFFFFFFFF damage +^C73FF59FF30%", screen);
        Assert.Contains("PopUpManager/crystalsPopUp/set1SetEffectText: Set damage x^CFF9933FF2^CFFFFFFFF (next set: x^CFF9933FF4", screen);
        Assert.Contains("PopUpManager/crystalsPopUp/fullSetProgressText: Full sets: ^C73FF59FF0", screen);
        CrystalsPopUp popUp = PopUpManager.Instance.crystalsPopUp;
        Assert.True(popUp.set1Items[0].iconToggleSprite.IsEnabled);
        Assert.False(popUp.set2Items[0].iconToggleSprite.IsEnabled);
        // The new crystal is lit and marked with its own alert inside the pop-up.
        Assert.True(popUp.set1Items[0].alertIcon.gameObject.activeSelf);

        // Closing the pop-up after viewing clears both alerts and the new flag on every amethyst
        // crystal.
        Program.Execute("key Escape");
        Assert.False(popUp.gameObject.activeSelf);
        Assert.False(menuAlert.activeSelf);
        Assert.False(hudAlert.activeSelf);
        Assert.DoesNotContain(CrystalManager.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Amethyst), c => c.isNewCrystal);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void SetMultipliersGrowWithCompleteSetsAndReachTheCrabDamage()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        CrystalManager crystals = CrystalManager.Instance;
        // Two garnet sets double their multiplier to 4 and their bonus to 60 (2 x 30). With at
        // least one set of each of the three kinds given here there is one full set, which adds
        // the x3 full-set multiplier.
        Reward(RewardItemData.RewardType.GarnetCrystalSet, 2);
        Reward(RewardItemData.RewardType.AmethystCrystalSet, 1);
        Reward(RewardItemData.RewardType.EmeraldCrystalSet, 1);
        Program.Execute("wait 1");
        Assert.Contains("UIManager/crabDamageText: Crab damage: 8", Screen());
        Assert.Equal(2, crystals.GetCrystalSetCount(CrystalManager.CrystalType.Garnet));
        Assert.Equal(4, crystals.GetCrystalSetDamageMultiplier(CrystalManager.CrystalType.Garnet));
        Assert.Equal(1, crystals.GetCrystalFullSetCount());
        Assert.Equal(3, crystals.GetCrystalFullSetDamageMultiplier());
        Assert.Equal(60, crystals.GetCrystalBonusDamageStatAmount(CrystalManager.CrystalType.Garnet));
        Assert.Equal(3, GlobalStatSystem.Instance.AllCreatureCrystalFullSetDamageMultiplierIncrease);
    }

    // A butterfly flies by every 60 s; catching it and watching the video (ad stand-in: watched) gives its bonus
    static void CatchButterflyAndWatchTheVideo()
    {
        // Polls in 1 s steps for up to 61 s, enough for one 60 s fly-by; if the butterfly never
        // comes, the click's reply below differs and the assert fails.
        for (int i = 0; i < 61 && Driver.Find("FairyManager/Fairy") == null; i++)
        {
            Program.Execute("wait 1");
        }
        Assert.Equal("clicked FairyManager/Fairy", Program.Execute("click FairyManager/Fairy"));
        Program.Execute("click PopUpManager/fairyAdPopUp/yesButton");
        Program.Execute("click PopUpManager/fairyAdPopUp/collectRewardButton");
    }

    [Fact]
    public void TheHudIdolTurnsFullAfterFiveSubMissionsAndItsScreenClaimsTheIdolForTheNext()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        IdolQuestSpriteButton idol = (IdolQuestSpriteButton)UIManager.Instance.idolQuestButton;
        IdolQuest quest = MissionManager.Instance.goldenRayIdolQuest;
        Assert.Equal(IdolQuestManager.IdolQuests.GoldenRayIdol, IdolQuestManager.Instance.CurrentIdolQuest);
        Assert.Equal("IdolQuest_SpriteCollection", idol.buttonSprite.Collection.spriteCollectionName);
        Assert.Equal(0, idol.buttonSprite.spriteId);
        Assert.False(idol.glowObject.activeSelf);

        Program.Execute("tap 100");
        // 100 taps complete the first sub-mission; one completion plays the single glow but leaves
        // the icon empty.
        Assert.Equal(1, quest.SubMissionCompletionCount);
        Assert.True(idol.oneGlowParticleSystem.isPlaying);
        Assert.Equal(0, idol.buttonSprite.spriteId);

        // The screen's rows: the taps at their targets, the butterflies and the video to do; the claim is refused
        Program.Execute("tap 500");
        Program.Execute("click UIManager/idolQuestButton");
        string rows = "PopUpManager/idolQuestPopUp/subMissionItems";
        string screen = Screen();
        // The tap row reads 300 / 300 after 600 taps, so the shown progress stops at its target.
        Assert.Contains(rows + "1/progressText: 300 / 300", screen);
        Assert.Contains(rows + "2/titleLocalizedText: Catch 2 butterflies", screen);
        Assert.Contains(rows + "2/progressText: 0 / 2", screen);
        // An upper bound: a refused claim must not add gold on the scale of 400 monster kills, so
        // the balance stays below it.
        BigNumber gold = PlayerSystem.Instance.Gold + PlayerSystem.Instance.GetCurrentLevelMonsterGold() * 400;
        Program.Execute("click PopUpManager/idolQuestPopUp/claimButton");
        Assert.True(PlayerSystem.Instance.Gold < gold);
        Assert.Equal(IdolQuestManager.IdolQuests.GoldenRayIdol, IdolQuestManager.Instance.CurrentIdolQuest);
        Program.Execute("key Escape");

        CatchButterflyAndWatchTheVideo();
        // After the first butterfly and video, four of the five sub-missions are done and the glow
        // is still off.
        Assert.Equal(4, quest.SubMissionCompletionCount);
        Assert.False(idol.glowObject.activeSelf);
        CatchButterflyAndWatchTheVideo();
        Assert.Equal(5, quest.SubMissionCompletionCount);
        Assert.Equal(1, idol.buttonSprite.spriteId);
        Assert.True(idol.glowObject.activeSelf);

        // The claim gives the golden ray's gold its row shows, and the next idol at once: its rows from zero, an empty icon and a punch
        Program.Execute("click UIManager/idolQuestButton");
        gold = PlayerSystem.Instance.Gold.ToBigNumber();
        // The reward row's text is cut from the screen dump, so the gold check below holds for
        // whatever amount the row shows.
        string shown = System.Text.RegularExpressions.Regex.Match(Screen(), rows + "4/rewardText: (.*)").Groups[1].Value;
        Program.Execute("click PopUpManager/idolQuestPopUp/claimButton");
        Assert.Equal(shown, (PlayerSystem.Instance.Gold.ToBigNumber() - gold).ToString());
        // The next idol's rows are shown at once, starting from zero.
        Assert.Contains(rows + "5/progressText: 0 / 1000", Screen());
        Assert.Equal(IdolQuestManager.IdolQuests.BurrowerCrabIdol, IdolQuestManager.Instance.CurrentIdolQuest);
        Assert.Equal(2, idol.buttonSprite.spriteId);
        Assert.False(idol.glowObject.activeSelf);
        Program.Execute("wait 2");
        // The 2 s wait lets the icon's punch run; a scale above 1 is that punch.
        Assert.True(idol.buttonSprite.transform.localScale.x > 1f);
        // By now the displayed gold has caught up with the balance, so the HUD shows the claimed
        // reward.
        Assert.Equal(PlayerSystem.Instance.Gold.ToBigNumber(), PlayerSystem.Instance.DisplayedGold);

        // On a restart the button starts on the saved quest: the new one, empty
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        idol = (IdolQuestSpriteButton)UIManager.Instance.idolQuestButton;
        // The saved quest is the new idol, and the button loads on its empty icon without the
        // glow.
        Assert.Equal(IdolQuestManager.IdolQuests.BurrowerCrabIdol, IdolQuestManager.Instance.CurrentIdolQuest);
        Assert.Equal(2, idol.buttonSprite.spriteId);
        Assert.False(idol.glowObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheLastIdolsClaimHidesTheHudIdolForGood()
    {
        // Starts with every idol before the last one done, so its claim finishes the chain.
        GameDriver.StartWithIdolsDone(IdolQuestManager.IdolQuests.MiniCrabIdol);
        Program.Execute("click UIManager/idolQuestButton");
        Program.Execute("click PopUpManager/idolQuestPopUp/claimButton");
        // The claim unlocks a skin on the special crab; its id is only compared as text.
        Assert.Contains("CNY2019", SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab).UnlockedSkins);
        Assert.False(PopUpManager.Instance.idolQuestPopUp.gameObject.activeSelf);
        Assert.False(UIManager.Instance.idolQuestButton.IsEnabled);
        // Its skin started the crab's 72 h offer: after a restart the offer's button shows the time left; its buy stays unpaid
        Driver.Quit();
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Assert.False(UIManager.Instance.idolQuestButton.IsEnabled);
        Program.Execute("click UIManager/evmevanCrabOfferButton");
        // Either value is accepted, since a second may tick between the restart and the screen
        // read.
        Assert.Matches("PopUpManager/evmevanCrabOfferPopUp/timeText: (72:00|71:59)", Screen());
        Program.Execute("click PopUpManager/evmevanCrabOfferPopUp/buyButton");
        // Pressing buy here leaves the crab locked.
        Assert.True(SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab).IsLocked);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheAchievementsPopUpShowsProgressPearlsAndAsksToSignIn()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        CatchButterflyAndWatchTheVideo();
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/achievementsButton");
        string screen = Screen();
        // Skill points are zero in a new game, so the first achievement reads 0 / 10, while the
        // one video from the butterfly shows in the video achievement as 1 / 5.
        Assert.Contains("PopUpManager/achievementsPopUp/achievementList/titleTexts0: Collect 10 skill points", screen);
        Assert.Contains("PopUpManager/achievementsPopUp/achievementList/progressTexts0: 0 / 10", screen);
        Assert.Contains("PopUpManager/achievementsPopUp/adsAchievementListItem/titleText: Watch 5 videos", screen);
        Assert.Contains("PopUpManager/achievementsPopUp/adsAchievementListItem/progressText: 1 / 5", screen);
        Assert.Contains("PopUpManager/achievementsPopUp/achievementsPopUpGemText/textMesh: " + PlayerSystem.Instance.DisplayedGems, screen);
        // The pop-up's gem effect must be the same object the effects manager returns for this
        // effect id.
        Assert.Same(PopUpManager.Instance.achievementsPopUp.achievementCollectGemEffect,
            EffectsManager.Instance.GetSceneEffect(EffectsManager.Effects.Achievement_CollectGem));

        System.IO.StringWriter output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        // Console output is captured to read the sign-in message; the finally block restores the
        // previous writer even if the click throws, so later output doesn't keep going to this
        // StringWriter.
        System.Console.SetOut(output);
        try
        {
            Program.Execute("click PopUpManager/achievementsPopUp/gameCenterButton");
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Contains("game services: sign-in failed (not signed in)", output.ToString());
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheBadgesPopUpShowsNoPointsWithItsStatButtonsDisabled()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/badgesButton");
        string screen = Screen();
        Assert.Contains("PopUpManager/badgesPopUp/nextUpgradePointText: ^C73FF59FFNext point^CFFFFFFFF at the next badge level", screen);
        // A new game has no badge points, so both stat buttons are disabled.
        Assert.Contains("PopUpManager/badgesPopUp/totalUpgradePointsText: Points: ^C73FF59FF0^CFFFFFFFF", screen);
        BadgesPopUp badges = PopUpManager.Instance.badgesPopUp;
        Assert.False(badges.allDamageSpriteButton.IsEnabled);
        Assert.False(badges.goldDroppedSpriteButton.IsEnabled);
    }

    [Fact]
    public void TwoQuickAchievementClaimsBothReachTheHud()
    {
        // Starts with the video mission at 25 progress after 3 completions, so the claim button is
        // ready; the two claims half a second apart overlap, and both must land in the balance and
        // in both gem texts.
        GameDriver.StartWithMissions("{\"WatchAd\":{\"Progress\":25,\"Completed\":3}}");
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/achievementsButton");
        Program.Execute("click PopUpManager/achievementsPopUp/adsAchievementListItem/claimButton");
        Program.Execute("wait 0.5");
        Program.Execute("click PopUpManager/achievementsPopUp/adsAchievementListItem/claimButton");
        Program.Execute("wait 2");
        Assert.Equal(20, PlayerSystem.Instance.Gems);
        string screen = Screen();
        Assert.Contains("UIManager/playerGemText2/textMesh: 20", screen);
        Assert.Contains("PopUpManager/achievementsPopUp/achievementsPopUpGemText/textMesh: 20", screen);
        // A follow reward while a claim's pearls fly: the HUD counts them once
        Program.Execute("click PopUpManager/achievementsPopUp/adsAchievementListItem/claimButton");
        // A second reward from the menu pop-up arrives while the third claim's pearls are still
        // flying; the HUD must end at 40, with neither reward shown twice.
        Program.Execute("key Escape");
        Program.Execute("click PopUpManager/menuPopUp/facebookButton");
        Program.Execute("wait 2");
        Assert.Equal(40, PlayerSystem.Instance.Gems);
        Assert.Contains("UIManager/playerGemText2/textMesh: 40", Screen());
    }

    [Fact]
    public void CrystalsMissionsAndAchievementsSurviveARestart()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // An emerald set, 150 taps and one butterfly with its video are the state to reload;
        // nothing opens the crystals pop-up first.
        Reward(RewardItemData.RewardType.EmeraldCrystalSet, 1);
        Program.Execute("tap 150");
        CatchButterflyAndWatchTheVideo();
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Assert.Equal(1, CrystalManager.Instance.GetCrystalSetCount(CrystalManager.CrystalType.Emerald));
        // The emerald crystal was never viewed, so its new flag is saved and still set after the
        // reload.
        Assert.True(CrystalManager.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Emerald)[0].isNewCrystal);
        IdolQuest quest = MissionManager.Instance.goldenRayIdolQuest;
        // The 150 taps are saved as progress of sub-mission 1. Two completions, and the main
        // mission's progress of 2 matching them, reload together.
        Assert.Equal(150, quest.SubMissions[1].CurrentProgress);
        Assert.Equal(2, quest.SubMissionCompletionCount);
        Assert.Equal(2, quest.MainMission.CurrentProgress);
        Assert.Equal(1, MissionManager.Instance.WatchAdMission.CurrentProgress);
        Assert.Equal(IdolQuestManager.IdolQuests.GoldenRayIdol, IdolQuestManager.Instance.CurrentIdolQuest);

        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/achievementsButton");
        // The achievement view shows the video counted before the restart.
        Assert.Contains("PopUpManager/achievementsPopUp/adsAchievementListItem/progressText: 1 / 5", Screen());
        Program.Execute("key Escape");
        // Escape closes only the achievements pop-up, which leaves the menu open for the crystals
        // button.
        Program.Execute("click PopUpManager/menuPopUp/crystalsButton");
        Assert.Contains("PopUpManager/crystalsPopUp/set2Items0/amountText: 1", Screen());
        Assert.Empty(Driver.Exceptions);
    }
}
