/*
 * Checks the save-data classes in two ways: a Newtonsoft.Json round trip must give back every
 * value put in, and each ParseFrom must carry an older save shape's fields into the current class.
 * Old numeric amounts (double or int) are expected to come out as BigNumber. The last test runs
 * the real game instead. GameDriver.StartWithMissions loads a mission save given as text, and the
 * running MissionManager and IdolQuestManager singletons are then checked. Apart from that started
 * game, each test builds its own objects and shares no state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xunit;

public class SaveDataTests
{
    /// <summary>
    /// Serializes with default settings and reads the text back into a new T, so a field passes
    /// only if Json.NET can both write and read it.
    /// </summary>
    private static T RoundTrip<T>(T data)
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(data));
    }

    [Fact]
    public void SaveDataKeepsItsValuesThroughJson()
    {
        // The player object covers each kind of value the save holds: a string, BigNumber with and
        // without an exponent, ints, an enum, a nested object, a UTC DateTime and a list of a
        // nested type.
        PlayerSystemSaveData player = RoundTrip(new PlayerSystemSaveData
        {
            Name = "crab",
            Gold = new BigNumber(2.5f, 40),
            Relics = new BigNumber(120),
            Gem = 75,
            Progress = 42,
            GameMode = GameManager.GameMode.Special_DailyDungeon,
            DailyDgnReward = new DailyDungeonManager.Reward(),
            LastLogin = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc),
            PendingGift = new List<GiftData> { new GiftData { type = GiftData.GiftType.VipPack, amount = 3 } }
        });
        Assert.Equal("crab", player.Name);
        // Compares two separately built BigNumbers, so this depends on BigNumber's equality and
        // not on reference identity.
        Assert.Equal(new BigNumber(2.5f, 40), player.Gold);
        Assert.Equal(new BigNumber(120), player.Relics);
        Assert.Equal(75, player.Gem);
        Assert.Equal(42, player.Progress);
        Assert.Equal(GameManager.GameMode.Special_DailyDungeon, player.GameMode);
        Assert.NotNull(player.DailyDgnReward);
        // DateTime equality compares ticks, so the time must come back as the same instant and not
        // shifted to local time.
        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), player.LastLogin);
        Assert.Equal(GiftData.GiftType.VipPack, player.PendingGift[0].type);

        // JSON object keys are text, so this also checks that the int key 7 is read back as an
        // int.
        ArtifactManagerSaveData artifacts = RoundTrip(new ArtifactManagerSaveData
        {
            Artifacts = new Dictionary<int, ArtifactSaveData> { { 7, new ArtifactSaveData { Lvl = 3, Relics = new BigNumber(1, 9) } } },
            OrderedId = new List<int> { 7 }
        });
        Assert.Equal(3, artifacts.Artifacts[7].Lvl);
        Assert.Equal(new BigNumber(1, 9), artifacts.Artifacts[7].Relics);

        MissionManagerSaveData missions = RoundTrip(new MissionManagerSaveData
        {
            PearlHunt = new TimedMissionSaveData { Id = "p", Progress = 4, ClaimedRewards = new List<int> { 1 } },
            IdolQuestActivated = IdolQuestManager.IdolQuests.MiniCrabIdol
        });
        Assert.Equal(4, missions.PearlHunt.Progress);
        Assert.Equal(IdolQuestManager.IdolQuests.MiniCrabIdol, missions.IdolQuestActivated);

        CustomCreatureManagerSaveData custom = RoundTrip(new CustomCreatureManagerSaveData
        {
            Creature = new CustomCreatureSaveData { Body = "b1", Legs = "l2" },
            Parts = new List<CustomCreaturePartSaveData> { new CustomCreaturePartSaveData { Key = "c3", Lvl = 2, New = true } }
        });
        Assert.Equal("l2", custom.Creature.Legs);
        Assert.True(custom.Parts[0].New);

        // A fractional mantissa with a small exponent, beside Gold's large one.
        DailyDungeonSaveData dungeon = RoundTrip(new DailyDungeonSaveData { BossHp = new BigNumber(3.25f, 7), Days = 4 });
        Assert.Equal(new BigNumber(3.25f, 7), dungeon.BossHp);
        Assert.Equal(4, dungeon.Days);

        MonthlySkillManagerSaveData monthly = RoundTrip(new MonthlySkillManagerSaveData { Seed = 9, Memory = new[] { 1, 2 } });
        Assert.Equal(9, monthly.Seed);
        // Array equality here is element by element, so the order 1, 2 must be kept.
        Assert.Equal(new[] { 1, 2 }, monthly.Memory);
    }

    [Fact]
    public void PlayerDataConvertsFromOldFormats()
    {
        // ParseFrom fills an existing object instead of returning a new one.
        PlayerSystemSaveData fromV09 = new PlayerSystemSaveData();
        fromV09.ParseFrom(new PlayerSystemSaveData_v09 { Name = "old", Gold = 1.5e20, OfflineGold = 250, Relics = 30, Gem = 5, AreaIndex = 2, GameMode = GameManager.GameMode.Prestige_NoReset });
        Assert.Equal("old", fromV09.Name);
        // The double 1.5e20 must become a BigNumber equal to mantissa 1.5 with exponent 20.
        Assert.Equal(new BigNumber(1.5f, 20), fromV09.Gold);
        Assert.Equal(new BigNumber(250), fromV09.OfflineGold);
        Assert.Equal(new BigNumber(30), fromV09.Relics);
        Assert.Equal(2, fromV09.AreaIndex);
        Assert.Equal(GameManager.GameMode.Prestige_NoReset, fromV09.GameMode);

        PlayerSystemSaveData fromV323 = new PlayerSystemSaveData();
        // In this shape Gold is already a BigNumber and is kept as it is, while Relics is still an
        // int and must become BigNumber(12).
        fromV323.ParseFrom(new PlayerSystemSaveData_v3_2_3 { Gold = new BigNumber(4, 50), Relics = 12, BurrowCrabCount = 6, PlayerGotCompensation = true });
        Assert.Equal(new BigNumber(4, 50), fromV323.Gold);
        Assert.Equal(new BigNumber(12), fromV323.Relics);
        Assert.Equal(6, fromV323.BurrowCrabCount);
        Assert.True(fromV323.PlayerGotCompensation);

        ArtifactManagerSaveData artifacts = new ArtifactManagerSaveData();
        // Each old artifact is converted under its own key, with its int Relics becoming a
        // BigNumber; BuyCost must come across unchanged.
        artifacts.ParseFrom(new ArtifactManagerSaveData_v3_2_2
        {
            Artifacts = new Dictionary<int, ArtifactSaveData_v3_2_2> { { 4, new ArtifactSaveData_v3_2_2 { Lvl = 9, Relics = 800 } } },
            OrderedId = new List<int> { 4 },
            BuyCost = new List<int> { 10 }
        });
        Assert.Equal(9, artifacts.Artifacts[4].Lvl);
        Assert.Equal(new BigNumber(800), artifacts.Artifacts[4].Relics);
        Assert.Equal(new List<int> { 10 }, artifacts.BuyCost);
    }

    [Fact]
    public void MissionDataConvertsFromOldFormats()
    {
        MissionManagerSaveData fromV19 = new MissionManagerSaveData();
        // The _v19 shape stores only progress counts, and the Easter count is expected to land in
        // FairyEvent.
        fromV19.ParseFrom(new MissionManagerSaveData_v19 { WatchAd = 3, Easter = 8 });
        Assert.Equal(3, fromV19.WatchAd.Progress);
        Assert.Equal(8, fromV19.FairyEvent.Progress);

        // Builds the _v20 input by converting a _v19 one first, so the _v19 to _v20 step is
        // covered too; Tournament is then set by hand because _v19 has no field for it.
        MissionManagerSaveData_v20 v20 = new MissionManagerSaveData_v20();
        v20.ParseFrom(new MissionManagerSaveData_v19 { WatchAd = 1, Easter = 2 });
        v20.Tournament = new MissionSaveData_v20 { Objective = MissionManager.Objective.FairyActivated, Progress = 11 };
        MissionManagerSaveData fromV20 = new MissionManagerSaveData();
        fromV20.ParseFrom(v20);
        // The WatchAd objective is supplied by the conversion itself, since the _v19 input has
        // none.
        Assert.Equal(MissionManager.Objective.AdsWatched, v20.WatchAd.Objective);
        Assert.Equal(2, fromV20.FairyEvent.Progress);
        // No Id is set on the _v20 tournament entry, so the string "1" comes from the conversion.
        Assert.Equal("1", fromV20.Tournament.Id);
        Assert.Equal(11, fromV20.Tournament.Progress);

        MissionManagerSaveData fromV43 = new MissionManagerSaveData();
        // The _v43 shape keeps ids as numbers; Tournament's Id 1 must become the string "1".
        fromV43.ParseFrom(new MissionManagerSaveData_v43
        {
            WatchAd = new MissionSaveData_v43 { Progress = 5, Completed = 1 },
            Event = new MissionSaveData_v43 { Progress = 6 },
            Tournament = new MissionSaveData_v43 { Id = 1, Progress = 7, Completed = 2 },
            GoldenRayIdolMission = new IdolQuestSaveData_v43
            {
                MainMission = new MissionSaveData_v43 { Progress = 1 },
                SubMissions = new[] { new MissionSaveData_v43 { Progress = 2 }, new MissionSaveData_v43 { Progress = 3, Completed = 1 } }
            },
            IdolQuestActivated = IdolQuestManager.IdolQuests.GoldenRayIdol
        });
        Assert.Equal(1, fromV43.WatchAd.Completed);
        Assert.Equal("1", fromV43.Tournament.Id);
        // The _v43 input has no coop event, so CoopEvent is expected to stay null and not get a
        // default mission.
        Assert.Null(fromV43.CoopEvent);
        // Sub-missions keep their count and order, along with each one's Completed value.
        Assert.Equal(2, fromV43.GoldenRayIdolMission.SubMissions.Length);
        Assert.Equal(1, fromV43.GoldenRayIdolMission.SubMissions[1].Completed);
        Assert.Equal(IdolQuestManager.IdolQuests.GoldenRayIdol, fromV43.IdolQuestActivated);
    }

    [Fact]
    public void AGameStartsWithTheProgressOfAMissionSaveInTheV43OrV20Shape()
    {
        // v43 kept number ids, the claimed steps and the butterfly event's mission as "Event"; v20 kept each mission's
        // objective and its progress only: the steps it reached wait for their claims
        string idol = ",'GoldenRayIdolMission':{'MainMission':{'Id':0,'Completed':1,'ClaimedRewards':[0]},'SubMissions':[]},'IdolQuestActivated':1";
        // The first string is the _v43 shape with the idol block appended, the second is the _v20
        // shape; both give WatchAd and the event mission a progress of 7.
        foreach (string missions in new[] { "{'WatchAd':{'Id':0,'Progress':7,'Completed':1,'ClaimedRewards':[0]},'Event':{'Id':0,'Progress':7}" + idol + "}",
            "{'WatchAd':{'Objective':0,'Progress':7},'Event':{'Objective':1,'Progress':7}}" })
        {
            // Each pass starts a new game from the given mission save, so the singletons checked
            // below belong to that run.
            GameDriver.StartWithMissions(missions);
            // Only the first string contains the idol block, which tells the two cases apart.
            bool v43 = missions.Contains(idol);
            Assert.Equal(7, MissionManager.Instance.WatchAdMission.CurrentProgress);
            Assert.Equal(7, MissionManager.Instance.FairyEventMission.CurrentProgress);
            // The _v43 save has already claimed step 0, leaving 0 rewards; the _v20 save has no
            // claims, so its one reached step still waits, leaving 1.
            Assert.Equal(v43 ? 0 : 1, MissionManager.Instance.WatchAdMission.RewardsLeftCount);
            // With the _v43 save, whose golden ray main mission is completed and claimed, the
            // current quest is expected to be BurrowerCrabIdol; the _v20 save has no idol data and
            // stays on GoldenRayIdol.
            Assert.Equal(v43 ? IdolQuestManager.IdolQuests.BurrowerCrabIdol : IdolQuestManager.IdolQuests.GoldenRayIdol, IdolQuestManager.Instance.CurrentIdolQuest);
        }
    }
}
