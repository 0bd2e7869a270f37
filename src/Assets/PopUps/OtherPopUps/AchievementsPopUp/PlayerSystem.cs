/*
 * Holds the player's balances, progress, prestige count, offer and ad timers, and pending server
 * gifts. Gold, pearls, relics, progress and prestige are kept in CodeStage's obscured types. Every
 * balance change clamps at zero. Displayed values move separately and raise their events so the
 * HUD can redraw. init registers the object with SaveGameSystem under "Player". Saving
 * JSON-serializes every field and stamps lastLogin and timestamp with the current time. Loading
 * accepts older save formats and then sets each displayed value equal to its real value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Parse;
using UnityEngine;

// The player's balances and progress. Each balance has a real value (changed by AddX when it is earned or spent)
// and a displayed value (changed by AddDisplayedX when the HUD shows it, e.g. when a coin reaches the counter).
public class PlayerSystem : MonoSingleton<PlayerSystem>, ISaveGameDataHandler
{
    /// <summary>
    /// Length of the crab offer window, counted from LastEvmevanCrabOfferDate.
    /// </summary>
    private const double EVMEVAN_CRAB_OFFER_HOURS = 72d;

    private ObscuredBigNumber gold = ObscuredBigNumber.ZERO;
    private ObscuredInt gems;
    private ObscuredBigNumber relics = ObscuredBigNumber.ZERO;
    /// <summary>
    /// Progress starts at level 1 and can never go below it (see the setter).
    /// </summary>
    private ObscuredInt progress = 1;
    private ObscuredInt prestigeCount;

    public static bool IsInstanceReady
    {
        get { return isInstanceReady; }
    }

    public string Name { get; private set; }

    public ObscuredBigNumber Gold
    {
        get { return gold; }
    }

    public int Gems
    {
        get { return gems; }
    }

    public BigNumber Relics
    {
        get { return relics; }
    }

    public BigNumber DisplayedGold { get; private set; }

    public int DisplayedGems { get; private set; }

    public BigNumber DisplayedRelics { get; private set; }

    public int Progress
    {
        get { return progress; }
        // A value of 0 or less becomes 1.
        set { progress = Math.Max(1, value); }
    }

    public int PrestigeCount
    {
        get { return prestigeCount; }
    }

    /// <summary>
    /// Grows with each CalculateOfflineGold call. It is saved and loaded as is.
    /// </summary>
    public ObscuredBigNumber UncollectedOfflineGold { get; set; }

    public int BurrowCrabCount { get; private set; }

    public bool IsCheater { get; private set; }

    public List<string> CheatAttempts
    {
        get { return cheatAttempts; }
    }

    public DateTime LastEvmevanCrabOfferDate { get; private set; }

    public float EvmevanCrabOfferRemainingTime
    {
        get
        {
            // Time left is the offer date plus 72 hours, minus the server time. An offer set 70
            // hours ago leaves 2 hours, or 7200 seconds. A past end gives a negative span, which
            // returns 0.
            TimeSpan remaining = LastEvmevanCrabOfferDate.AddHours(EVMEVAN_CRAB_OFFER_HOURS) - MonoSingleton<TimeManager>.Instance.ServerUtcTime;
            return Math.Max(0f, (float)remaining.TotalSeconds);
        }
    }

    // Saved state that other systems keep up to date (daily dungeon, area, game mode)
    public DateTime LastDailyDungeonDate;
    public int DailyDungeonDays;
    public DailyDungeonManager.Reward DailyDungeonReward;
    public int AreaIndex;
    public GameManager.GameMode GameMode;

    /// <summary>
    /// The start of the offline period. It is set at init, on each save and by
    /// CalculateOfflineGold.
    /// </summary>
    private DateTime lastLogin;
    private DateTime lastPrestige;
    private DateTime goldBoostLastWatch;
    private int goldBoostWatchCount;
    private DateTime timestamp;
    private string cloudId;
    private bool isPaying;
    /// <summary>
    /// Gifts fetched from the server but not yet given. They are saved, so they can be given after
    /// a restart.
    /// </summary>
    private List<GiftData> pendingGift = new List<GiftData>();
    private DateTime giftCheckDate;
    private bool playerLostCoopFragments;
    private bool playerGotCompensation;
    private List<string> cheatAttempts = new List<string>();

    public event Action OnDisplayedGoldUpdated;
    public event Action OnDisplayedGemsUpdated;
    public event Action OnDisplayedRelicsUpdated;
    public event Action OnNameChanged;

    /// <summary>
    /// isInit makes the second and later calls do nothing, so the save registration happens once.
    /// </summary>
    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();

        Name = string.Empty;
        UncollectedOfflineGold = ObscuredBigNumber.ZERO;
        lastLogin = DateTime.UtcNow;
        MonoSingleton<SaveGameSystem>.Instance.RegisterSaveGameData("Player", this);
    }

    #region Balances

    public void AddGold(BigNumber amount)
    {
        // The sum is floored at zero. Gold 100 plus -150 gives 0, not -50.
        gold = BigNumber.Max(gold.ToBigNumber() + amount, BigNumber.ZERO);
    }

    public void AddDisplayedGold(BigNumber amount)
    {
        // The event fires after every call, even when the amount is zero.
        DisplayedGold = BigNumber.Max(DisplayedGold + amount, BigNumber.ZERO);
        if (OnDisplayedGoldUpdated != null)
            OnDisplayedGoldUpdated();
    }

    public void AddGems(int quantity)
    {
        // Floored at zero like gold. Gems 3 plus -5 gives 0.
        gems = Math.Max(0, gems + quantity);
    }

    public void AddDisplayedGems(int quantity)
    {
        DisplayedGems = Math.Max(0, DisplayedGems + quantity);
        if (OnDisplayedGemsUpdated != null)
            OnDisplayedGemsUpdated();
    }

    public void SyncDisplayedGems()
    {
        // Adds the difference, so the displayed pearls equal the real ones and the update event
        // fires.
        AddDisplayedGems(gems - DisplayedGems);
    }

    public void AddRelics(BigNumber relicAmount)
    {
        relics = BigNumber.Max(relics.ToBigNumber() + relicAmount, BigNumber.ZERO);
    }

    public void AddDisplayedRelics(BigNumber amount)
    {
        DisplayedRelics = BigNumber.Max(DisplayedRelics + amount, BigNumber.ZERO);
        if (OnDisplayedRelicsUpdated != null)
            OnDisplayedRelicsUpdated();
    }

    public void AddBurrowCrabCount(int amount)
    {
        BurrowCrabCount = Math.Max(0, BurrowCrabCount + amount);
    }

    public BigNumber GetCurrentLevelMonsterGold()
    {
        return FormulaCalculations.CalculateMonsterGoldAmount(FormulaCalculations.GetLevelFromProgress(Progress), Monster.Type.Normal);
    }

    // The gold of a GoldByMonster reward: that percent of a monster's gold, at least one
    public BigNumber GetRewardGold(int percent)
    {
        // For example, monster gold 250 and percent 10 give 25. A result that rounds below one
        // still pays one.
        return BigNumber.Max(BigNumber.Round(GetCurrentLevelMonsterGold() / 100.0f * percent), BigNumber.ONE);
    }

    // Adds the gold the queens earned since the last login to the uncollected offline gold
    public void CalculateOfflineGold()
    {
        DateTime now = DateTime.UtcNow;
        // Seconds since lastLogin go to the formula. Moving lastLogin to now keeps the same time
        // from being counted twice.
        BigNumber offlineGold = FormulaCalculations.CalculateOfflineGold((now - lastLogin).TotalSeconds);
        UncollectedOfflineGold = UncollectedOfflineGold.ToBigNumber() + offlineGold;
        lastLogin = now;
    }

    #endregion

    #region Player state

    public void ChangeName(string newName)
    {
        Name = newName;
        if (OnNameChanged != null)
            OnNameChanged();
    }

    // Starts a new run: the prestige count goes up, gold and progress start over
    public void PrestigeReset()
    {
        prestigeCount = prestigeCount + 1;
        lastPrestige = DateTime.UtcNow;
        // Progress restarts at 1 plus the prestige start bonus. The setter still keeps it at 1 or
        // more.
        Progress = 1 + MonoSingleton<GlobalStatSystem>.Instance.PrestigeStartProgress;
        // Adding the negated balances brings real and displayed gold to zero, and the
        // displayed-gold event fires.
        AddGold(-gold.ToBigNumber());
        AddDisplayedGold(-DisplayedGold);
    }

    public void RecordGoldBoostAdWatched()
    {
        DateTime now = DateTime.UtcNow;
        // The count restarts on a new UTC calendar day. A watch yesterday followed by one today
        // leaves the count at 1.
        if (goldBoostLastWatch.Date != now.Date)
        {
            goldBoostWatchCount = 0;
        }
        goldBoostWatchCount++;
        goldBoostLastWatch = now;
    }

    public void SetEvmevanCrabOfferDate(DateTime serverUtcTime)
    {
        LastEvmevanCrabOfferDate = serverUtcTime;
    }

    // The offer runs for another 72 hours from now
    public void ResetEvmevanCrabOfferDate()
    {
        LastEvmevanCrabOfferDate = MonoSingleton<TimeManager>.Instance.ServerUtcTime;
    }

    #endregion

    #region Gifts

    /// <summary>
    /// Gift types paid through RewardManager, with the reward type each maps to.
    /// </summary>
    private static readonly Dictionary<GiftData.GiftType, RewardItemData.RewardType> GiftRewardTypes = new Dictionary<GiftData.GiftType, RewardItemData.RewardType>
    {
        { GiftData.GiftType.Pearl, RewardItemData.RewardType.Gem },
        { GiftData.GiftType.Gem, RewardItemData.RewardType.Crystal },
        { GiftData.GiftType.GenePoint, RewardItemData.RewardType.SkillPoint },
        { GiftData.GiftType.GarnetGemFullSet, RewardItemData.RewardType.GarnetCrystalSet },
        { GiftData.GiftType.Chest, RewardItemData.RewardType.Chest },
        { GiftData.GiftType.EventChest, RewardItemData.RewardType.EventChest },
    };

    /// <summary>
    /// Gift types paid as shop items, looked up by product id. One item is given per unit of the
    /// gift's amount.
    /// </summary>
    private static readonly Dictionary<GiftData.GiftType, string> GiftProductIds = new Dictionary<GiftData.GiftType, string>
    {
        { GiftData.GiftType.EvmevanPack, "com.evmevan.crabwar.bundle.evmevancrab" },
        { GiftData.GiftType.PearlsValuePack, "com.evmevan.crabwar.bundle.pearlvaluepack" },
        { GiftData.GiftType.GarnetGemsPack, "com.evmevan.crabwar.bundle.garnetgemspack" },
        { GiftData.GiftType.VipPack, "com.evmevan.crabwar.subscription.vip" },
        { GiftData.GiftType.AmethystGemSet, "com.evmevan.crabwar.amethystgemset" },
        { GiftData.GiftType.EmeraldGemSet, "com.evmevan.crabwar.emeraldgemset" },
        { GiftData.GiftType.GarnetGemSet, "com.evmevan.crabwar.garnetgemset" },
        { GiftData.GiftType.EventChestPack, "com.evmevan.crabwar.eventchest" },
    };

    // Asks the server for the player's gifts (it hands each out once): they are saved as pending, then given with their messages
    public IEnumerator CheckGiftsCoroutine()
    {
        Task<string> task = ParseCloud.CallFunctionAsync<string>("getGifts", new Dictionary<string, object>());
        // WaitUntil checks each frame. IsCompleted is also true for a faulted or cancelled task,
        // so the status is checked next.
        yield return new WaitUntil(() => task.IsCompleted);
        List<string> messages = new List<string>();
        // If the call fails, no new gifts are added. Pending gifts from earlier saves are still
        // given below.
        if (task.Status == TaskStatus.RanToCompletion)
        {
            foreach (ServerGiftData gift in JsonConvert.DeserializeObject<List<ServerGiftData>>(task.Result))
            {
                pendingGift.AddRange(gift.giftDataList);
                messages.Add(gift.message);
            }
            // The fetched gifts are saved as pending before any is given, so they survive if the
            // game stops before they are paid.
            MonoSingleton<GameManager>.Instance.SaveGame(false);
        }
        foreach (GiftData gift in pendingGift)
        {
            GiveGift(gift);
        }
        // The list is cleared after the gifts are given. The displayed pearls catch up, and a
        // second save records the result.
        pendingGift.Clear();
        SyncDisplayedGems();
        MonoSingleton<GameManager>.Instance.SaveGame(false);
        if (messages.Count > 0)
        {
            // All gift messages are joined into one popup, one per line.
            MonoSingleton<UIManager>.Instance.DisplayGeneralMessagePopUp(Evmevan.Language.Get("ui_text_gift_title", "Game"), string.Join("\n", messages), default(tk2dSpriteData));
        }
    }

    private static void GiveGift(GiftData gift)
    {
        RewardItemData.RewardType rewardType;
        // Monthly event points go to MonthlySkillManager. Types in neither dictionary give
        // nothing.
        if (gift.type == GiftData.GiftType.MonthlyEventPoint)
        {
            MonoSingleton<MonthlySkillManager>.Instance.AddPoints(gift.amount);
        }
        else if (GiftRewardTypes.TryGetValue(gift.type, out rewardType))
        {
            MonoSingleton<RewardManager>.Instance.GiveReward(new RewardItemData { type = rewardType, amount = gift.amount });
        }
        else if (GiftProductIds.ContainsKey(gift.type))
        {
            for (int i = 0; i < gift.amount; i++)
            {
                MonoSingleton<ShopManager>.Instance.GiveItem(MonoSingleton<ShopManager>.Instance.FindItem(GiftProductIds[gift.type]));
            }
        }
    }

    #endregion

    #region Save

    public string GetSaveGameData()
    {
        // Saving moves lastLogin to the save time, so the next offline gold counts from here.
        DateTime now = DateTime.UtcNow;
        lastLogin = now;
        timestamp = now;

        PlayerSystemSaveData saveData = new PlayerSystemSaveData();
        saveData.Name = Name;
        saveData.Gold = gold;
        saveData.Cheat = IsCheater;
        saveData.CheatAttempts = cheatAttempts;
        saveData.Gem = gems;
        saveData.Relics = relics;
        saveData.Progress = progress;
        saveData.Prestige = prestigeCount;
        saveData.LastLogin = lastLogin;
        saveData.OfflineGold = UncollectedOfflineGold;
        saveData.LastDailyDgn = LastDailyDungeonDate;
        saveData.DailyDgnDays = DailyDungeonDays;
        saveData.LastPrestige = lastPrestige;
        saveData.AreaIndex = AreaIndex;
        saveData.GameMode = GameMode;
        saveData.DailyDgnReward = DailyDungeonReward;
        saveData.BoostLastWatch = goldBoostLastWatch;
        saveData.BoostCount = goldBoostWatchCount;
        saveData.Timestamp = timestamp;
        saveData.CloudId = cloudId;
        saveData.EvmevanCrabOffer = LastEvmevanCrabOfferDate;
        saveData.Paying = isPaying;
        saveData.PendingGift = pendingGift;
        saveData.GiftCheckDate = giftCheckDate;
        saveData.BurrowCrabCount = BurrowCrabCount;
        saveData.PlayerLostCoopFragments = playerLostCoopFragments;
        saveData.PlayerGotCompensation = playerGotCompensation;

        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        PlayerSystemSaveData saveData = ParseSaveData(dataString);

        // Missing names and lists load as empty values, not null.
        Name = saveData.Name ?? string.Empty;
        gold = saveData.Gold;
        IsCheater = saveData.Cheat;
        cheatAttempts = saveData.CheatAttempts ?? new List<string>();
        gems = saveData.Gem;
        relics = saveData.Relics;
        // Goes through the setter, so a saved 0 loads as 1.
        Progress = saveData.Progress;
        prestigeCount = saveData.Prestige;
        // A save without a login date counts from now, not from DateTime's minimum value, which
        // would grant a huge offline period.
        lastLogin = saveData.LastLogin == default(DateTime) ? DateTime.UtcNow : saveData.LastLogin;
        UncollectedOfflineGold = saveData.OfflineGold;
        LastDailyDungeonDate = saveData.LastDailyDgn;
        DailyDungeonDays = saveData.DailyDgnDays;
        lastPrestige = saveData.LastPrestige;
        AreaIndex = saveData.AreaIndex;
        GameMode = saveData.GameMode;
        DailyDungeonReward = saveData.DailyDgnReward;
        goldBoostLastWatch = saveData.BoostLastWatch;
        goldBoostWatchCount = saveData.BoostCount;
        timestamp = saveData.Timestamp;
        cloudId = saveData.CloudId;
        LastEvmevanCrabOfferDate = saveData.EvmevanCrabOffer;
        isPaying = saveData.Paying;
        pendingGift = saveData.PendingGift ?? new List<GiftData>();
        giftCheckDate = saveData.GiftCheckDate;
        BurrowCrabCount = saveData.BurrowCrabCount;
        playerLostCoopFragments = saveData.PlayerLostCoopFragments;
        playerGotCompensation = saveData.PlayerGotCompensation;

        // Each displayed value jumps to its loaded real value, and its update event fires.
        AddDisplayedGold(gold.ToBigNumber() - DisplayedGold);
        AddDisplayedGems(gems - DisplayedGems);
        AddDisplayedRelics(relics.ToBigNumber() - DisplayedRelics);
        if (OnNameChanged != null)
            OnNameChanged();
    }

    // Older saves kept gold as a plain number (v0.9) and relics as an int (up to v3.2.3)
    private static PlayerSystemSaveData ParseSaveData(string dataString)
    {
        JObject data = JObject.Parse(dataString);
        PlayerSystemSaveData saveData = new PlayerSystemSaveData();
        // Gold that is not a JSON object marks the v0.9 format. This check runs first; an integer
        // Relics marks v3.2.3. Any other save is read directly as the current format.
        if (data["Gold"] != null && data["Gold"].Type != JTokenType.Object)
        {
            saveData.ParseFrom(data.ToObject<PlayerSystemSaveData_v09>());
        }
        else if (data["Relics"] != null && data["Relics"].Type == JTokenType.Integer)
        {
            saveData.ParseFrom(data.ToObject<PlayerSystemSaveData_v3_2_3>());
        }
        else
        {
            saveData = data.ToObject<PlayerSystemSaveData>();
        }
        return saveData;
    }

    #endregion
}
