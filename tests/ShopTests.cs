/*
 * Tests the shop both through its UI and through ShopManager. It covers the listing, pearl perks
 * with a buy-then-confirm step, and the not-enough-pearls popup. It also covers real-money pearl
 * packs, restore, the VIP subscription and what GiveItem grants for each item kind. A store
 * purchase succeeds only after IAPAgent.Instance.MarkPaid on its product id; otherwise an error
 * popup shows. Each test starts a new game, and a few restart with keepData: true to show that a
 * purchase was saved.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Path of the shop list's container; every row path below is appended to it.
    /// </summary>
    const string Shop = "UIManager/uiShop/scrollableArea/contentLayoutContainer/";
    /// <summary>
    /// The fourth perk row, Tapper Crab, which costs 50 pearls (the drop from 180 to 130 below).
    /// </summary>
    const string Tapper = Shop + "perksListItemTemplate3/";
    const string NotEnough = "PopUpManager/notEnoughGemPopUp/";

    /// <summary>
    /// Short alias for Program.Execute that returns the command's text output.
    /// </summary>
    static string Run(string line)
    {
        return Program.Execute(line);
    }

    static void OpenShop()
    {
        // Opens the shop tab after giving the game two seconds to load.
        GameDriver.Start();
        Run("wait 2");
        Run("click UIManager/uiMenuTabButtons4");
    }

    // A paid 180-pearl pack bought from its row
    static void BuyPaidPack()
    {
        // Marking the product paid before the click is what lets the purchase go through.
        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.gems1");
        Run("click " + Shop + "pearlPackListItemTemplate0/buyWithRealMoneyButton");
        Run("wait 5");
    }

    [Fact]
    public void ShopTabListsPerksThenPearlPacksWithNamesDescriptionsAndPrices()
    {
        OpenShop();
        string screen = Run("screen");
        Assert.Contains(Shop + "perksListItemTemplate0/nameText: Golden Ray", screen);
        Assert.Contains(Shop + "perksListItemTemplate0/buyWithGemButton/costIconText/textMesh: 100", screen);
        // The second perk row shows N/A in place of a price; FreeItemIsRefusedUnlessTheRowAllowsIt
        // covers why its cost is zero.
        Assert.Contains(Shop + "perksListItemTemplate1/buyWithGemButton/zeroCostText: N/A", screen);
        Assert.Contains(Shop + "perksListItemTemplate2/nameText: Killer Crab", screen);
        Assert.Contains(Shop + "perksListItemTemplate2/descriptionText: Every tap kills the monster instantly for a short time.", screen);
        Assert.Contains(Shop + "perksListItemTemplate2/buyWithGemButton/costIconText/textMesh: 50", screen);
        Assert.Contains(Tapper + "nameText: Tapper Crab", screen);
        Assert.Contains(Shop + "pearlPackListItemTemplate0/nameText: 180 Pearls", screen);
        Assert.Contains(Shop + "pearlPackListItemTemplate0/buyWithRealMoneyButton/costIconText/textMesh: $1.99", screen);
        // Rows past the templated ones appear as listItemTemplate(Clone), and the 14000 pack is
        // one of them.
        Assert.Contains(Shop + "listItemTemplate(Clone)/nameText: 14000 Pearls", screen);
        Assert.Contains(Shop + "listItemTemplate(Clone)/buyWithRealMoneyButton/costIconText/textMesh: $99.99", screen);
        // Checks order by first position in the screen text: perks come before pearl packs, and
        // packs run from smaller to larger.
        Assert.True(screen.IndexOf("Tapper Crab") < screen.IndexOf("180 Pearls") && screen.IndexOf("180 Pearls") < screen.IndexOf("500 Pearls"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void PearlPerkTakesBuyThenConfirmAndSpendsPearls()
    {
        OpenShop();
        BuyPaidPack();
        Assert.Equal(180, PlayerSystem.Instance.Gems);

        // The first click only arms the row: no pearls are spent and the confirm button appears.
        Run("click " + Tapper + "buyWithGemButton");
        Assert.Equal(180, PlayerSystem.Instance.Gems);
        Assert.True(Driver.Find(Tapper + "confirmWithGemButton").activeInHierarchy);
        Assert.False(MonoSingleton<PowerUpManager>.Instance.autoTapSpecialPowerUp.IsActive);

        Run("click " + Tapper + "confirmWithGemButton");
        // Confirm spends the perk's 50 pearls, starts the auto-tap power-up and returns the row to
        // its buy button.
        Assert.Equal(130, PlayerSystem.Instance.Gems);
        Assert.True(MonoSingleton<PowerUpManager>.Instance.autoTapSpecialPowerUp.IsActive);
        Assert.True(Driver.Find(Tapper + "buyWithGemButton").activeInHierarchy);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void ShortOfPearlsAPerkOpensTheNotEnoughPearlsPopUp()
    {
        OpenShop();
        // With 0 pearls, confirming opens the not-enough popup and buys nothing.
        Run("click " + Tapper + "buyWithGemButton");
        Run("click " + Tapper + "confirmWithGemButton");
        string screen = Run("screen");
        // items0 is the smallest pack that covers the cost and items1 is the other offer;
        // NotEnoughPearlsOffersTheSmallestCoveringPackAndTheBestValue traces how each is picked.
        Assert.Contains(NotEnough + "items0/nameText: Just enough", screen);
        Assert.Contains(NotEnough + "items0/descriptionText: 180 Pearls", screen);
        Assert.Contains(NotEnough + "items0/buyButton/costIconText/textMesh: $1.99", screen);
        Assert.Contains(NotEnough + "items1/nameText: Best value", screen);
        Assert.Contains(NotEnough + "items1/descriptionText: 1200 Pearls", screen);
        Assert.Equal(0, PlayerSystem.Instance.Gems);
        Assert.False(MonoSingleton<PowerUpManager>.Instance.autoTapSpecialPowerUp.IsActive);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void UnpaidPearlPackIsRefusedAndPaidOneAddsItsPearlsAndIsSaved()
    {
        OpenShop();
        string row = Shop + "pearlPackListItemTemplate0/buyWithRealMoneyButton";
        // Without MarkPaid the purchase is refused, and the error popup shows code 1.
        Run("click " + row);
        string screen = Run("screen");
        Assert.Contains("PopUpManager/errorCodePopUp/titleText: Oops!", screen);
        Assert.Contains("PopUpManager/errorCodePopUp/codeText: Error code: 1", screen);
        Assert.Equal(0, PlayerSystem.Instance.Gems);

        // Escape closes the error popup before the retry.
        Run("key Escape");
        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.gems1");
        Run("click " + row);
        // Gems rise at once on the click, but DisplayedGems catches up only later, so it is
        // checked after the wait.
        Assert.Equal(180, PlayerSystem.Instance.Gems);
        Assert.True(Driver.Find("UIManager/receiveGemEffect").activeInHierarchy);
        Run("wait 5");
        Assert.Equal(180, PlayerSystem.Instance.DisplayedGems);
        Assert.Contains("UIManager/playerGemText2/textMesh: 180", Run("screen"));

        // The purchase saved at once: a restart without quitting keeps the pearls
        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.Equal(180, PlayerSystem.Instance.Gems);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void RestoreWithNothingPaidGivesNothingAndSaysRestored()
    {
        GameDriver.Start();
        Run("wait 2");
        Run("click UIManager/settingsMenuButton");
        // Nothing has been paid, so restore grants nothing yet still shows the success popup, and
        // the special crab stays locked.
        Run("click PopUpManager/menuPopUp/restorePurchasesListItem/restoreButton");
        Run("wait 1");
        string screen = Run("screen");
        Assert.Contains("PopUpManager/restoreSuccessfulPopUp/titleText: Purchases restored", screen);
        Assert.Equal(0, PlayerSystem.Instance.Gems);
        Assert.True(SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab).IsLocked);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void RestoreWithAPaidNonConsumableGivesOnlyWhatIsStillValid()
    {
        GameDriver.Start();
        Run("wait 2");
        // The Evmevan crab bundle (crab + 180 pearls) stays owned in the store after its purchase
        ShopManager shop = MonoSingleton<ShopManager>.Instance;
        // A non-consumable bundle bought with no extra data and no callback unlocks the crab and
        // adds 180 pearls.
        IAPAgent.Instance.MarkPaid("com.evmevan.crabwar.bundle.evmevancrab");
        shop.RequestItemPurchase(shop.FindItem("com.evmevan.crabwar.bundle.evmevancrab"), "", null);
        Assert.False(SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab).IsLocked);
        Assert.Equal(180, PlayerSystem.Instance.Gems);

        // The crab is no longer locked, so restoring does not give the bundle again
        Run("click UIManager/settingsMenuButton");
        Run("click PopUpManager/menuPopUp/restorePurchasesListItem/restoreButton");
        Run("wait 1");
        Assert.Contains("PopUpManager/restoreSuccessfulPopUp/titleText: Purchases restored", Run("screen"));
        // Pearls stay at 180 because the bundle is not granted a second time.
        Assert.Equal(180, PlayerSystem.Instance.Gems);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void VipSubscriptionSurvivesQuitAndRestart()
    {
        GameDriver.Start();
        Run("wait 2");
        ShopManager shop = MonoSingleton<ShopManager>.Instance;
        // GiveItem grants the subscription without going through the store and sets the start date
        // read next.
        shop.GiveItem(shop.FindItem("com.evmevan.crabwar.subscription.vip"));
        System.DateTime start = shop.VipPackShopItem.startDate.Value;
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Run("wait 2");
        Assert.True(MonoSingleton<ShopManager>.Instance.VipPackShopItem.IsActive);
        // The start date after the restart equals the one before, so it is loaded from the save
        // and not set anew.
        Assert.Equal(start, MonoSingleton<ShopManager>.Instance.VipPackShopItem.startDate.Value);
        Assert.Empty(Driver.Exceptions);
    }

    // Rules

    [Fact]
    public void FreeItemIsRefusedUnlessTheRowAllowsIt()
    {
        OpenShop();
        BuyPaidPack();
        // Temporal Flux costs nothing while no power is cooling down: its row shows N/A and buys nothing
        string flux = Shop + "perksListItemTemplate1/";
        // Counts OnShopItemPurchased calls, which shows whether a buy happened.
        int bought = 0;
        MonoSingleton<ShopManager>.Instance.OnShopItemPurchased += item => bought++;
        // With allowFreeItem unset, buy and then confirm on the zero-cost row buy nothing.
        Run("click " + flux + "buyWithGemButton");
        Run("click " + flux + "confirmWithGemButton");
        Assert.Equal(0, bought);

        // Allows free items on the row's component; the one second wait gives the row time to
        // update before the click.
        Driver.Find(flux).GetComponent<ShopMenuListItemWithDesc>().allowFreeItem = true;
        Run("wait 1");
        Run("click " + flux + "buyWithGemButton");
        // Now one buy click is enough, with no confirm step, and the pearls stay at 180 because
        // the item is free.
        Assert.Equal(1, bought);
        Assert.Equal(180, PlayerSystem.Instance.Gems);
    }

    [Fact]
    public void NotEnoughPearlsOffersTheSmallestCoveringPackAndTheBestValue()
    {
        GameDriver.Start();
        Run("wait 2");
        // best value by pearls per dollar is 14000; GemItems[2] (1200) is the most popular
        (int need, string first, string second, string secondLabel)[] cases =
        {
            (100, "180 Pearls", "1200 Pearls", "Best value"),
            (1300, "2500 Pearls", "1200 Pearls", "Best value"),
            (1000, "1200 Pearls", "14000 Pearls", "Most popular"),
            (20000, "14000 Pearls", "1200 Pearls", "Best value"),
        };
        // Cases: for need 1000 the first covering pack is 1200, which is normally the second
        // offer, so the second slot shows 14000 labelled Most popular; in the other cases 1200
        // fills the second slot as Best value.
        foreach (var c in cases)
        {
            // Called directly with 0 pearls, so only the amount decides which packs the popup
            // picks.
            MonoSingleton<UIManager>.Instance.ShowNotEnoughGemPopUp(c.need);
            string screen = Run("screen");
            Assert.Contains(NotEnough + "items0/descriptionText: " + c.first, screen);
            Assert.Contains(NotEnough + "items1/descriptionText: " + c.second, screen);
            Assert.Contains(NotEnough + "items1/nameText: " + c.secondLabel, screen);
        }
    }

    [Fact]
    public void GiveItemDoesWhatEachKindGives()
    {
        GameDriver.Start();
        Run("wait 2");
        ShopManager shop = MonoSingleton<ShopManager>.Instance;
        PowerUpManager powers = MonoSingleton<PowerUpManager>.Instance;

        // Each item kind is given with its quantity and checked in the system that holds it.
        shop.GiveItem(new ShopItem.ItemData { itemType = ShopItem.ItemType.InstantKill, quantity = 1 });
        Assert.True(powers.instantKillSpecialPowerUp.IsActive);
        shop.GiveItem(new ShopItem.ItemData { itemType = ShopItem.ItemType.Gems, quantity = 250 });
        Assert.Equal(250, PlayerSystem.Instance.Gems);
        shop.GiveItem(new ShopItem.ItemData { itemType = ShopItem.ItemType.SkillPoint, quantity = 3 });
        Assert.Equal(3, MonoSingleton<SkillManager>.Instance.SkillPoints);
        // Chests are compared with the count taken before, since the game may start with some.
        int chests = MonoSingleton<CoopManager>.Instance.ChestCount;
        shop.GiveItem(new ShopItem.ItemData { itemType = ShopItem.ItemType.Chest, quantity = 5 });
        Assert.Equal(chests + 5, MonoSingleton<CoopManager>.Instance.ChestCount);
        shop.GiveItem(new ShopItem.ItemData { itemType = ShopItem.ItemType.EvmevanCrab, quantity = 1 });
        Assert.False(SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab).IsLocked);
        shop.GiveItem(new ShopItem.ItemData { itemType = ShopItem.ItemType.MassiveGold, quantity = 1 });
        // Only that gold rose above zero is checked, after a one second wait.
        Run("wait 1");
        Assert.True(PlayerSystem.Instance.Gold.ToBigNumber() > BigNumber.ZERO);
        int progress = PlayerSystem.Instance.Progress;
        shop.GiveItem(new ShopItem.ItemData { itemType = ShopItem.ItemType.Charge, quantity = 1 });
        // A charge of quantity 1 moves progress 50 ahead within 15 seconds.
        Run("wait 15");
        Assert.Equal(progress + 50, PlayerSystem.Instance.Progress);
        // The ruler's mark of the meter reached stands at its meter (each step's marks go where the last step ended)
        tk2dTextMesh mark = System.Array.Find(UIManager.Instance.progressRuler.GetComponentsInChildren<tk2dTextMesh>(), m => m.text == progress + 50 + " M");
        // Expected y is (progress + 49) times distancePerProgress, to one decimal place; for
        // progress 10 and a distance of 2 that is 118.
        Assert.Equal((progress + 49) * GameManager.Instance.distancePerProgress, mark.transform.localPosition.y, 1);
        Assert.Empty(Driver.Exceptions);
    }
}
