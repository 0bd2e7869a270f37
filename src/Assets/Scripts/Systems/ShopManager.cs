/*
 * Builds the game's store catalog once, runs real-money purchases through IAPAgent and gem- or
 * gold-priced purchases against PlayerSystem balances, and hands each purchase's contents to the
 * game systems that own them. Load fills the catalog lists and an identifier-keyed dictionary,
 * then starts the IAP agent; the agent's init callback requests store products, and the product
 * results attach store data to catalog entries and gather owned products as unfulfilled items. The
 * isAgentInit and isProductRequested flags gate RequestItemPurchase and RestorePurchases, which
 * start whichever step is missing and show an error pop-up instead of going on. Successful store
 * purchases and restores go through GiveItem, which expands an item into ItemData entries and
 * grants each by type, then save the game and confirm the purchase with the store. The save-game
 * handler methods write and read the VIP subscription's start date and collected days as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopManager : MonoSingleton<ShopManager>, ISaveGameDataHandler
{
    /// <summary>
    /// Raised after a successful gem or gold purchase, after a successful store purchase, and once
    /// for each item granted while restoring purchases.
    /// </summary>
    public event Action<ShopItem> OnShopItemPurchased;
    /// <summary>
    /// Raised once at the end of a successful restore, after every valid product has been granted
    /// and before the final save.
    /// </summary>
    public event Action OnPurchasesRestored;
    /// <summary>
    /// Receives the UnfulfilledItems list object itself rather than a copy, so a listener that
    /// keeps the reference sees it cleared and refilled by the next successful product request.
    /// </summary>
    public event Action<List<ShopItem>> OnUnfulfilledItemsDetected;

    /// <summary>
    /// Slot for the caller's callback of the store purchase in progress. RequestItemPurchase and
    /// RequestItemConsume overwrite it, and PurchaseCompletedCallback calls it with the validation
    /// data on success and then clears it whatever the result.
    /// </summary>
    private Action<string[]> ItemPurchaseCompletedCallback;
    /// <summary>
    /// Caller's restore callback. It is called only after a successful restore finishes, and it is
    /// cleared without being called when the restore fails.
    /// </summary>
    private Action ItemRestoreCompletedCallback;

    /// <summary>
    /// Main shop list, built once in Load: four gem-priced perks followed by six real-money gem
    /// packs. It stays null until Load runs.
    /// </summary>
    public List<ShopItem> Items { get; private set; }
    /// <summary>
    /// Subset of Items whose itemData type is Gems, filled in the registration loop in Load.
    /// </summary>
    public List<GemShopItem> GemItems { get; private set; }
    /// <summary>
    /// Gem-priced offers. Their identifiers sit under an offer prefix, so they do not clash with
    /// the perk entries in Items even where the shortKey is the same.
    /// </summary>
    public List<ShopItem> OfferItems { get; private set; }
    /// <summary>
    /// Real-money chest packs. They are registered in the dictionary but are not part of Items.
    /// </summary>
    public List<ShopItem> ChestItems { get; private set; }

    /// <summary>
    /// Owned store products that passed CheckItemValidForPurchase on the last successful product
    /// request. Load replaces it with a new empty list on every call.
    /// </summary>
    public List<ShopItem> UnfulfilledItems { get; private set; }

    /// <summary>
    /// Lookup used by FindItem and by the store callbacks. It holds every catalog entry, including
    /// bundles, gem sets, skins and the two VIP entries that belong to no public list.
    /// Dictionary.Add throws on a duplicate key, so every identifier must be unique and each entry
    /// may be added only once.
    /// </summary>
    private Dictionary<string, ShopItem> itemsDictionary = new Dictionary<string, ShopItem>();

    /// <summary>
    /// Created on demand by CreateVIPSubscriptionShopItemIfNull. Load, GiveItem, GetSaveGameData
    /// and LoadSaveGameData all call it, so whichever of them runs first creates the item.
    /// </summary>
    public SubscriptionShopItem VipPackShopItem { get; private set; }
    /// <summary>
    /// Store entry with no itemData, created alongside the VIP item and reachable only through the
    /// dictionary.
    /// </summary>
    public ShopItem VipPackOriginalValueItem { get; private set; }

    /// <summary>
    /// Guards the one-time catalog build. Without it, a second Load would call Dictionary.Add again
    /// with the same identifiers and throw.
    /// </summary>
    private bool isItemsLoaded;
    /// <summary>
    /// Set to true only in InitCallback on SUCCESS, and never reset in this class.
    /// </summary>
    private bool isAgentInit;
    /// <summary>
    /// Set to true only when a product request succeeds. A failed request leaves it false, so the
    /// next purchase or restore attempt asks for products again.
    /// </summary>
    private bool isProductRequested;

    /// <summary>
    /// Only the catalog build is guarded. Resetting UnfulfilledItems, initialising the IAP agent
    /// and registering as the "Shop" save handler happen on every call.
    /// </summary>
    public void Load()
    {
        if (!isItemsLoaded)
        {
            // The first four entries are perks bought with gems (isIAP false), so
            // RequestItemPurchase charges PlayerSystem balances for them instead of going to the
            // store.
            Items = new List<ShopItem>();

            // Costs 100 gems and also carries specialPriceText and a description argument taken
            // from the power-up. enabledDelegate turns it off while the power-up is active and
            // until the player passes progress 30 or has prestiged: progress 25 with no prestige
            // gives false, progress 31 gives true if the power-up is idle.
            Items.Add(new DynamicDescriptionShopItem()
            {
                identifier = "com.evmevan.crabwar.massivegold",
                shortKey = "massivegold",
                isConsumable = true,
                isIAP = false,
                spriteName = "ui_shop_icon_01",
                currency = ShopItem.CurrencyType.Gem,
                price = 100d,
                itemType = ShopItem.ItemType.MassiveGold,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.MassiveGold,
                    quantity = 1
                },
                specialPriceText = Evmevan.Language.Get("ui_text_free", "Game"),
                enabledDelegate = () => !MonoSingleton<PowerUpManager>.Instance.massiveGoldSpecialPowerUp.IsActive &&
                        (PlayerSystem.Instance.Progress > 30 || PlayerSystem.Instance.PrestigeCount > 0),
                dynamicDescriptionDelegate = () => new object[] { MonoSingleton<PowerUpManager>.Instance.massiveGoldSpecialPowerUp.GetDescriptionDynamicValueString() },
                analyticsItemType = "Perks",
                analyticsItemId = "GoldenRay"
            });
            // The fixed price is 0, and dynamicPriceDelegate supplies the current cost from
            // PowerUpManager.CalculateResetCooldownCost. The item is available whenever its
            // power-up is not active, with no progress gate.
            Items.Add(new DynamicPriceShopItem()
            {
                identifier = "com.evmevan.crabwar.refreshskills",
                shortKey = "refreshskills",
                isConsumable = true,
                isIAP = false,
                spriteName = "ui_shop_icon_04",
                currency = ShopItem.CurrencyType.Gem,
                price = 0d,
                itemType = ShopItem.ItemType.RefreshSkills,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.RefreshSkills,
                    quantity = 1
                },
                specialPriceText = Evmevan.Language.Get("ui_text_na", "Game"),
                enabledDelegate = () => !MonoSingleton<PowerUpManager>.Instance.refreshSkillSpecialPowerUp.IsActive,
                dynamicPriceDelegate = () => MonoSingleton<PowerUpManager>.Instance.CalculateResetCooldownCost(),
                analyticsItemType = "Perks",
                analyticsItemId = "TemporalFlux"
            });
            // Same progress-or-prestige gate as the massive-gold perk, at a fixed 50 gems.
            Items.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.instantkill",
                shortKey = "instantkill",
                isConsumable = true,
                isIAP = false,
                spriteName = "ui_shop_icon_02",
                currency = ShopItem.CurrencyType.Gem,
                price = 50d,
                itemType = ShopItem.ItemType.InstantKill,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.InstantKill,
                    quantity = 1
                },
                enabledDelegate = () => !MonoSingleton<PowerUpManager>.Instance.instantKillSpecialPowerUp.IsActive &&
                        (PlayerSystem.Instance.Progress > 30 || PlayerSystem.Instance.PrestigeCount > 0),
                analyticsItemType = "Perks",
                analyticsItemId = "KillerCrab"
            });
            // Gated only on the auto-tap power-up not being active already.
            Items.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.autotap",
                shortKey = "autotap",
                isConsumable = true,
                isIAP = false,
                spriteName = "ui_shop_icon_03",
                currency = ShopItem.CurrencyType.Gem,
                price = 50d,
                itemType = ShopItem.ItemType.AutoTap,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.AutoTap,
                    quantity = 1
                },
                enabledDelegate = () => !MonoSingleton<PowerUpManager>.Instance.autoTapSpecialPowerUp.IsActive,
                analyticsItemType = "Perks",
                analyticsItemId = "TapperCrab"
            });

            // Gem packs are real-money store items. The price stays 0 here;
            // RequestIAPProductCompletedCallback attaches the store product when the store returns
            // this identifier. The gems granted come from the itemData quantity handled by
            // GiveItem, 180 for this pack.
            Items.Add(new GemShopItem()
            {
                identifier = "com.evmevan.crabwar.gems1",
                shortKey = "gems1",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_shop_pearl_01",
                analyticsItemType = "IAP",
                analyticsItemId = "gems1",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Gems,
                quantity = 180,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Gems,
                    quantity = 180
                }
            });
            Items.Add(new GemShopItem()
            {
                identifier = "com.evmevan.crabwar.gems2",
                shortKey = "gems2",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_shop_pearl_02",
                analyticsItemType = "IAP",
                analyticsItemId = "gems2",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Gems,
                quantity = 500,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Gems,
                    quantity = 500
                }
            });
            Items.Add(new GemShopItem()
            {
                identifier = "com.evmevan.crabwar.gems3",
                shortKey = "gems3",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_shop_pearl_03",
                analyticsItemType = "IAP",
                analyticsItemId = "gems3",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Gems,
                quantity = 1200,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Gems,
                    quantity = 1200
                }
            });
            Items.Add(new GemShopItem()
            {
                identifier = "com.evmevan.crabwar.gems4",
                shortKey = "gems4",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_shop_pearl_04",
                analyticsItemType = "IAP",
                analyticsItemId = "gems4",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Gems,
                quantity = 2500,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Gems,
                    quantity = 2500
                }
            });
            Items.Add(new GemShopItem()
            {
                identifier = "com.evmevan.crabwar.gems5",
                shortKey = "gems5",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_shop_pearl_05",
                analyticsItemType = "IAP",
                analyticsItemId = "gems5",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Gems,
                quantity = 6500,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Gems,
                    quantity = 6500
                }
            });
            // Largest pack at 14000 gems. Like the other five it must be a GemShopItem, because
            // GemItems is filled with an as-cast.
            Items.Add(new GemShopItem()
            {
                identifier = "com.evmevan.crabwar.gems6",
                shortKey = "gems6",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_shop_pearl_06",
                analyticsItemType = "IAP",
                analyticsItemId = "gems6",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Gems,
                quantity = 14000,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Gems,
                    quantity = 14000
                }
            });

            // Built after all ten Items entries exist, so the single loop below sees every one.
            GemItems = new List<GemShopItem>();

            // Registers each Items entry in the dictionary and collects the gem packs in the same
            // pass.
            for (int i = 0; i < Items.Count; i++)
            {
                itemsDictionary.Add(Items[i].identifier, Items[i]);
                // The filter tests itemData.itemType, not the outer itemType field, so the type
                // that decides what GiveItem grants also decides which list an item joins.
                if (Items[i].itemData.itemType == ShopItem.ItemType.Gems)
                {
                    // The as-cast yields null for a Gems-typed entry of any other class, and that
                    // null would be added to GemItems.
                    GemItems.Add(Items[i] as GemShopItem);
                }
            }

            // Three real-money chest packs granting 2, 5 and 12 chests through
            // CoopManager.AddChest.
            ChestItems = new List<ShopItem>();

            ChestItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.chests1",
                shortKey = "chests1",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_iap_conch_01",
                analyticsItemType = "IAP",
                analyticsItemId = "chests1",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Chest,
                quantity = 2,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Chest,
                    quantity = 2
                }
            });
            ChestItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.chests2",
                shortKey = "chests2",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_iap_conch_02",
                analyticsItemType = "IAP",
                analyticsItemId = "chests2",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Chest,
                quantity = 5,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Chest,
                    quantity = 5
                }
            });
            ChestItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.chests3",
                shortKey = "chests3",
                isConsumable = true,
                isIAP = true,
                spriteName = "ui_iap_conch_03",
                analyticsItemType = "IAP",
                analyticsItemId = "chests3",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemType = ShopItem.ItemType.Chest,
                quantity = 12,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Chest,
                    quantity = 12
                }
            });
            
            // Chest packs are registered separately because they are not part of Items.
            for (int i = 0; i < ChestItems.Count; i++)
            {
                itemsDictionary.Add(ChestItems[i].identifier, ChestItems[i]);
            }


            // Offers reuse perk effects at their own prices, for example auto-tap at 25 gems here
            // against 50 in Items.
            OfferItems = new List<ShopItem>();
            // Unlike the massive-gold perk in Items, this offer has no enabledDelegate.
            OfferItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.offer.massivegold",
                shortKey = "massivegold",
                isConsumable = true,
                isIAP = false,
                currency = ShopItem.CurrencyType.Gem,
                price = 50d,
                itemType = ShopItem.ItemType.MassiveGold,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.MassiveGold,
                    quantity = 1
                },
                analyticsItemType = "Offers",
                analyticsItemId = "GoldenRay"
            });
            OfferItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.offer.autotap",
                shortKey = "autotap",
                isConsumable = true,
                isIAP = false,
                currency = ShopItem.CurrencyType.Gem,
                price = 25d,
                itemType = ShopItem.ItemType.AutoTap,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.AutoTap,
                    quantity = 1
                },
                enabledDelegate = () => !MonoSingleton<PowerUpManager>.Instance.autoTapSpecialPowerUp.IsActive,
                analyticsItemType = "Offers",
                analyticsItemId = "TapperCrab"
            });
            // Turned off only when the gold boost is super-active and more than 3600 of its
            // DurationRemaining is left. Super-active with 4000 left gives false; super-active
            // with 3000 left, or not super-active at all, gives true.
            OfferItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.offer.ultimategoldboost",
                shortKey = "ultimategoldboost",
                isConsumable = true,
                isIAP = false,
                currency = ShopItem.CurrencyType.Gem,
                price = 100d,
                itemType = ShopItem.ItemType.UltimateGoldBoost,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.UltimateGoldBoost,
                    quantity = 1
                },
                enabledDelegate = () => !(MonoSingleton<PowerUpManager>.Instance.monsterGoldBoostSpecialPowerUp.IsSuperActive &&
                        MonoSingleton<PowerUpManager>.Instance.monsterGoldBoostSpecialPowerUp.DurationRemaining > 3600f),
                analyticsItemType = "Offers",
                analyticsItemId = "ClawOfMidas"
            });
            // Needs progress of at least 600 and a game mode other than Special_DailyDungeon or
            // Tournament_Disconnected. All three conditions must hold.
            OfferItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.offer.charge",
                shortKey = "charge",
                isConsumable = true,
                isIAP = false,
                currency = ShopItem.CurrencyType.Gem,
                price = 250d,
                itemType = ShopItem.ItemType.Charge,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Charge,
                    quantity = 1
                },
                enabledDelegate = () => PlayerSystem.Instance.Progress >= 600 &&
                        MonoSingleton<GameManager>.Instance.CurrentGameMode != GameManager.GameMode.Special_DailyDungeon &&
                        MonoSingleton<GameManager>.Instance.CurrentGameMode != GameManager.GameMode.Tournament_Disconnected,
                analyticsItemType = "Offers",
                analyticsItemId = "ChargerCrab"
            });
            // Becomes available only once PrestigeCount is above zero.
            OfferItems.Add(new ShopItem()
            {
                identifier = "com.evmevan.crabwar.offer.allpowers",
                shortKey = "allpowers",
                isConsumable = true,
                isIAP = false,
                currency = ShopItem.CurrencyType.Gem,
                price = 75d,
                itemType = ShopItem.ItemType.AllPowers,
                quantity = 1,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.AllPowers,
                    quantity = 1
                },
                enabledDelegate = () => PlayerSystem.Instance.PrestigeCount > 0,
                analyticsItemType = "Offers",
                analyticsItemId = "AbilityBurst"
            });

            // Offers go into the same dictionary, and their distinct identifiers keep Add from
            // clashing with the perks.
            for (int i = 0; i < OfferItems.Count; i++)
            {
                itemsDictionary.Add(OfferItems[i].identifier, OfferItems[i]);
            }


            {
                // Non-consumable bundle of the special creature plus 180 gems.
                // CheckItemValidForPurchase accepts it only while that creature slot is still
                // locked. bundledItemTypes, bundledItemQuantity and bundledItemData describe the
                // same contents, so keep all three in step when editing.
                ShopItem item = new BundleShopItem()
                {
                    identifier = "com.evmevan.crabwar.bundle.evmevancrab",
                    shortKey = "evmevancrab",
                    isConsumable = false,
                    isIAP = true,
                    currency = ShopItem.CurrencyType.RealMoney,
                    price = 0d,
                    itemType = ShopItem.ItemType.Bundle,
                    quantity = 1,
                    bundledItemTypes = new ShopItem.ItemType[] { ShopItem.ItemType.EvmevanCrab, ShopItem.ItemType.Gems },
                    bundledItemQuantity = new int[] { 1, 180 },
                    bundledItemData = new ShopItem.ItemData[]
                    {
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.EvmevanCrab, quantity = 1 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Gems, quantity = 180 },
                    },
                    analyticsItemType = "Special",
                    analyticsItemId = "EvmevanPack"
                };
                // Each bundle sits in its own brace block so the local name item can be reused.
                // Bundles are dictionary-only and belong to no list.
                itemsDictionary.Add(item.identifier, item);
            }
            {
                // Consumable, so it passes the validity check every time. Granting it adds 2500
                // gems and then runs the crystal branch five times, acquiring five random new
                // crystals.
                ShopItem item = new BundleShopItem()
                {
                    identifier = "com.evmevan.crabwar.bundle.pearlvaluepack",
                    shortKey = "pearlvaluepack",
                    isConsumable = true,
                    isIAP = true,
                    currency = ShopItem.CurrencyType.RealMoney,
                    price = 0d,
                    itemType = ShopItem.ItemType.Bundle,
                    quantity = 1,
                    bundledItemTypes = new ShopItem.ItemType[] { ShopItem.ItemType.Gems, ShopItem.ItemType.Crystals },
                    bundledItemQuantity = new int[] { 2500, 5 },
                    bundledItemData = new ShopItem.ItemData[]
                    {
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Gems, quantity = 2500 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Crystals, quantity = 5 },
                    },
                    analyticsItemType = "Special",
                    analyticsItemId = "PearlValuePack"
                };
                itemsDictionary.Add(item.identifier, item);
            }
            {
                // 2500 gems plus one of every garnet crystal, through the GarnetGemFullSet branch
                // of GiveItem.
                ShopItem item = new BundleShopItem()
                {
                    identifier = "com.evmevan.crabwar.bundle.garnetgemspack",
                    shortKey = "garnetgempack",
                    isConsumable = true,
                    isIAP = true,
                    currency = ShopItem.CurrencyType.RealMoney,
                    price = 0d,
                    itemType = ShopItem.ItemType.Bundle,
                    quantity = 1,
                    bundledItemTypes = new ShopItem.ItemType[] { ShopItem.ItemType.Gems, ShopItem.ItemType.GarnetGemFullSet },
                    bundledItemQuantity = new int[] { 2500, 1 },
                    bundledItemData = new ShopItem.ItemData[]
                    {
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Gems, quantity = 2500 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.GarnetGemFullSet, quantity = 1 },
                    },
                    analyticsItemType = "Special",
                    analyticsItemId = "GarnetGemsPack"
                };
                itemsDictionary.Add(item.identifier, item);
            }


            // Run here so the two VIP entries join the dictionary during the one-time build. If a
            // save was loaded before Load, the VIP item already exists and this call does nothing,
            // which avoids adding the keys twice.
            CreateVIPSubscriptionShopItemIfNull();

            // The gem-set entries set only itemData, with no outer itemType, price or quantity.
            // Each grants one full set of its crystal type.
            itemsDictionary.Add("com.evmevan.crabwar.amethystgemset", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.amethystgemset",
                shortKey = "amethystgemset",
                isConsumable = true,
                isIAP = true,
                currency = ShopItem.CurrencyType.RealMoney,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.AmethystGemFullSet,
                    quantity = 1
                },
                analyticsItemType = "Special",
                analyticsItemId = "AmethystGemSet"
            });

            itemsDictionary.Add("com.evmevan.crabwar.emeraldgemset", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.emeraldgemset",
                shortKey = "emeraldgemset",
                isConsumable = true,
                isIAP = true,
                currency = ShopItem.CurrencyType.RealMoney,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.EmeraldGemFullSet,
                    quantity = 1
                },
                analyticsItemType = "Special",
                analyticsItemId = "EmeraldGemSet"
            });

            itemsDictionary.Add("com.evmevan.crabwar.garnetgemset", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.garnetgemset",
                shortKey = "garnetgemset",
                isConsumable = true,
                isIAP = true,
                currency = ShopItem.CurrencyType.RealMoney,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.GarnetGemFullSet,
                    quantity = 1
                },
                analyticsItemType = "Special",
                analyticsItemId = "GarnetGemSet"
            });

            // Grants 2 event chests through CoopManager.AddEventChest.
            itemsDictionary.Add("com.evmevan.crabwar.eventchest", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.eventchest",
                shortKey = "eventchest",
                isConsumable = true,
                isIAP = true,
                analyticsItemType = "Special",
                analyticsItemId = "LegendaryChest",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.EventChest,
                    quantity = 2
                }
            });

            {
                // Grants five kinds of reward: 6000 gems, 50 random new crystals, 80 skill points,
                // 6 event chests and 20 chests.
                ShopItem item = new BundleShopItem()
                {
                    identifier = "com.evmevan.crabwar.bundle.xmas",
                    shortKey = "xmasbundle",
                    isConsumable = true,
                    isIAP = true,
                    currency = ShopItem.CurrencyType.RealMoney,
                    price = 0d,
                    itemType = ShopItem.ItemType.Bundle,
                    quantity = 1,
                    bundledItemTypes = new ShopItem.ItemType[] { ShopItem.ItemType.Gems, ShopItem.ItemType.Crystals, ShopItem.ItemType.SkillPoint, ShopItem.ItemType.EventChest, ShopItem.ItemType.Chest },
                    bundledItemQuantity = new int[] { 6000, 50, 80, 6, 20 },
                    bundledItemData = new ShopItem.ItemData[]
                    {
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Gems, quantity =  6000},
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Crystals, quantity =  50 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.SkillPoint, quantity = 80},
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.EventChest, quantity = 6 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Chest, quantity = 20 },
                    },
                    analyticsItemType = "Special",
                    analyticsItemId = "XmasSuperBundle"
                };
                itemsDictionary.Add(item.identifier, item);
            }

            {
                // Same contents as the bundle above under a separate identifier and analytics id,
                // so buying either grants identical rewards.
                ShopItem item = new BundleShopItem()
                {
                    identifier = "com.evmevan.crabwar.bundle.xmasoriginal",
                    shortKey = "xmasoribundle",
                    isConsumable = true,
                    isIAP = true,
                    currency = ShopItem.CurrencyType.RealMoney,
                    price = 0d,
                    itemType = ShopItem.ItemType.Bundle,
                    quantity = 1,
                    bundledItemTypes = new ShopItem.ItemType[] { ShopItem.ItemType.Gems, ShopItem.ItemType.Crystals, ShopItem.ItemType.SkillPoint, ShopItem.ItemType.EventChest, ShopItem.ItemType.Chest },
                    bundledItemQuantity = new int[] { 6000, 50, 80, 6, 20 },
                    bundledItemData = new ShopItem.ItemData[]
                    {
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Gems, quantity =  6000},
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Crystals, quantity =  50 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.SkillPoint, quantity = 80},
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.EventChest, quantity = 6 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Chest, quantity = 20 },
                    },
                    analyticsItemType = "Special",
                    analyticsItemId = "XmasOriginalBundle"
                };
                itemsDictionary.Add(item.identifier, item);
            }

            // Skins are non-consumable. CheckItemValidForPurchase rejects them once
            // HasSpecialSkins reports the skin as owned, which stops restores and unfulfilled
            // detection from granting them again.
            itemsDictionary.Add("com.evmevan.crabwar.skin.xmas2018_iap1", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.skin.xmas2018_iap1",
                shortKey = "skin_xmas2018_iap1",
                isConsumable = false,
                isIAP = true,
                analyticsItemType = "Skin",
                analyticsItemId = "XMAS2018_IAP1",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Skin_XMAS2018_IAP1,
                    quantity = 1
                }
            });

            itemsDictionary.Add("com.evmevan.crabwar.skin.xmas2018_iap2", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.skin.xmas2018_iap2",
                shortKey = "skin_xmas2018_iap2",
                isConsumable = false,
                isIAP = true,
                analyticsItemType = "Skin",
                analyticsItemId = "XMAS2018_IAP2",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Skin_XMAS2018_IAP2,
                    quantity = 1
                }
            });

            itemsDictionary.Add("com.evmevan.crabwar.skin.xmas2018_iap3", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.skin.xmas2018_iap3",
                shortKey = "skin_xmas2018_iap3",
                isConsumable = false,
                isIAP = true,
                analyticsItemType = "Skin",
                analyticsItemId = "XMAS2018_IAP3",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Skin_XMAS2018_IAP3,
                    quantity = 1
                }
            });

            itemsDictionary.Add("com.evmevan.crabwar.skin.cny2019_iap1", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.skin.cny2019_iap1",
                shortKey = "skin_cny2019_iap1",
                isConsumable = false,
                isIAP = true,
                analyticsItemType = "Skin",
                analyticsItemId = "CNY2019_IAP1",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Skin_CNY2019_IAP1,
                    quantity = 1
                }
            });

            itemsDictionary.Add("com.evmevan.crabwar.skin.cny2019_iap2", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.skin.cny2019_iap2",
                shortKey = "skin_cny2019_iap2",
                isConsumable = false,
                isIAP = true,
                analyticsItemType = "Skin",
                analyticsItemId = "CNY2019_IAP2",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Skin_CNY2019_IAP2,
                    quantity = 1
                }
            });

            itemsDictionary.Add("com.evmevan.crabwar.skin.cny2019_iap3", new ShopItem()
            {
                identifier = "com.evmevan.crabwar.skin.cny2019_iap3",
                shortKey = "skin_cny2019_iap3",
                isConsumable = false,
                isIAP = true,
                analyticsItemType = "Skin",
                analyticsItemId = "CNY2019_IAP3",
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Skin_CNY2019_IAP3,
                    quantity = 1
                }
            });




            {
                // Same five-part contents and quantities as the two bundles above, under its own
                // identifier.
                ShopItem item = new BundleShopItem()
                {
                    identifier = "com.evmevan.crabwar.bundle.cny",
                    shortKey = "cnybundle",
                    isConsumable = true,
                    isIAP = true,
                    currency = ShopItem.CurrencyType.RealMoney,
                    price = 0d,
                    itemType = ShopItem.ItemType.Bundle,
                    quantity = 1,
                    bundledItemTypes = new ShopItem.ItemType[] { ShopItem.ItemType.Gems, ShopItem.ItemType.Crystals, ShopItem.ItemType.SkillPoint, ShopItem.ItemType.EventChest, ShopItem.ItemType.Chest },
                    bundledItemQuantity = new int[] { 6000, 50, 80, 6, 20 },
                    bundledItemData = new ShopItem.ItemData[]
                    {
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Gems, quantity =  6000},
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Crystals, quantity =  50 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.SkillPoint, quantity = 80},
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.EventChest, quantity = 6 },
                        new ShopItem.ItemData() { itemType = ShopItem.ItemType.Chest, quantity = 20 },
                    },
                    analyticsItemType = "Special",
                    analyticsItemId = "CnySuperBundle"
                };
                itemsDictionary.Add(item.identifier, item);
            }

            // Set only after every entry has been added, so later Load calls skip the whole build.
            isItemsLoaded = true;
        }

        // A new list on every Load. A listener still holding the previous list keeps the old
        // object.
        UnfulfilledItems = new List<ShopItem>();

        // On the first call this starts the agent. Once the agent is ready, it goes straight to
        // InitCallback with SUCCESS, which requests products only if they have not been loaded
        // yet.
        InitIAPAgent();
        // Registers under the "Shop" key on every Load call.
        SaveGameSystem.Instance.RegisterSaveGameData("Shop", this);
    }

    /// <summary>
    /// Creates the VIP item and its original-value companion together and adds both to the
    /// dictionary. The null check makes this a no-op after the first call.
    /// </summary>
    private void CreateVIPSubscriptionShopItemIfNull()
    {
        if (VipPackShopItem == null)
        {
            // Subscription item whose itemData grants VipSubscription, which GiveItem turns into
            // VipPackShopItem.Activate.
            VipPackShopItem = new SubscriptionShopItem()
            {
                identifier = "com.evmevan.crabwar.subscription.vip",
                shortKey = "vipsubscription",
                isConsumable = true,
                isIAP = true,
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
                itemData = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.VipSubscription,
                    quantity = 1,
                },
                analyticsItemType = "Subscription",
                analyticsItemId = "VipSubscription"
            };
            // Fifteen daily entries of 250 gems each, 3750 gems across the whole array.
            VipPackShopItem.dailyItems = new ShopItem.ItemData[15];
            for (int i = 0; i < VipPackShopItem.dailyItems.Length; i++)
            {
                VipPackShopItem.dailyItems[i] = new ShopItem.ItemData()
                {
                    itemType = ShopItem.ItemType.Gems,
                    quantity = 250,
                };
            }
            // Has the same shortKey as the subscription item but no itemData.
            VipPackOriginalValueItem = new ShopItem()
            {
                identifier = "com.evmevan.crabwar.subscription.viporiginal",
                shortKey = "vipsubscription",
                isConsumable = true,
                isIAP = true,
                currency = ShopItem.CurrencyType.RealMoney,
                price = 0d,
            };

            // These Add calls run only inside the null check. Without it, a second call would
            // throw on the duplicate keys.
            itemsDictionary.Add(VipPackShopItem.identifier, VipPackShopItem);
            itemsDictionary.Add(VipPackOriginalValueItem.identifier, VipPackOriginalValueItem);
        }
    }

    /// <summary>
    /// Either starts the agent or, once it is up, replays the success path so that products still
    /// get requested.
    /// </summary>
    private void InitIAPAgent()
    {
        if (!isAgentInit)
        {
            // init reports back asynchronously through InitCallback.
            IAPAgent.Instance.init(InitCallback);
        }
        else
        {
            // Called directly with SUCCESS and an empty error, because the agent is already
            // initialised.
            InitCallback(IAPCode.SUCCESS, string.Empty);
        }
    }

    /// <summary>
    /// Only SUCCESS changes state. Any other code leaves isAgentInit false, so the next purchase or
    /// restore attempt calls init again.
    /// </summary>
    private void InitCallback(IAPCode _result, string _error)
    {
        switch (_result)
        {
            case IAPCode.SUCCESS:
                isAgentInit = true;
                if (!isProductRequested)
                {
                    LoadIAPProducts();
                }
                break;
            case IAPCode.PLUGIN_ERROR_MSG:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Asks the store for products unless a previous request already succeeded. The result arrives
    /// in RequestIAPProductCompletedCallback.
    /// </summary>
    private void LoadIAPProducts()
    {
        if (!isProductRequested)
        {
            IAPAgent.Instance.requestIAPProduct(RequestIAPProductCompletedCallback);
        }
    }

    /// <summary>
    /// On success it marks products as loaded, attaches store data to known items and rebuilds
    /// UnfulfilledItems from the products the store reports as owned. Any other code changes
    /// nothing, so the flag stays false and a later request is possible.
    /// </summary>
    private void RequestIAPProductCompletedCallback(IAPCode _result, string _error, List<IAPProduct> _listOfProduct, List<IAPVerifiedProduct> _listOfOwnItems)
    {
        IAPCode code = _result;

        switch (code)
        {
            case IAPCode.SUCCESS:
                // Set before the product list is processed, so a purchase requested from inside a
                // listener fired below already counts products as loaded.
                isProductRequested = true;
                {
                    // Store products whose id is not in the dictionary are skipped. Catalog items
                    // with no matching product keep whatever product data they already had.
                    foreach (var product in _listOfProduct)
                    {
                        if (itemsDictionary.ContainsKey(product.m_id))
                        {
                            itemsDictionary[product.m_id].SetIAPProduct(product);
                        }
                    }

                    // The list is cleared in place instead of replaced, so the object passed to
                    // OnUnfulfilledItemsDetected stays the same one.
                    UnfulfilledItems.Clear();

                    if (_listOfOwnItems != null)
                    {
                        for (int i = 0; i < _listOfOwnItems.Count; i++)
                        {
                            // Owned ids unknown to the catalog give null and are dropped.
                            // Consumables always pass the check; non-consumables pass only if the
                            // game does not already grant what they contain.
                            ShopItem shopItem = FindItem(_listOfOwnItems[i].productId);
                            if (shopItem != null && CheckItemValidForPurchase(shopItem))
                            {
                                UnfulfilledItems.Add(shopItem);
                            }
                        }

                        // Fired only when at least one owned product qualified and some listener
                        // is subscribed.
                        if (UnfulfilledItems.Count > 0 && OnUnfulfilledItemsDetected != null)
                        {
                            OnUnfulfilledItemsDetected(UnfulfilledItems);
                        }
                    }
                }
                break;
            case IAPCode.PLUGIN_ERROR_MSG:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Store items go to IAPAgent and complete later in PurchaseCompletedCallback. Gem and gold
    /// items are charged and granted immediately, within this call.
    /// </summary>
    public void RequestItemPurchase(ShopItem item, string userId, System.Action<string[]> callback)
    {
        if (item.isIAP)
        {
            // With no network the store is not contacted and only the internet pop-up is shown.
            // The callback is not called.
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED);
                return;
            }

            // Starts initialisation and reports an error for this attempt, so the player has to
            // retry once init succeeds.
            if (!isAgentInit)
            {
                InitIAPAgent();
                MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
                return;
            }

            // Same pattern for products: start the request, show an error, and leave the retry to
            // the player.
            if (!isProductRequested)
            {
                LoadIAPProducts();
                MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
                return;
            }

            // Stored only once every precondition has passed, so a refused attempt does not
            // replace a pending callback.
            ItemPurchaseCompletedCallback = callback;

            // The overlay stays up until PurchaseCompletedCallback hides it, whatever the result.
            MonoSingleton<UIManager>.Instance.ShowProcessingOverlay();
            IAPAgent.Instance.setUserId(userId);
            // The store is addressed by the full identifier, the same string used as the
            // dictionary key.
            IAPAgent.Instance.purchaseItem(item.identifier, PurchaseCompletedCallback);
        }
        else
        {
            // A gem purchase needs the price to fit both the displayed and the actual gem balance,
            // and it deducts from both. With price 50, Gems 60 and DisplayedGems 40 nothing
            // happens; a refused purchase calls neither the callback nor the event.
            if (item.currency == ShopItem.CurrencyType.Gem)
            {
                if (item.Price <= PlayerSystem.Instance.DisplayedGems && item.Price <= PlayerSystem.Instance.Gems)
                {
                    // The price is negated and converted with Convert.ToInt32, which rounds to the
                    // nearest integer, so a price of 50 gives AddGems(-50).
                    PlayerSystem.Instance.AddGems(Convert.ToInt32(-item.Price));
                    PlayerSystem.Instance.AddDisplayedGems(Convert.ToInt32(-item.Price));
                    GiveItem(item);

                    if (callback != null)
                    {
                        // null because in-game purchases have no store validation data.
                        callback(null);
                    }

                    if (OnShopItemPurchased != null)
                    {
                        OnShopItemPurchased(item);
                    }
                }
            }
            else
            {
                // Gold price checks compare first with DisplayedGold and then with the actual gold
                // converted by ToBigNumber, and the same negated price goes to both AddGold calls.
                // A non-IAP item priced in any other currency falls through and does nothing.
                if (item.currency == ShopItem.CurrencyType.Gold && item.Price <= PlayerSystem.Instance.DisplayedGold)
                {
                    if (item.Price <= PlayerSystem.Instance.Gold.ToBigNumber())
                    {
                        PlayerSystem.Instance.AddGold(-item.Price);
                        PlayerSystem.Instance.AddDisplayedGold(-item.Price);
                        GiveItem(item);

                        if (callback != null)
                        {
                            callback(null);
                        }

                        if (OnShopItemPurchased != null)
                        {
                            OnShopItemPurchased(item);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// On SUCCESS it grants the item, saves, confirms with the store, then notifies the stored
    /// callback and the event, in that order. Other codes show a pop-up and grant nothing.
    /// </summary>
    void PurchaseCompletedCallback(IAPCode _result, string _message, IAPVerifiedProduct verifiedProduct)
    {
        switch (_result)
        {
            case IAPCode.SUCCESS:
                if (itemsDictionary.ContainsKey(verifiedProduct.productId))
                {
                    GiveItem(itemsDictionary[verifiedProduct.productId]);
                }
                // Saving comes before ConfirmItemPurchase, so the grant is written to the save
                // before the store is told the purchase is done.
                MonoSingleton<GameManager>.Instance.SaveGame(true);

                ConfirmItemPurchase(itemsDictionary[verifiedProduct.productId]);
                if (ItemPurchaseCompletedCallback != null)
                {
                    // Passes the verified product's validationData to the caller that started the
                    // purchase.
                    ItemPurchaseCompletedCallback(verifiedProduct.validationData);
                }

                if (OnShopItemPurchased != null)
                {
                    OnShopItemPurchased(itemsDictionary[verifiedProduct.productId]);
                }
                break;
            // Connection failures get the dedicated internet pop-up instead of the generic error
            // code pop-up.
            case IAPCode.INTERNET_CONNECTION:
                MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED);
                break;
            default:
                // Every other code shows its numeric value in the error pop-up and logs the
                // message as a warning.
                MonoSingleton<UIManager>.Instance.DisplayErrorCodePopUp(string.Empty, string.Empty, (int)_result);
                UnityEngine.Debug.LogWarningFormat("PurchaseCompletedCallback {0} : {1}", _result.ToString(), _message);
                break;
        }

        // Runs for every result, so the stored callback is dropped and the overlay hidden whether
        // the purchase succeeded or failed.
        ItemPurchaseCompletedCallback = null;
        MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
    }

    /// <summary>
    /// Acts only on items that are both consumable and IAP. The callback goes into the same slot
    /// RequestItemPurchase uses, and this method never calls it itself.
    /// </summary>
    public void RequestItemConsume(ShopItem item, System.Action<string[]> callback)
    {
        if (item.isConsumable && item.isIAP)
        {
            ItemPurchaseCompletedCallback = callback;
            IAPAgent.Instance.confirmPurchase(item.identifier);
        }
    }

    /// <summary>
    /// In-game currency items have no store purchase to confirm, so only IAP items reach the agent.
    /// </summary>
    public void ConfirmItemPurchase(ShopItem item)
    {
        if (item.isIAP)
        {
            IAPAgent.Instance.confirmPurchase(item.identifier);
        }
    }

    /// <summary>
    /// Grants an item by expanding it through GetItemData and granting each ItemData in array
    /// order, so a bundle's parts are applied one after another.
    /// </summary>
    public void GiveItem(ShopItem item)
    {
        ShopItem.ItemData[] itemData = item.GetItemData();
        for (int i = 0; i < itemData.Length; i++)
        {
            GiveItem(itemData[i]);
        }
    }

    /// <summary>
    /// Grants one ItemData by its type. Quantity is used only for Gems, Crystals, Chest, EventChest
    /// and SkillPoint; power-ups, unlocks and skins apply once whatever the quantity. A type with
    /// no case here, such as Bundle itself, grants nothing.
    /// </summary>
    public void GiveItem(ShopItem.ItemData itemData)
    {
        ShopItem.ItemType type = itemData.itemType;
        int quantity = itemData.quantity;
        switch (type)
        {
            case ShopItem.ItemType.MassiveGold:
                MonoSingleton<PowerUpManager>.Instance.massiveGoldSpecialPowerUp.Activate();
                break;
            case ShopItem.ItemType.InstantKill:
                MonoSingleton<PowerUpManager>.Instance.instantKillSpecialPowerUp.Activate();
                break;
            case ShopItem.ItemType.RefreshSkills:
                MonoSingleton<PowerUpManager>.Instance.refreshSkillSpecialPowerUp.Activate();
                break;
            case ShopItem.ItemType.AutoTap:
                MonoSingleton<PowerUpManager>.Instance.autoTapSpecialPowerUp.Activate();
                break;
            case ShopItem.ItemType.Gems:
                PlayerSystem.Instance.AddGems(quantity);
                break;
            // The boost is deactivated if running, set to level 2 and activated again, so buying
            // it restarts the power-up at level 2.
            case ShopItem.ItemType.UltimateGoldBoost:
                {
                    PowerUp powerUp = MonoSingleton<PowerUpManager>.Instance.monsterGoldBoostSpecialPowerUp;
                    if (powerUp.IsActive)
                    {
                        powerUp.Deactivate();
                    }
                    powerUp.level = 2;
                    powerUp.Activate();
                }
                break;
            // The newly-acquired crystal list is reset first, then one random new crystal is drawn
            // and acquired per unit. Quantity 5 gives five draws.
            case ShopItem.ItemType.Crystals:
                MonoSingleton<CrystalManager>.Instance.ResetNewAcquiredCrystals();
                for (int i = 0; i < quantity; i++)
                {
                    CrystalData crystalData = MonoSingleton<CrystalManager>.Instance.GetRandomNewCrystal();
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal(crystalData);
                }
                break;
            case ShopItem.ItemType.Charge:
                MonoSingleton<GameManager>.Instance.Charge();
                break;
            // Calls GameManager.Prestige with false.
            case ShopItem.ItemType.PrestigeNoReset:
                MonoSingleton<GameManager>.Instance.Prestige(false);
                break;
            case ShopItem.ItemType.AllPowers:
                MonoSingleton<PowerUpManager>.Instance.StackableActivateAllPowerUps();
                break;
            case ShopItem.ItemType.EvmevanCrab:
                SpecialCreatureSystem.Instance.UnlockCreatureSlot(SpecialCreatureSystem.CreatureType.EvmevanCrab);
                break;
            // Builds one CrystalData for each garnet crystal, copying its index with a count of 1,
            // and acquires them all in a single call.
            case ShopItem.ItemType.GarnetGemFullSet:
                {
                    CrystalData[] crystalsData = MonoSingleton<CrystalManager>.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Garnet);
                    CrystalData[] pack = new CrystalData[crystalsData.Length];
                    for (int i = 0; i < crystalsData.Length; i++)
                    {
                        pack[i] = new CrystalData();
                        pack[i].crystalIndex = crystalsData[i].crystalIndex;
                        pack[i].crystalCount = (ObscuredInt)1;
                    }
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal(pack);
                }
                break;
            // The VIP item is created first in case nothing else has created it yet. Activation
            // uses the server UTC time from TimeManager, not the device clock.
            case ShopItem.ItemType.VipSubscription:
                CreateVIPSubscriptionShopItemIfNull();
                VipPackShopItem.Activate(MonoSingleton<TimeManager>.Instance.ServerUtcTime);
                break;
            // Quantity is the number of chests, for example 12 for the third chest pack.
            case ShopItem.ItemType.Chest:
                MonoSingleton<CoopManager>.Instance.AddChest(quantity);
                break;
            case ShopItem.ItemType.AmethystGemFullSet:
                {
                    CrystalData[] crystalsData = MonoSingleton<CrystalManager>.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Amethyst);
                    CrystalData[] pack = new CrystalData[crystalsData.Length];
                    for (int i = 0; i < crystalsData.Length; i++)
                    {
                        pack[i] = new CrystalData();
                        pack[i].crystalIndex = crystalsData[i].crystalIndex;
                        pack[i].crystalCount = (ObscuredInt)1;
                    }
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal(pack);
                }
                break;
            case ShopItem.ItemType.EmeraldGemFullSet:
                {
                    CrystalData[] crystalsData = MonoSingleton<CrystalManager>.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Emerald);
                    CrystalData[] pack = new CrystalData[crystalsData.Length];
                    for (int i = 0; i < crystalsData.Length; i++)
                    {
                        pack[i] = new CrystalData();
                        pack[i].crystalIndex = crystalsData[i].crystalIndex;
                        pack[i].crystalCount = (ObscuredInt)1;
                    }
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal(pack);
                }
                break;
            case ShopItem.ItemType.EventChest:
                MonoSingleton<CoopManager>.Instance.AddEventChest(quantity);
                break;
            case ShopItem.ItemType.Skin_CNY2019_IAP1:
                SpecialCreatureSystem.Instance.UnlockSpecialSkins("CNY2019_IAP1");
                break;
            case ShopItem.ItemType.Skin_CNY2019_IAP2:
                SpecialCreatureSystem.Instance.UnlockSpecialSkins("CNY2019_IAP2");
                break;
            case ShopItem.ItemType.Skin_CNY2019_IAP3:
                SpecialCreatureSystem.Instance.UnlockSpecialSkins("CNY2019_IAP3");
                break;
            case ShopItem.ItemType.SkillPoint:
                MonoSingleton<SkillManager>.Instance.AddSkillPoints(quantity);
                break;

            case ShopItem.ItemType.Skin_XMAS2018_IAP1:
                SpecialCreatureSystem.Instance.UnlockSpecialSkins("XMAS2018_IAP1");
                break;
            case ShopItem.ItemType.Skin_XMAS2018_IAP2:
                SpecialCreatureSystem.Instance.UnlockSpecialSkins("XMAS2018_IAP2");
                break;
            case ShopItem.ItemType.Skin_XMAS2018_IAP3:
                SpecialCreatureSystem.Instance.UnlockSpecialSkins("XMAS2018_IAP3");
                break;
        }
    }

    /// <summary>
    /// Returns null for identifiers that are not in the dictionary. The store callbacks use this to
    /// ignore unknown products.
    /// </summary>
    public ShopItem FindItem(string identifier)
    {
        if (itemsDictionary.ContainsKey(identifier))
        {
            return itemsDictionary[identifier];
        }

        return null;
    }

    /// <summary>
    /// Uses the same gates as store purchases: missing init or products starts that step, shows an
    /// error and returns without storing the callback.
    /// </summary>
    public void RestorePurchases(Action callback)
    {
        if (!isAgentInit)
        {
            InitIAPAgent();
            MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
            return;
        }

        if (!isProductRequested)
        {
            LoadIAPProducts();
            MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
            return;
        }
        // Stored before the overlay and the agent call. It is cleared either in the failure branch
        // of the completion callback or at the end of the coroutine.
        ItemRestoreCompletedCallback = callback;
        MonoSingleton<UIManager>.Instance.ShowProcessingOverlay();
        IAPAgent.Instance.restorePurchases(this.RestorePurchasesCompleteCallback);
    }

    /// <summary>
    /// Success hands the verified list to a coroutine. Failure drops the callback uncalled and
    /// hides the overlay, with no pop-up.
    /// </summary>
    void RestorePurchasesCompleteCallback(IAPCode _result, string _message, List<IAPVerifiedProduct> _verifiedProducts)
    {
        switch (_result)
        {
            case IAPCode.SUCCESS:
                StartCoroutine(RestorePurchasesSuccessCoroutine(_verifiedProducts));
                break;
            default:
                ItemRestoreCompletedCallback = null;
                MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
                break;
        }
    }

    /// <summary>
    /// Grants each verified product that passes the validity check. Consumables always pass, so any
    /// consumable the store returns is granted again. Each grant saves without the flag, confirms
    /// with the store, fires the event and waits one frame; skipped products do not wait.
    /// </summary>
    IEnumerator RestorePurchasesSuccessCoroutine(List<IAPVerifiedProduct> _verifiedProducts)
    {
        for (int i = 0; i < _verifiedProducts.Count; i++)
        {
            ShopItem shopItem = FindItem(_verifiedProducts[i].productId);
            if (shopItem != null && CheckItemValidForPurchase(shopItem))
            {
                GiveItem(shopItem);
                MonoSingleton<GameManager>.Instance.SaveGame(false);
                ConfirmItemPurchase(shopItem);

                if (OnShopItemPurchased != null)
                {
                    OnShopItemPurchased(shopItem);
                }
                yield return null;
            }
        }

        // Reached only after every product has been handled, so the callback and the event see all
        // restored grants applied.
        if (ItemRestoreCompletedCallback != null)
        {
            ItemRestoreCompletedCallback();
        }
        if (OnPurchasesRestored != null)
        {
            OnPurchasesRestored();
        }
        // Final save with true after the per-item saves, then cleanup, matching the end of
        // PurchaseCompletedCallback.
        MonoSingleton<GameManager>.Instance.SaveGame(true);

        ItemRestoreCompletedCallback = null;
        MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
    }

    /// <summary>
    /// Consumables are always valid. A non-consumable is valid only if every entry from GetItemData
    /// passes the type check, and one failing entry rejects the whole item.
    /// </summary>
    private bool CheckItemValidForPurchase(ShopItem shopItem)
    {
        bool isValid = true;
        if (shopItem.isConsumable)
        {
            isValid = true;
        }
        else
        {
            // For the creature bundle, an unlocked creature slot makes the whole bundle invalid
            // even though its Gems entry would pass.
            ShopItem.ItemData[] dataArray = shopItem.GetItemData();
            for (int i = 0; i < dataArray.Length; i++)
            {
                if (!CheckItemTypeValidForPurchase(dataArray[i].itemType))
                {
                    isValid = false;
                    break;
                }
            }
        }
        return isValid;
    }

    /// <summary>
    /// Only the special creature and the six skins are checked: the creature is valid while its
    /// slot is locked, and each skin is valid while it is not owned. Every other type is valid.
    /// </summary>
    private bool CheckItemTypeValidForPurchase(ShopItem.ItemType itemType)
    {
        bool isValid = true;

        switch (itemType)
        {
            case ShopItem.ItemType.EvmevanCrab:
                isValid = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab).IsLocked;
                break;
            case ShopItem.ItemType.Skin_CNY2019_IAP1:
                isValid = !SpecialCreatureSystem.Instance.HasSpecialSkins("CNY2019_IAP1");
                break;
            case ShopItem.ItemType.Skin_CNY2019_IAP2:
                isValid = !SpecialCreatureSystem.Instance.HasSpecialSkins("CNY2019_IAP2");
                break;
            case ShopItem.ItemType.Skin_CNY2019_IAP3:
                isValid = !SpecialCreatureSystem.Instance.HasSpecialSkins("CNY2019_IAP3");
                break;
            case ShopItem.ItemType.Skin_XMAS2018_IAP1:
                isValid = !SpecialCreatureSystem.Instance.HasSpecialSkins("XMAS2018_IAP1");
                break;
            case ShopItem.ItemType.Skin_XMAS2018_IAP2:
                isValid = !SpecialCreatureSystem.Instance.HasSpecialSkins("XMAS2018_IAP2");
                break;
            case ShopItem.ItemType.Skin_XMAS2018_IAP3:
                isValid = !SpecialCreatureSystem.Instance.HasSpecialSkins("XMAS2018_IAP3");
                break;
            default:
                isValid = true;
                break;
        }
        return isValid;
    }

    #region SaveLoad

    /// <summary>
    /// VipData stays null unless the subscription is active. When it is active, startDate is read
    /// with .Value, so it must hold a value at that point.
    /// </summary>
    public string GetSaveGameData()
    {
        ShopSaveData shopSaveData = new ShopSaveData();
        SubscriptionSaveData subscriptionSaveData = null;
        CreateVIPSubscriptionShopItemIfNull();
        if (VipPackShopItem.IsActive)
        {
            subscriptionSaveData = new SubscriptionSaveData();
            subscriptionSaveData.StartDate = VipPackShopItem.startDate.Value;
            // collectedDays is stored as an ObscuredInt in memory and written to the JSON as a
            // plain int.
            subscriptionSaveData.Days = (int)VipPackShopItem.collectedDays;
        }
        shopSaveData.VipData = subscriptionSaveData;
        
        return JsonConvert.SerializeObject(shopSaveData);
    }

    /// <summary>
    /// versionNumber is not read here. The VIP item is created first so the fields below always
    /// have an object to write into.
    /// </summary>
    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        ShopSaveData shopSaveData = JsonConvert.DeserializeObject<ShopSaveData>(dataString);
        CreateVIPSubscriptionShopItemIfNull();
        // A save with no VIP data clears the start date and sets collected days to zero, so
        // loading it wipes any subscription state already in memory.
        if (shopSaveData.VipData != null)
        {
            VipPackShopItem.startDate = shopSaveData.VipData.StartDate;
            VipPackShopItem.collectedDays = (ObscuredInt)shopSaveData.VipData.Days;
        }
        else
        {
            VipPackShopItem.startDate = null;
            VipPackShopItem.collectedDays = 0;
        }
    }

    #endregion
}
