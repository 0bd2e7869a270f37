/*
 * Keeps the coop state: level and EXP, chests, free-entry cooldown, chosen difficulty and the
 * reptile streak before the boss. EnterCoopBattle and SendContribution send parameters to Parse
 * cloud functions through one coroutine that waits with a timeout, turns the reply's result name
 * into a ServerResult, runs a success action only on SUCCESS and then always calls the caller's
 * callback. A won fight only pools its EXP, while ally EXP from the server is added straight away,
 * each level gained giving a chest. The state is saved and loaded under the key "Coop".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Parse;
using UnityEngine;

public class CoopManager : MonoSingleton<CoopManager>, ISaveGameDataHandler
{
    /// <summary>
    /// Server results are parsed by name, so these names must match the server's strings exactly;
    /// CHEATER and NO_INTERNET are also produced locally.
    /// </summary>
    public enum ServerResult
    {
        SUCCESS,
        CHEATER,
        FEATURE_NOT_AVAILABLE,
        NO_INTERNET,
        VERSION_MISMATCH,
        FAILED,
    }

    // The battle server's answer to enterCoopBattle and sendCoopContribution
    private class ServerResponse
    {
        /// <summary>
        /// Must be one of ServerResult's names, matched case-sensitively by Enum.Parse.
        /// </summary>
        public string result;
        public List<HelperData> helpers;
        public long thanks;
        /// <summary>
        /// A running total from the server; only its increase over the stored allyExp is added.
        /// </summary>
        public int allyExp;
    }

    /// <summary>
    /// EnterCoopBattle splits each helper into CoopHelpersList and its ThankToken.
    /// </summary>
    private class HelperData : CoopHelpers
    {
        public string ThankToken;
    }

    /// <summary>
    /// The kill count is capped at this, so the boss stays next until a guardian is beaten.
    /// </summary>
    public const int REPTILES_BEFORE_BOSS = 5;

    public float freeEntryCooldownHours = 8f;

    public int baseExpToNextLevel = 100;

    /// <summary>
    /// Each level needs this much more than the one before.
    /// </summary>
    public int extraExpPerLevel = 50;

    public int maxDifficulty = 5;

    /// <summary>
    /// A call still running after this many seconds counts as NO_INTERNET.
    /// </summary>
    public float serverTimeout = 10f;

    /// <summary>
    /// MinValue means no free entry was ever used, so one is available at once.
    /// </summary>
    private DateTime lastFreeEntry = DateTime.MinValue;

    /// <summary>
    /// Null until the first successful contribution; it is only stored and saved.
    /// </summary>
    private DateTime? lastContribution;

    // The part of the EXP the helpers' thanks credited on the server that was already added
    private int allyExp;

    public int PlayerLevel { get; private set; } = 1;

    /// <summary>
    /// EXP inside the current level; after AddExp it is below ExpToNextLevel.
    /// </summary>
    public int CurrentLevelExp { get; private set; }

    public int PooledExp { get; private set; }

    public int SelectedDifficulty { get; private set; } = 1;

    public int NormalReptileKillCount { get; private set; }

    public int ChestCount { get; private set; }

    public int EventChestCount { get; private set; }

    /// <summary>
    /// This class sets it only to true, apart from loading a save.
    /// </summary>
    public bool HasNewChests { get; private set; }

    public long ThanksReceived { get; private set; }

    public List<CoopHelpers> CoopHelpersList { get; private set; } = new List<CoopHelpers>();

    /// <summary>
    /// One token per helper, in the same order as CoopHelpersList.
    /// </summary>
    public List<string> ThankTokens { get; private set; } = new List<string>();

    public int ExpToNextLevel
    {
        // Level 1 needs 100 and level 3 needs 100 + 50 × 2 = 200 with the default values.
        get { return baseExpToNextLevel + extraExpPerLevel * (PlayerLevel - 1); }
    }

    public float TimeUntilNextFreeEntry
    {
        get
        {
            // Entered at 10:00 with an 8-hour cooldown, at 15:00 this is 10800 seconds; after
            // 18:00 it is negative and reads as 0.
            double seconds = (lastFreeEntry.AddHours(freeEntryCooldownHours) - MonoSingleton<TimeManager>.Instance.ServerUtcTime).TotalSeconds;
            return (float)Math.Max(seconds, 0d);
        }
    }

    public bool IsFreeEntryAvailable
    {
        get { return TimeUntilNextFreeEntry <= 0f; }
    }

    public bool IsBossNext
    {
        get { return NormalReptileKillCount >= REPTILES_BEFORE_BOSS; }
    }

    protected override void init()
    {
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("Coop", this);
    }

    public bool GiveFreeEntry()
    {
        if (!IsFreeEntryAvailable)
        {
            return false;
        }
        // Uses server time, so changing the device clock does not shorten the cooldown.
        lastFreeEntry = MonoSingleton<TimeManager>.Instance.ServerUtcTime;
        return true;
    }

    public void SetDifficulty(int selectorLevel)
    {
        // With maxDifficulty 5, 0 becomes 1 and 7 becomes 5.
        SelectedDifficulty = Mathf.Clamp(selectorLevel, 1, maxDifficulty);
    }

    // A won fight pools its EXP until the win screen adds it; the fifth reptile brings the boss, the boss starts over
    public void RecordVictory(Monster.Type defeatedType)
    {
        int exp = FormulaCalculations.CalculateMonsterExp(SelectedDifficulty, defeatedType);
        if (MonoSingleton<EventsManager>.Instance.CheckIsEventActive("2XEXP", true))
        {
            exp *= 2;
        }
        PooledExp += exp;
        NormalReptileKillCount = defeatedType == Monster.Type.GUARDIAN ? 0 : Mathf.Min(NormalReptileKillCount + 1, REPTILES_BEFORE_BOSS);
        MonoSingleton<StatisticsManager>.Instance.UpdateStatistic(StatisticsManager.AllTimeStatisticsType.HighestCoopLevelDefeated, SelectedDifficulty);
    }

    // Returns the number of levels gained
    public int AddExp(int exp)
    {
        // From level 1 with 80 EXP, adding 250 gives 330, then 230 at level 2 (needs 150) and 80
        // at level 3 (needs 200): 2 levels. A negative amount only lowers CurrentLevelExp.
        int levelsGained = 0;
        CurrentLevelExp += exp;
        while (CurrentLevelExp >= ExpToNextLevel)
        {
            CurrentLevelExp -= ExpToNextLevel;
            PlayerLevel++;
            levelsGained++;
        }
        return levelsGained;
    }

    public void ResetPooledExp()
    {
        // Clears the pool without adding it; the pooled EXP counts only if AddExp(PooledExp) is
        // called first.
        PooledExp = 0;
    }

    public void AddChest(int quantity)
    {
        // Zero or negative amounts change nothing, not even HasNewChests.
        if (quantity > 0)
        {
            ChestCount += quantity;
            HasNewChests = true;
        }
    }

    // Takes one chest to open; false when there is none
    public bool UseChest()
    {
        if (ChestCount <= 0)
        {
            return false;
        }
        ChestCount--;
        return true;
    }

    public void AddEventChest(int quantity)
    {
        if (quantity > 0)
        {
            EventChestCount += quantity;
            HasNewChests = true;
        }
    }

    // Takes one event chest to open; false when there is none
    public bool UseEventChest()
    {
        if (EventChestCount <= 0)
        {
            return false;
        }
        EventChestCount--;
        return true;
    }

    public void EnterCoopBattle(object initNewCoopHelper, Action<ServerResult> callback)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Local checks answer at once, before any server call.
            callback(ServerResult.NO_INTERNET);
            return;
        }
        if (PlayerSystem.Instance.IsCheater)
        {
            callback(ServerResult.CHEATER);
            return;
        }
        var parameters = new Dictionary<string, object>
        {
            { "version", Application.version },
            { "difficulty", SelectedDifficulty },
            { "helper", JsonConvert.SerializeObject(initNewCoopHelper) },
        };
        StartCoroutine(CallServerCoroutine("enterCoopBattle", parameters, response =>
        {
            // New lists replace the old ones, so a list held from before keeps the previous
            // helpers.
            CoopHelpersList = new List<CoopHelpers>();
            ThankTokens = new List<string>();
            // A reply without helpers leaves both lists empty.
            foreach (HelperData helper in response.helpers ?? new List<HelperData>())
            {
                CoopHelpersList.Add(helper);
                ThankTokens.Add(helper.ThankToken);
            }
            // With a stored total of 300 and a reply of 450, 150 EXP is added; if that crosses one
            // level, one chest is given.
            AddChest(AddExp(response.allyExp - allyExp));
            allyExp = response.allyExp;
        }, callback));
    }

    public void SendContribution(Action<ServerResult> callback)
    {
        var parameters = new Dictionary<string, object>
        {
            { "playerName", PlayerSystem.Instance.Name },
            { "playerLevel", PlayerLevel },
            { "difficulty", SelectedDifficulty },
            { "contribution", ContributionExp() },
            { "thankTokens", new List<string>(ThankTokens) },
        };
        StartCoroutine(CallServerCoroutine("sendCoopContribution", parameters, response =>
        {
            ThanksReceived = response.thanks;
            lastContribution = MonoSingleton<TimeManager>.Instance.ServerUtcTime;
        }, callback));
    }

    // The EXP the win screen names for the helpers
    private int ContributionExp()
    {
        // A count of 0 follows a guardian win or comes before any win and uses guardian EXP. The
        // 20% share is taken with integer division, so 57 gives 11, doubled to 22 during 2XEXP.
        int exp = FormulaCalculations.CalculateMonsterExp(SelectedDifficulty, NormalReptileKillCount != 0 ? Monster.Type.CORAL_REPTILE : Monster.Type.GUARDIAN) * 20 / 100;
        return MonoSingleton<EventsManager>.Instance.CheckIsEventActive("2XEXP", true) ? exp * 2 : exp;
    }

    private IEnumerator CallServerCoroutine(string function, Dictionary<string, object> parameters, Action<ServerResponse> onSuccess, Action<ServerResult> callback)
    {
        Task<string> task = ParseCloud.CallFunctionAsync<string>(function, parameters);
        Timeout timeout = TimeoutHelper.CreateTimeout(serverTimeout);
        // Checks once per frame until the task ends or the timeout passes.
        while (!task.IsCompleted && !timeout.HasReached)
        {
            yield return null;
        }
        ServerResult result;
        // On a timeout the task is left running and its later result is ignored.
        if (!task.IsCompleted || task.IsCanceled)
        {
            result = ServerResult.NO_INTERNET;
        }
        else if (task.IsFaulted)
        {
            result = ServerResult.FAILED;
            // The inner exception carries the cloud function's error message.
            Debug.LogWarning(function + " error " + task.Exception.InnerException.Message);
        }
        else
        {
            ServerResponse response = JsonConvert.DeserializeObject<ServerResponse>(task.Result);
            result = (ServerResult)Enum.Parse(typeof(ServerResult), response.result);
            // Other results from the server reach only the callback; no state changes.
            if (result == ServerResult.SUCCESS)
            {
                onSuccess(response);
            }
        }
        // The callback may be null; the success action has already run.
        if (callback != null)
        {
            callback(result);
        }
    }

    public string GetSaveGameData()
    {
        // PooledExp, the helpers and the thank tokens are not saved, so they start empty after a
        // load.
        return JsonConvert.SerializeObject(new CoopManagerSaveData
        {
            Lvl = PlayerLevel,
            Exp = CurrentLevelExp,
            AllyExp = allyExp,
            Entry = lastFreeEntry,
            Diff = SelectedDifficulty,
            Kill = NormalReptileKillCount,
            Chest = ChestCount,
            LastContribution = lastContribution,
            Thanks = ThanksReceived,
            EventChest = EventChestCount,
            NewChests = HasNewChests,
        });
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        CoopManagerSaveData data = JsonConvert.DeserializeObject<CoopManagerSaveData>(dataString);
        // A level below 1 becomes 1, and the difficulty is clamped to the current maxDifficulty.
        PlayerLevel = Math.Max(data.Lvl, 1);
        CurrentLevelExp = data.Exp;
        allyExp = data.AllyExp;
        lastFreeEntry = data.Entry;
        SelectedDifficulty = Mathf.Clamp(data.Diff, 1, maxDifficulty);
        NormalReptileKillCount = data.Kill;
        ChestCount = data.Chest;
        lastContribution = data.LastContribution;
        ThanksReceived = data.Thanks;
        EventChestCount = data.EventChest;
        HasNewChests = data.NewChests;
    }
}
