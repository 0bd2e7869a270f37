/*
 * Spawns butterflies on a timer in Normal game mode and handles them when caught. A plain
 * butterfly's bonus is paid after a video ad: catch, ad popup, ad result, collect popup, then
 * ActivateBonus. The adBonus field carries the bonus across those callbacks. When the configured
 * event is active and eventFairyInterval seconds have passed since the last caught event
 * butterfly, the spawn is an event butterfly instead. Catching it adds FragmentDrop to the event
 * mission; its level is kept in ObscuredPrefs, while saveData holds the last catch time.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using Evmevan;

// Sends butterflies across the screen. A plain one gives a bonus for a video; during the butterfly event an
// event butterfly drops fragments for the event mission, more of them as the player levels it with pearls.
public class FairyManager : MonoSingleton<FairyManager>, ISaveGameDataHandler
{
    const string EVENT_FAIRY_LEVEL_KEY = "EventFairyLevel";

    public float spawnInterval = 60f;
    public float eventFairyInterval = 90f;
    public float flyDuration = 12f;
    public string eventCode = "CNY2019_BFLY";
    public int goldBonusPercent = 500;
    public int gemBonus = 5;
    public int gemBonusChance = 20;
    public int baseFragmentDrop = 1;
    public int fragmentDropPerLevel = 1;
    public int baseUpgradePrice = 50;
    public int upgradePricePerLevel = 50;
    public int maxLevel = 10;

    FairyManagerSaveData saveData = new FairyManagerSaveData();
    float nextSpawnTime;
    Fairy.Bonus adBonus;

    public int EventFairyLevel
    {
        // A stored level outside 1 to maxLevel is clamped when read, and no stored value counts as
        // level 1.
        get { return Mathf.Clamp(ObscuredPrefs.GetInt(EVENT_FAIRY_LEVEL_KEY, 1), 1, maxLevel); }
    }

    public int MaxLevel
    {
        get { return maxLevel; }
    }

    public bool isMaxLevel
    {
        get { return EventFairyLevel >= maxLevel; }
    }

    public int FragmentDrop
    {
        get { return GetFragmentDrop(EventFairyLevel); }
    }

    public int NextLvFragmentDrop
    {
        // Capped at maxLevel, so at max level this equals FragmentDrop.
        get { return GetFragmentDrop(Mathf.Min(EventFairyLevel + 1, maxLevel)); }
    }

    public int UpgradeFairyPrice
    {
        // With the defaults, level 1 costs 50 and level 3 costs 50 + 2 × 50 = 150.
        get { return baseUpgradePrice + (EventFairyLevel - 1) * upgradePricePerLevel; }
    }

    protected override void init()
    {
        // Repeated init calls are ignored, so the save handler is registered only once.
        if (isInit)
        {
            return;
        }
        base.init();
        // The first butterfly comes a full interval after start, not at once.
        nextSpawnTime = Time.time + spawnInterval;
        SaveGameSystem.Instance.RegisterSaveGameData("Fairy", this);
    }

    int GetFragmentDrop(int level)
    {
        // With the defaults of 1 and 1, level 3 drops 1 + 2 × 1 = 3 fragments.
        return baseFragmentDrop + (level - 1) * fragmentDropPerLevel;
    }

    public void UpgradeEventFairyLevel(int levels)
    {
        // The level never goes past maxLevel, whatever the number of levels passed in.
        ObscuredPrefs.SetInt(EVENT_FAIRY_LEVEL_KEY, Mathf.Min(EventFairyLevel + levels, maxLevel));
    }

    public string GetFairyBonusAdTitle(Fairy.Bonus currentFairyBonus)
    {
        return Language.Get("ui_fairy_bonus_title", Language.SHEET_GAME);
    }

    public string GetFairyBonusAdDescription(Fairy.Bonus currentFairyBonus)
    {
        // A GoldByMonster amount is passed through PlayerSystem.GetRewardGold before display; gem
        // amounts are shown as they are.
        string amount = currentFairyBonus.type == RewardItemData.RewardType.GoldByMonster
            ? PlayerSystem.Instance.GetRewardGold(currentFairyBonus.amount).ToString()
            : currentFairyBonus.amount.ToString();
        // The key suffix is the lowercased reward type, so a Gem bonus reads
        // "ui_fairy_bonus_desc_gem".
        return string.Format(Language.Get("ui_fairy_bonus_desc_" + currentFairyBonus.type.ToString().ToLowerInvariant(), Language.SHEET_GAME), amount);
    }

    void Update()
    {
        // Outside Normal mode the timer is not moved on, so a butterfly spawns as soon as normal
        // play resumes.
        if (Time.time < nextSpawnTime || GameManager.Instance.CurrentGameMode != GameManager.GameMode.Normal)
        {
            return;
        }
        // The reduction stat is a percent capped at 50: with 60 s, a stat of 20 gives 48 s and a
        // stat of 80 gives 30 s.
        float interval = spawnInterval * (1f - Mathf.Min(GlobalStatSystem.Instance.FairyIntervalReduce, 50) / 100f);
        nextSpawnTime = Time.time + interval;

        bool isEventFairy = MonoSingleton<EventsManager>.Instance.CheckIsEventActive(eventCode)
            && (DateTime.UtcNow - saveData.EventFairy).TotalSeconds >= eventFairyInterval;
        Fairy fairy = new GameObject("Fairy", typeof(Fairy), typeof(tk2dUIItem)).GetComponent<Fairy>();
        fairy.transform.SetParent(transform, false);
        fairy.isEventFairy = isEventFairy;
        // gemBonusChance percent of butterflies give gemBonus gems; the rest give a
        // goldBonusPercent gold bonus.
        fairy.bonus = UnityEngine.Random.Range(0, 100) < gemBonusChance
            ? new Fairy.Bonus { type = RewardItemData.RewardType.Gem, amount = gemBonus }
            : new Fairy.Bonus { type = RewardItemData.RewardType.GoldByMonster, amount = goldBonusPercent };
        // Crosses from x = -400 to 400 in local space at a random height between 100 and 400.
        fairy.Fly(-400f, 400f, UnityEngine.Random.Range(100f, 400f), flyDuration);
    }

    public void FairyCaught(Fairy fairy)
    {
        if (fairy.isEventFairy)
        {
            // Recording the catch time starts the eventFairyInterval wait for the next event
            // butterfly.
            saveData.EventFairy = DateTime.UtcNow;
            MonoSingleton<MissionManager>.Instance.AddProgress(MissionManager.Objective.EventFairyActivated, FragmentDrop);
            return;
        }
        // Kept for CollectHandler, which runs only after the ad popup chain completes.
        adBonus = fairy.bonus;
        MonoSingleton<UIManager>.Instance.ShowFairyAdPopUp(adBonus, WatchAdHandler);
    }

    void WatchAdHandler()
    {
        MonoSingleton<AdManager>.Instance.ShowVideoAds("fairy", result =>
        {
            // NOADS counts as success, so the bonus is still offered when the ad returns that
            // result.
            if (result == AdManager.VideoAdResult.SUCCESS || result == AdManager.VideoAdResult.NOADS)
            {
                MonoSingleton<UIManager>.Instance.ShowFairyCollectPopUp(CollectHandler);
            }
            else
            {
                MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.FAIRY_AD, false);
            }
        });
    }

    void CollectHandler()
    {
        MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.FAIRY_AD, false);
        ActivateBonus(adBonus);
    }

    public void ActivateBonus(Fairy.Bonus bonus)
    {
        RewardData reward = MonoSingleton<RewardManager>.Instance.GiveReward(bonus);
        if (bonus.type == RewardItemData.RewardType.Gem)
        {
            // At most 10 gems are shown in the effect, whatever the amount granted.
            MonoSingleton<UIManager>.Instance.ShowGemExplosionEffect(bonus.amount, Mathf.Min(bonus.amount, 10));
        }
        else
        {
            // For a non-gem bonus the returned reward is cast to GoldRewardData to read the paid
            // amount.
            MonoSingleton<CoinManager>.Instance.CreateCoinExplosion(((GoldRewardData)reward).goldAmount);
        }
        MonoSingleton<MissionManager>.Instance.AddProgress(MissionManager.Objective.FairyActivated, 1);
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        // A null result from deserialization falls back to fresh save data.
        saveData = JsonConvert.DeserializeObject<FairyManagerSaveData>(dataString) ?? new FairyManagerSaveData();
    }
}
