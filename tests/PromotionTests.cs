/*
 * Drives the running game through text commands sent with Run and checks its promotions, limited
 * offers, rewards and server gifts with xUnit facts. Each fact starts the game through GameDriver
 * and saves "Promotions" or "Gifts" rows with ParseObject. It then moves game time on with "wait
 * N", clicks UI paths, reads the "screen" dump and asserts on singletons such as PromotionManager,
 * PlayerSystem and CoopManager. A buy click is refused until IAPAgent.Instance.MarkPaid names that
 * product, so purchase facts click buy once unpaid and once paid. Several facts restart with
 * keepData: true to check that state survives, and each ends by asserting Driver.Exceptions is
 * empty.
 */
using System;
using System.Collections.Generic;
using Parse;
using UnityEngine;
using Xunit;

public class PromotionTests
{
    /// <summary>
    /// Product ids that must match what MarkPaid is given, or the paid purchase is still refused;
    /// PearlPack is never put as a promotion, so its lookup stays null in the first fact.
    /// </summary>
    const string EvmevanCrab = "com.evmevan.crabwar.bundle.evmevancrab";
    const string PearlPack = "com.evmevan.crabwar.bundle.pearlvaluepack";

    /// <summary>
    /// Returns the command's text output: "screen" yields lines of the form "path: text" that facts
    /// search with Assert.Contains, while clicks, keys and waits are used for their effects.
    /// </summary>
    static string Run(string line)
    {
        return Program.Execute(line);
    }

    /// <summary>
    /// Read again on every use, so after GameDriver.Start restarts the game the facts reach the
    /// current instance.
    /// </summary>
    static PromotionManager Promotions
    {
        get { return MonoSingleton<PromotionManager>.Instance; }
    }

    // A promotion as the server's operator puts it into the Parse stand-in
    static void PutPromotion(string productId, int maxCompleteCount = 1, bool isActive = true, int startDays = -1, double endDays = 30, int minVersion = 1)
    {
        // Dates are relative to the real clock: the defaults give a window from one day ago to 30
        // days ahead, so startDays: 2 means not yet started and startDays: -60 with endDays: -30
        // means already ended.
        ParseObject promo = new ParseObject("Promotions");
        promo["productId"] = productId;
        promo["maxCompleteCount"] = maxCompleteCount;
        promo["isActive"] = isActive;
        promo["startDate"] = DateTime.UtcNow.AddDays(startDays);
        promo["endDate"] = DateTime.UtcNow.AddDays(endDays);
        promo["minVersion"] = minVersion;
        // Wait blocks until the save finishes, so the row exists before the following "wait" lets
        // the game query it.
        promo.SaveAsync().Wait();
    }

    // The game starts, its crab at level 100 (the prestige open), with these promotions on the server (they are put in
    // before it asks, a second after start)
    static void StartWith(params string[] productIds)
    {
        GameDriver.StartAtPrestige();
        foreach (string id in productIds)
        {
            PutPromotion(id);
        }
        // Two seconds passes the request and its reply; with no ids the fact still begins after an
        // empty load.
        Run("wait 2");
    }

    static void Prestige()
    {
        // Opens the menu tab, presses the prestige button and confirms; "wait 1" lets the prestige
        // settle before callers read PrestigeCount or the pearl offer.
        Run("click UIManager/uiMenuTabButtons2");
        Run("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
        Run("click PopUpManager/prestigePopUp/yesButton");
        Run("wait 1");
    }

    [Fact]
    public void LoadsActiveInDateVersionedPromotionsAndUsesTheCacheOffline()
    {
        GameDriver.Start();
        PutPromotion(EvmevanCrab);
        // Each of the next four rows breaks one load rule: inactive, ended 30 days ago, needing
        // version 9999, and starting in two days.
        PutPromotion("com.evmevan.crabwar.bundle.cny", isActive: false);
        PutPromotion("com.evmevan.crabwar.bundle.xmas", startDays: -60, endDays: -30);
        PutPromotion("com.evmevan.crabwar.subscription.vip", minVersion: 9999);
        PutPromotion("com.evmevan.crabwar.eventchest", startDays: 2);
        Run("wait 2");
        Assert.NotNull(Promotions.GetPromotionByProductId(EvmevanCrab));
        Assert.True(Promotions.GetIsEvmevanPackPromoActive());
        Assert.Null(Promotions.GetPromotionByProductId("com.evmevan.crabwar.bundle.cny"));
        Assert.Null(Promotions.GetPromotionByProductId("com.evmevan.crabwar.bundle.xmas"));
        Assert.Null(Promotions.GetPromotionByProductId("com.evmevan.crabwar.subscription.vip"));
        Assert.Null(Promotions.GetPromotionByProductId("com.evmevan.crabwar.eventchest"));
        Assert.Null(Promotions.GetPromotionByProductId(PearlPack));
        Driver.Quit();

        // Offline the cache stands in; back online, the retry after 120 s finds the server's new promotion
        GameDriver.Start(keepData: true);
        // Only reachability is switched off, so the promotion seen next must come from data kept
        // by keepData.
        Application.internetReachability = NetworkReachability.NotReachable;
        Run("wait 2");
        Assert.True(Promotions.GetIsEvmevanPackPromoActive());
        // Saved while offline, so it can only arrive through a later retry.
        PutPromotion("com.evmevan.crabwar.eventchest", maxCompleteCount: 3);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // At 60 s the retry has not run; 62 more seconds pass it, and maxCompleteCount 3 shows the
        // new row was read rather than the cache.
        Run("wait 60");
        Assert.Null(Promotions.GetPromotionByProductId("com.evmevan.crabwar.eventchest"));
        Run("wait 62");
        Assert.Equal(3, Promotions.GetPromotionByProductId("com.evmevan.crabwar.eventchest").maxCompleteCount);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void PearlValuePackOfferAfterAPrestigeCountsDownAndIsBoughtOnlyWhenPaid()
    {
        StartWith();
        // At start the pearl offer button is hidden even at level 100; the first prestige brings
        // it.
        Assert.False(Driver.Find("UIManager/pearlValuePackOfferButton").activeInHierarchy);
        Prestige();
        Assert.Equal(1, PlayerSystem.Instance.PrestigeCount);
        Assert.True(Promotions.IsPromotionActive("PEARLOFFERPACK"));
        Assert.True(Driver.Find("UIManager/pearlValuePackOfferButton").activeInHierarchy);
        // Before the popup is opened, the button shows a placeholder instead of a countdown.
        Assert.Contains("UIManager/pearlValuePackOfferButton/timeText: --:--:--", Run("screen"));

        Run("click UIManager/pearlValuePackOfferButton");
        string screen = Run("screen");
        Assert.Contains("PopUpManager/pearlValuePackOfferPopUp/timeText: 72:00:00", screen);
        Assert.Contains("PopUpManager/pearlValuePackOfferPopUp/pearlsAmountText: 2500 Pearls", screen);
        // Remaining time is in seconds: 72 h is 259200, and the range allows up to 10 s spent
        // since the offer began.
        float remaining = Promotions.GetPromotionRemainingTime("PEARLOFFERPACK");
        Assert.InRange(remaining, 72 * 3600 - 10, 72 * 3600);
        Run("wait 20");
        // Twenty seconds after 72:00:00 the text reads 71:59:40 or a little less, so only the
        // prefix is matched.
        Assert.Contains("PopUpManager/pearlValuePackOfferPopUp/timeText: 71:59:4", Run("screen"));

        Run("click PopUpManager/pearlValuePackOfferPopUp/buyButton");
        // Unpaid, the buy click shows the error popup and gives no pearls; Escape closes it and
        // leaves the offer popup open for the paid try.
        Assert.Contains("PopUpManager/errorCodePopUp/titleText: Oops!", Run("screen"));
        Assert.Equal(0, PlayerSystem.Instance.Gems);
        Run("key Escape");

        // Read first because the paid pack adds five crystals on top of what the game already
        // holds.
        int crystals = MonoSingleton<CrystalManager>.Instance.TotalCrystalCount;
        IAPAgent.Instance.MarkPaid(PearlPack);
        Run("click PopUpManager/pearlValuePackOfferPopUp/buyButton");
        Assert.Equal(2500, PlayerSystem.Instance.Gems);
        Assert.Equal(crystals + 5, MonoSingleton<CrystalManager>.Instance.TotalCrystalCount);
        Assert.True(Promotions.IsPromotionCompletedOrExpired("PEARLOFFERPACK"));
        Assert.False(Driver.Find("PopUpManager/pearlValuePackOfferPopUp").activeInHierarchy);
        // The popup closes at once on purchase, but the button is checked only after two more
        // seconds.
        Run("wait 2");
        Assert.False(Driver.Find("UIManager/pearlValuePackOfferButton").activeInHierarchy);

        // Saved on purchase: after a restart the offer stays done
        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.Equal(2500, PlayerSystem.Instance.Gems);
        Assert.True(Promotions.IsPromotionCompletedOrExpired("PEARLOFFERPACK"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void EvmevanCrabOfferCountsDownAndAPaidPurchaseUnlocksTheCrab()
    {
        StartWith(EvmevanCrab);
        Assert.True(Driver.Find("UIManager/evmevanCrabOfferButton").activeInHierarchy);
        Run("click UIManager/evmevanCrabOfferButton");
        string screen = Run("screen");
        Assert.Contains("PopUpManager/evmevanCrabOfferPopUp/timeText: 72:00:00", screen);
        // The shown 180 Pearls is the same amount the paid purchase adds below.
        Assert.Contains("PopUpManager/evmevanCrabOfferPopUp/pearlsAmountText: 180 Pearls", screen);
        Run("wait 20");
        Assert.Contains("PopUpManager/evmevanCrabOfferPopUp/timeText: 71:59:4", Run("screen"));

        // Taken before buying so one slot object is checked locked after the unpaid click and
        // unlocked after the paid one.
        SpecialCreatureSlot slot = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab);
        Run("click PopUpManager/evmevanCrabOfferPopUp/buyButton");
        Assert.True(slot.IsLocked);
        Run("key Escape");

        IAPAgent.Instance.MarkPaid(EvmevanCrab);
        Run("click PopUpManager/evmevanCrabOfferPopUp/buyButton");
        Assert.False(slot.IsLocked);
        Assert.Equal(180, PlayerSystem.Instance.Gems);
        // The paid purchase also makes HasSpecialSkins true for "HLWN2017".
        Assert.True(SpecialCreatureSystem.Instance.HasSpecialSkins("HLWN2017"));
        // Five seconds gives the button time to hide after the purchase.
        Run("wait 5");
        Assert.False(Driver.Find("UIManager/evmevanCrabOfferButton").activeInHierarchy);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void EvmevanCrabOfferShowsOwnedSkinsAndItsButtonHidesWhenTimeRunsOut()
    {
        StartWith();
        Assert.False(Driver.Find("UIManager/evmevanCrabOfferButton").activeInHierarchy);
        // A season skin reward while the crab is locked brings the offer
        MonoSingleton<RewardManager>.Instance.GiveReward(new RewardItemData { type = RewardItemData.RewardType.SeasonSkin, amount = 1 });
        Run("wait 1");
        Assert.True(Driver.Find("UIManager/evmevanCrabOfferButton").activeInHierarchy);
        Run("click UIManager/evmevanCrabOfferButton");
        // With one season skin owned, the popup shows the collected-skins object instead of the
        // empty one and holds one sprite.
        Assert.True(Driver.Find("PopUpManager/evmevanCrabOfferPopUp/hasSkinCollectedObject").activeInHierarchy);
        Assert.False(Driver.Find("PopUpManager/evmevanCrabOfferPopUp/noSkinCollectedObject").activeInHierarchy);
        Assert.Equal(1, Driver.Find("PopUpManager/evmevanCrabOfferPopUp/skinSpriteContainer").transform.childCount);
        Assert.Contains("PopUpManager/evmevanCrabOfferPopUp/timeText: 72:00:00", Run("screen"));
        Run("key Escape");

        // Two seconds before its 72 h end, the button counts down and hides
        PlayerSystem.Instance.SetEvmevanCrabOfferDate(MonoSingleton<TimeManager>.Instance.ServerUtcTime.AddHours(-72).AddSeconds(2));
        MonoSingleton<UIManager>.Instance.evmevanCrabOfferButton.CheckRemainingTime();
        Run("wait 1");
        Assert.True(Driver.Find("UIManager/evmevanCrabOfferButton").activeInHierarchy);
        Run("wait 3");
        Assert.False(Driver.Find("UIManager/evmevanCrabOfferButton").activeInHierarchy);
        Assert.Empty(Driver.Exceptions);
    }

    // The custom crab screen's avatar tab lists the event chest packs, tiers of one promotion
    [Fact]
    public void EventChestPacksFollowTheCompletedCountAndAPaidOneGivesChestsAndSkillPoints()
    {
        GameDriver.Start();
        PutPromotion("com.evmevan.crabwar.eventchest", maxCompleteCount: 3);
        Run("wait 2");
        // Appending an index 0, 1 or 2 names one tier's item under the avatar tab.
        const string Packs = "PopUpManager/customCreatureDetailsPopUp/avatarCointainer/avatarTabUI/eventChestIAPItems";
        Run("click UIManager/settingsMenuButton");
        Run("click PopUpManager/menuPopUp/customCreatureButton");
        EventChestIAPItem[] packs = MonoSingleton<PopUpManager>.Instance.customCreatureDetailsPopUp.avatarTabUI.eventChestIAPItems;
        // Item 1 is labelled "Pack 2": labels count from one while indexes count from zero.
        Assert.Contains(Packs + "1/buttonText: Pack 2", Run("screen"));
        // With completedCount 0 only the first tier can be bought; the second stays disabled.
        Assert.True(packs[0].buyButton.IsEnabled && packs[0].buyButtonObject.activeSelf);
        Assert.False(packs[1].buyButton.IsEnabled);

        Run("click " + Packs + "0/buyButton");
        Assert.True(Driver.Find("PopUpManager/errorCodePopUp").activeInHierarchy);
        Run("key Escape");
        // The unpaid click adds no event chests.
        Assert.Equal(0, MonoSingleton<CoopManager>.Instance.EventChestCount);

        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.eventchest");
        Run("click " + Packs + "0/buyButton");
        // One paid tier gives two event chests and five skill points and raises completedCount to
        // 1, which marks tier 0 purchased, enables tier 1 and leaves tier 2 disabled.
        Assert.Equal(2, MonoSingleton<CoopManager>.Instance.EventChestCount);
        Assert.Equal(5, MonoSingleton<SkillManager>.Instance.SkillPoints);
        Assert.Equal(1, Promotions.GetPromotionByProductId("com.evmevan.crabwar.eventchest").completedCount);
        Assert.True(packs[0].purchasedObject.activeSelf && !packs[0].buyButtonObject.activeSelf);
        Assert.True(packs[1].buyButton.IsEnabled && packs[1].buyButtonObject.activeSelf);
        Assert.False(packs[2].buyButton.IsEnabled);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void RewardsChangeTheRightBalanceAndFollowRewardsAreGivenOnce()
    {
        StartWith();
        RewardManager rewards = MonoSingleton<RewardManager>.Instance;
        // Wraps a type and amount in a RewardItemData and returns the RewardData that GiveReward
        // produces, which facts cast to the kind-specific type.
        Func<RewardItemData.RewardType, int, RewardData> give = (type, amount) => rewards.GiveReward(new RewardItemData { type = type, amount = amount });

        // Amount 1 gives exactly one gold, while amount 1000 gives ten times the current level's
        // monster gold, rounded, so amount is not a plain gold count.
        GoldRewardData gold = (GoldRewardData)give(RewardItemData.RewardType.GoldByMonster, 1);
        Assert.Equal(BigNumber.ONE, gold.goldAmount);
        Assert.Equal(BigNumber.ONE, PlayerSystem.Instance.Gold.ToBigNumber());
        gold = (GoldRewardData)give(RewardItemData.RewardType.GoldByMonster, 1000);
        Assert.Equal(BigNumber.Round(PlayerSystem.Instance.GetCurrentLevelMonsterGold() * 10), gold.goldAmount);

        Assert.Equal(7, give(RewardItemData.RewardType.Gem, 7).amount);
        Assert.Equal(7, PlayerSystem.Instance.Gems);
        give(RewardItemData.RewardType.Relic, 4);
        Assert.Equal(4, PlayerSystem.Instance.Relics);
        CrystalManager crystals = MonoSingleton<CrystalManager>.Instance;
        // A crystal reward of 3 returns three entries and raises the total from 0 to 3.
        Assert.Equal(3, ((CrystalRewardData)give(RewardItemData.RewardType.Crystal, 3)).crystalDataList.Length);
        Assert.Equal(3, crystals.TotalCrystalCount);
        give(RewardItemData.RewardType.GarnetCrystalSet, 2);
        Assert.Equal(2, crystals.GetCrystalSetCount(CrystalManager.CrystalType.Garnet));
        give(RewardItemData.RewardType.SkillPoint, 2);
        Assert.Equal(2, MonoSingleton<SkillManager>.Instance.SkillPoints);
        // Chests are read first because the start may already hold some; event chests and burrower
        // crabs start from zero.
        int chests = MonoSingleton<CoopManager>.Instance.ChestCount;
        give(RewardItemData.RewardType.Chest, 2);
        Assert.Equal(chests + 2, MonoSingleton<CoopManager>.Instance.ChestCount);
        give(RewardItemData.RewardType.EventChest, 1);
        Assert.Equal(1, MonoSingleton<CoopManager>.Instance.EventChestCount);
        give(RewardItemData.RewardType.BurrowerCrab, 1);
        Assert.Equal(1, PlayerSystem.Instance.BurrowCrabCount);

        string[] follow = { "click UIManager/settingsMenuButton", "click PopUpManager/menuPopUp/facebookButton", "click PopUpManager/menuPopUp/rateButton" };
        // Opens the menu and presses both follow buttons; clicking facebook again must add
        // nothing.
        Array.ForEach(follow, line => Run(line));
        Run(follow[1]);
        // The 7 pearls from the Gem reward plus 10 and 20 from the two follow buttons;
        // DisplayedGems shows the same 37.
        Assert.Equal(7 + 10 + 20, PlayerSystem.Instance.Gems);
        Assert.Equal(37, PlayerSystem.Instance.DisplayedGems);
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Run("wait 2");
        // After the restart the same clicks leave 37, so the given-once record is saved.
        Array.ForEach(follow, line => Run(line));
        Assert.Equal(37, PlayerSystem.Instance.Gems);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void LimitedOffersShowWhileTheirPromotionRunsAndSellOnlyWhenPaid()
    {
        GameDriver.Start();
        // Garnet gems pack and VIP run 30 days; the Christmas bundle ends three real seconds from
        // now.
        PutPromotion("com.evmevan.crabwar.bundle.garnetgemspack");
        PutPromotion("com.evmevan.crabwar.subscription.vip");
        PutPromotion("com.evmevan.crabwar.bundle.xmas", endDays: 3 / 86400.0); // ends 3 s from now
        Run("wait 2");
        // The Christmas bundle appears on superBundleOfferButton while it runs;
        // gemsPackOfferButton stays hidden here.
        Assert.True(Driver.Find("UIManager/superBundleOfferButton").activeInHierarchy);
        Assert.False(Driver.Find("UIManager/gemsPackOfferButton").activeInHierarchy);
        Run("click UIManager/vipSubscriptionOfferButton");
        Run("click PopUpManager/vipPackOfferPopUp/buyButton");
        Assert.Contains("PopUpManager/errorCodePopUp/titleText: Oops!", Run("screen"));
        // The unpaid VIP click leaves VipPackShopItem inactive; the two Escapes close the error
        // popup and then the VIP popup.
        Assert.False(ShopManager.Instance.VipPackShopItem.IsActive);
        Run("key Escape");
        Run("key Escape");

        Run("click UIManager/garnetGemsPackOfferButton");
        Assert.Contains("PopUpManager/garnetGemsPackOfferPopUp/nameText: Garnet Gems Pack", Run("screen"));
        Run("click PopUpManager/garnetGemsPackOfferPopUp/buyButton");
        Assert.Equal(0, PlayerSystem.Instance.Gems);
        Run("key Escape");
        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.bundle.garnetgemspack");
        Run("click PopUpManager/garnetGemsPackOfferPopUp/buyButton");
        Run("wait 1");
        // After the paid click and one second, the shown balance reaches 2500 and one garnet set
        // is added.
        Assert.Equal(2500, PlayerSystem.Instance.DisplayedGems);
        Assert.Equal(1, MonoSingleton<CrystalManager>.Instance.GetCrystalSetCount(CrystalManager.CrystalType.Garnet));
        // The bought garnet offer hides while the VIP offer, still unpaid, stays.
        Assert.False(Driver.Find("UIManager/garnetGemsPackOfferButton").activeInHierarchy);
        Assert.True(Driver.Find("UIManager/vipSubscriptionOfferButton").activeInHierarchy);

        // The Christmas bundle ended after the last check (once a minute): the button's touch runs the check and opens nothing
        System.Threading.Thread.Sleep(3000);
        Run("click UIManager/superBundleOfferButton");
        Run("wait 1");
        Assert.False(Driver.Find("UIManager/superBundleOfferButton").activeInHierarchy);
        // An empty popup stack shows the click on an ended offer opened nothing.
        Assert.Null(MonoSingleton<PopUpManager>.Instance.PeekStack());
        Assert.Empty(Driver.Exceptions);
    }

    // The server's operator sends gifts (the Parse stand-in's "Gifts"): each is given once, with its message
    [Fact]
    public void ServerGiftsAreGivenOnceAtTheStart()
    {
        GameDriver.Start();
        // Read before the gifts so the single chest gift can be checked as an increase.
        int chests = MonoSingleton<CoopManager>.Instance.ChestCount;
        foreach (GiftData.GiftType type in new[] { GiftData.GiftType.Pearl, GiftData.GiftType.Chest, GiftData.GiftType.GenePoint })
        {
            ParseObject gift = new ParseObject("Gifts");
            gift["user"] = ParseUser.CurrentUser.ObjectId;
            // Pearl 50, Chest 1, GenePoint 10; the user field is the current user's ObjectId so
            // the gifts belong to this player.
            gift["giftDataList"] = new[] { new Dictionary<string, object> { { "type", (int)type }, { "amount", type == GiftData.GiftType.Pearl ? 50 : type == GiftData.GiftType.Chest ? 1 : 10 } } };
            gift["giftDate"] = DateTime.UtcNow;
            gift["message"] = "Thanks " + type;
            gift.SaveAsync().Wait();
        }
        Run("wait 2");
        // All three messages appear in one popup, joined by newlines.
        Assert.Contains("PopUpManager/generalMessagePopUp/messageText: Thanks Pearl\nThanks Chest\nThanks GenePoint", Run("screen"));
        Assert.Equal(50, PlayerSystem.Instance.DisplayedGems);
        Run("click PopUpManager/generalMessagePopUp/closeButton");
        Run("click UIManager/skillTreeButton");
        // The ten GenePoint gift shows on the skill tree as ten skill points.
        Assert.Contains("SkillTreeManager/skillPointsText: Skill points: 10", Run("screen"));
        Assert.Equal(chests + 1, MonoSingleton<CoopManager>.Instance.ChestCount);
        Driver.Quit();

        // After the restart the balances are unchanged, so no gift is given twice.
        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.Equal(50, PlayerSystem.Instance.Gems);
        Assert.Equal(chests + 1, MonoSingleton<CoopManager>.Instance.ChestCount);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void PromotionsExpireByServerTimeAndCompleteUpToTheirCount()
    {
        StartWith("com.evmevan.crabwar.eventchest");
        PromotionManager.Promotion chest = Promotions.GetPromotionByProductId("com.evmevan.crabwar.eventchest");
        // Lowered to 2 on the loaded object; it completes once by id and stays active, and after
        // two more calls by object the count stops at 2 with status Completed.
        chest.maxCompleteCount = 2;
        Promotions.CompletePromotion(chest.id);
        Assert.Equal(1, chest.completedCount);
        Assert.True(Promotions.IsPromotionActive(chest.id));
        Promotions.CompletePromotion(chest);
        Promotions.CompletePromotion(chest);
        Assert.Equal(2, chest.completedCount);
        Assert.Equal(PromotionManager.Promotion.Status.Completed, chest.status);
        Assert.False(Promotions.IsPromotionActive(chest.id));

        Prestige();
        PromotionManager.Promotion pack = Promotions.GetPromotionByPromotionId("PEARLOFFERPACK");
        // Expired first with a past time; setting DateTime.MaxValue afterwards does not bring it
        // back, so status stays Expired and remaining time is 0.
        Promotions.SetPromotionExpireDate(pack, MonoSingleton<TimeManager>.Instance.ServerUtcTime.AddSeconds(-1));
        Promotions.SetPromotionExpireDate(pack, DateTime.MaxValue);
        Assert.False(Promotions.IsPromotionActive("PEARLOFFERPACK"));
        Assert.Equal(PromotionManager.Promotion.Status.Expired, pack.status);
        Assert.True(Promotions.IsPromotionCompletedOrExpired("PEARLOFFERPACK"));
        Assert.Equal(0f, Promotions.GetPromotionRemainingTime("PEARLOFFERPACK"));
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Run("wait 2");
        // chest.id comes from the previous session's object, so the completed state is looked up
        // by id after the restart.
        Assert.True(Promotions.IsPromotionCompletedOrExpired(chest.id));
        Assert.True(Promotions.IsPromotionCompletedOrExpired("PEARLOFFERPACK"));
        Assert.Empty(Driver.Exceptions);
    }
}
