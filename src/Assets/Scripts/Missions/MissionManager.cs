/*
 * Tracks the player's missions: a watch-ad mission, a fairy event mission with an endless
 * follow-up, and three idol quests. Each Mission counts progress against an ordered list of step
 * targets, and each step it reaches leaves one reward to claim. AddProgress sends an objective to
 * the matching standalone mission and also to the idol quest that IdolQuestManager has active. The
 * manager registers with the save system in init. GetSaveGameData and LoadSaveGameData write and
 * restore every mission along with the active idol quest. After a load, IdolQuestManager is asked
 * for the next quest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MissionManager : MonoSingleton<MissionManager>, ISaveGameDataHandler
{
    /// <summary>
    /// Progress is never reset between steps, so targets are cumulative totals: with {5, 10, 25},
    /// step one completes at 5 in all and step two at 10 in all.
    /// </summary>
    public class Mission
    {
        public Objective objective;
        public int[] targets;
        /// <summary>
        /// When above zero, the targets keep growing by this amount past the last one, and the
        /// mission never counts as complete.
        /// </summary>
        public int endlessStep;

        int progress;
        /// <summary>
        /// Number of steps reached so far; in endless mode it can exceed targets.Length.
        /// </summary>
        int completed;
        /// <summary>
        /// One entry per claimed step, holding the claimed count at the time it was claimed (0, 1,
        /// 2 and so on).
        /// </summary>
        List<int> claimedRewards = new List<int>();

        /// <summary>
        /// Raised once for each step that AddProgress crosses; Load never raises it.
        /// </summary>
        public event Action OnStepComplete;

        public Mission(Objective objective, int[] targets, int endlessStep = 0)
        {
            this.objective = objective;
            this.targets = targets;
            this.endlessStep = endlessStep;
        }

        public int CurrentProgress
        {
            get { return progress; }
        }

        public int Target
        {
            get
            {
                // Trace for targets {10, 30, 60, 100, 150} with completed 2: the target is 60.
                // Once a non-endless mission is past its last step, Min holds it at 150. For the
                // endless mission with targets {50} and step 50, completed 3 gives 50 + 3 * 50 =
                // 200.
                int last = targets.Length - 1;
                if (completed <= last || endlessStep <= 0)
                {
                    return targets[Math.Min(completed, last)];
                }
                return targets[last] + (completed - last) * endlessStep;
            }
        }

        public bool IsTargetComplete
        {
            get { return progress >= Target; }
        }

        public bool IsMissionComplete
        {
            get { return endlessStep <= 0 && completed >= targets.Length; }
        }

        /// <summary>
        /// Because progress is cumulative, the ratio does not restart at zero for each step:
        /// progress 45 against a target of 60 gives 0.75.
        /// </summary>
        public float ProgressRatio
        {
            get { return Mathf.Clamp01((float)progress / Target); }
        }

        public int RewardsLeftCount
        {
            get { return completed - claimedRewards.Count; }
        }

        public int ClaimedRewardsCount
        {
            get { return claimedRewards.Count; }
        }

        /// <summary>
        /// A single large amount can cross several steps. With targets {5, 10, 25}, progress 4 plus
        /// 8 gives 12, which completes the 5 and 10 steps, fires the event twice, and stops short
        /// of 25.
        /// </summary>
        public void AddProgress(int amount)
        {
            if (IsMissionComplete)
            {
                return;
            }
            progress += amount;
            while (!IsMissionComplete && progress >= Target)
            {
                completed++;
                if (OnStepComplete != null)
                {
                    OnStepComplete();
                }
            }
        }

        /// <summary>
        /// Claims the oldest unclaimed step; it does nothing when no reward is left.
        /// </summary>
        public void ClaimReward()
        {
            if (RewardsLeftCount > 0)
            {
                claimedRewards.Add(claimedRewards.Count);
            }
        }

        public MissionSaveData GetSaveData()
        {
            // The claimed list is copied, so claims made later do not alter the returned save
            // object.
            return new MissionSaveData { Id = string.Empty, Progress = progress, Completed = completed, ClaimedRewards = new List<int>(claimedRewards) };
        }

        public void Load(MissionSaveData saveData)
        {
            // A null save leaves the mission's current state as it is; a missing claimed list
            // becomes empty.
            if (saveData != null)
            {
                progress = saveData.Progress;
                completed = saveData.Completed;
                claimedRewards = saveData.ClaimedRewards ?? new List<int>();
                // Older saves kept the progress only: the steps it has reached are done
                while (!IsMissionComplete && progress >= Target)
                {
                    completed++;
                }
            }
        }
    }

    /// <summary>
    /// Clicks and FairyActivated have no standalone mission in AddProgress; only the active idol
    /// quest receives them.
    /// </summary>
    public enum Objective
    {
        AdsWatched,
        EventFairyActivated,
        Clicks,
        FairyActivated,
    }

    public int[] watchAdTargets = { 5, 10, 25, 50, 100 };
    public int[] fairyEventTargets = { 10, 30, 60, 100, 150 };
    /// <summary>
    /// Serves as both the endless mission's first target and its increment, so the endless steps
    /// fall at 50, 100, 150 and so on.
    /// </summary>
    public int fairyEventEndlessStep = 50;
    // Each fairy event step's reward, one per target, then one for each endless step
    public RewardItemData[] fairyEventRewards =
    {
        new RewardItemData { type = RewardItemData.RewardType.FortuneGem, amount = 1 },
        new RewardItemData { type = RewardItemData.RewardType.FortuneGem, amount = 1 },
        new RewardItemData { type = RewardItemData.RewardType.FortuneGem, amount = 1 },
        new RewardItemData { type = RewardItemData.RewardType.FortuneGem, amount = 1 },
        new RewardItemData { type = RewardItemData.RewardType.FortuneGem, amount = 1 },
    };
    public RewardItemData fairyEventEndlessReward = new RewardItemData { type = RewardItemData.RewardType.FortuneGem, amount = 1 };
    /// <summary>
    /// Shared by all three idol quests, and passed alongside each idol's five-entry target array.
    /// </summary>
    public Objective[] idolSubMissionObjectives = { Objective.Clicks, Objective.Clicks, Objective.FairyActivated, Objective.AdsWatched, Objective.Clicks };
    public int[] goldenRayIdolTargets = { 100, 300, 2, 1, 600 };
    public int[] burrowerCrabIdolTargets = { 1000, 2000, 5, 3, 4000 };
    public int[] miniCrabIdolTargets = { 5000, 8000, 10, 5, 12000 };
    // Each idol's reward, in idol order: a golden ray's gold (500 monsters' worth), burrower crabs, the Evmevan crab's season skins
    public RewardItemData[] idolRewards =
    {
        new RewardItemData { type = RewardItemData.RewardType.GoldByMonster, amount = 50000 },
        new RewardItemData { type = RewardItemData.RewardType.BurrowerCrab, amount = 5 },
        new RewardItemData { type = RewardItemData.RewardType.SeasonSkin, amount = 1 },
    };

    public Mission WatchAdMission { get; private set; }
    public Mission FairyEventMission { get; private set; }
    public Mission FairyEventEndlessMission { get; private set; }
    public IdolQuest goldenRayIdolQuest;
    public IdolQuest burrowerCrabIdolQuest;
    public IdolQuest evmevanMiniCrabIdolQuest;

    /// <summary>
    /// Reused by every save, and replaced by the parsed data on a load.
    /// </summary>
    MissionManagerSaveData saveData = new MissionManagerSaveData();

    /// <summary>
    /// The isInit guard keeps repeated calls from rebuilding the missions or registering twice. The
    /// missions are built before the "Mission" registration because LoadSaveGameData fills them in
    /// place.
    /// </summary>
    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();

        WatchAdMission = new Mission(Objective.AdsWatched, watchAdTargets);
        FairyEventMission = new Mission(Objective.EventFairyActivated, fairyEventTargets);
        FairyEventEndlessMission = new Mission(Objective.EventFairyActivated, new int[] { fairyEventEndlessStep }, fairyEventEndlessStep);
        goldenRayIdolQuest = new IdolQuest(IdolQuestManager.IdolQuests.GoldenRayIdol, idolSubMissionObjectives, goldenRayIdolTargets);
        burrowerCrabIdolQuest = new IdolQuest(IdolQuestManager.IdolQuests.BurrowerCrabIdol, idolSubMissionObjectives, burrowerCrabIdolTargets);
        evmevanMiniCrabIdolQuest = new IdolQuest(IdolQuestManager.IdolQuests.MiniCrabIdol, idolSubMissionObjectives, miniCrabIdolTargets);

        SaveGameSystem.Instance.RegisterSaveGameData("Mission", this);
    }

    void Start()
    {
        // Each tap counts as one click of progress, which only the active idol quest uses.
        InputManager.Instance.OnTap += position => AddProgress(Objective.Clicks, 1);
        MonoSingleton<IdolQuestManager>.Instance.ReceiveNextIdolQuest();
    }

    /// <summary>
    /// Returns null for None or any other value, so callers check the result.
    /// </summary>
    public IdolEventMissionQuest GetIdolEventMissionQuest(IdolQuestManager.IdolQuests idolQuest)
    {
        switch (idolQuest)
        {
            case IdolQuestManager.IdolQuests.GoldenRayIdol:
                return goldenRayIdolQuest;
            case IdolQuestManager.IdolQuests.BurrowerCrabIdol:
                return burrowerCrabIdolQuest;
            case IdolQuestManager.IdolQuests.MiniCrabIdol:
                return evmevanMiniCrabIdolQuest;
        }
        return null;
    }

    public void AddProgress(Objective objective, int amount)
    {
        switch (objective)
        {
            case Objective.AdsWatched:
                WatchAdMission.AddProgress(amount);
                break;
            case Objective.EventFairyActivated:
                // Fairy progress goes to the event mission until it is complete and to the endless
                // mission after that. The amount that completes the event mission is not split
                // between the two.
                if (!FairyEventMission.IsMissionComplete)
                {
                    FairyEventMission.AddProgress(amount);
                }
                else
                {
                    FairyEventEndlessMission.AddProgress(amount);
                }
                break;
        }
        // Every objective, including the ones handled above, also reaches the active idol quest.
        // The cast yields null when no quest is active, and then the idol quest is skipped.
        IdolQuest activeQuest = GetIdolEventMissionQuest(MonoSingleton<IdolQuestManager>.Instance.CurrentIdolQuest) as IdolQuest;
        if (activeQuest != null)
        {
            activeQuest.AddProgress(objective, amount);
        }
    }

    public string GetSaveGameData()
    {
        saveData.WatchAd = WatchAdMission.GetSaveData();
        saveData.FairyEvent = FairyEventMission.GetSaveData();
        // FairyEvent2 is the key that holds the endless mission.
        saveData.FairyEvent2 = FairyEventEndlessMission.GetSaveData();
        saveData.GoldenRayIdolMission = goldenRayIdolQuest.GetSaveData();
        saveData.BurrowerCrabIdolMission = burrowerCrabIdolQuest.GetSaveData();
        saveData.EvmevanMiniCrabIdolMission = evmevanMiniCrabIdolQuest.GetSaveData();
        saveData.IdolQuestActivated = MonoSingleton<IdolQuestManager>.Instance.CurrentIdolQuest;
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        saveData = ParseSaveData(dataString);
        WatchAdMission.Load(saveData.WatchAd);
        FairyEventMission.Load(saveData.FairyEvent);
        FairyEventEndlessMission.Load(saveData.FairyEvent2);
        goldenRayIdolQuest.Load(saveData.GoldenRayIdolMission);
        burrowerCrabIdolQuest.Load(saveData.BurrowerCrabIdolMission);
        evmevanMiniCrabIdolQuest.Load(saveData.EvmevanMiniCrabIdolMission);
        MonoSingleton<IdolQuestManager>.Instance.CurrentIdolQuest = saveData.IdolQuestActivated;
        // Runs after the saved quest is restored, so a saved quest that is finished and claimed
        // moves on to the next one.
        MonoSingleton<IdolQuestManager>.Instance.ReceiveNextIdolQuest();
    }

    // Older saves kept counts (v19), objectives (v20) or number ids (v43) and the fairy event's mission as "Event"
    private static MissionManagerSaveData ParseSaveData(string dataString)
    {
        // The format is detected by the data's shape rather than versionNumber. An integer WatchAd
        // means v19, a WatchAd that carries an Objective means v20, an "Event" key means v43, and
        // anything else is read as the current format.
        JObject data = JObject.Parse(dataString);
        MissionManagerSaveData saveData = new MissionManagerSaveData();
        if (data["WatchAd"] != null && data["WatchAd"].Type == JTokenType.Integer)
        {
            saveData.ParseFrom(data.ToObject<MissionManagerSaveData_v19>());
        }
        else if (data.SelectToken("WatchAd.Objective") != null)
        {
            saveData.ParseFrom(data.ToObject<MissionManagerSaveData_v20>());
        }
        else if (data["Event"] != null)
        {
            MissionManagerSaveData_v43 v43 = data.ToObject<MissionManagerSaveData_v43>();
            saveData.ParseFrom(v43);
            // ParseFrom leaves out the claimed steps
            saveData.WatchAd.ClaimedRewards = v43.WatchAd.ClaimedRewards;
            saveData.FairyEvent.ClaimedRewards = v43.Event.ClaimedRewards;
            // Idol missions can be absent from a v43 save, so each claimed list is copied only
            // when its mission exists.
            if (v43.GoldenRayIdolMission != null) saveData.GoldenRayIdolMission.MainMission.ClaimedRewards = v43.GoldenRayIdolMission.MainMission.ClaimedRewards;
            if (v43.BurrowerCrabIdolMission != null) saveData.BurrowerCrabIdolMission.MainMission.ClaimedRewards = v43.BurrowerCrabIdolMission.MainMission.ClaimedRewards;
            if (v43.EvmevanMiniCrabIdolMission != null) saveData.EvmevanMiniCrabIdolMission.MainMission.ClaimedRewards = v43.EvmevanMiniCrabIdolMission.MainMission.ClaimedRewards;
        }
        else
        {
            saveData = data.ToObject<MissionManagerSaveData>();
        }
        return saveData;
    }
}
