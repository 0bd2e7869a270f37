using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Parse;
using UnityEngine;
using Xunit;

// Issues 15 and 25: the custom crab on the HUD, built from the parts that chests opened on its screen give; the
// screen's Avatar and Collection tabs, and its chest packs
public class CustomCrabTests
{
    /// <summary>
    /// Path prefixes, which must match the scene's names exactly as written here.
    /// </summary>
    const string PopUp = "PopUpManager/customCreatureDetailsPopUp/";
    const string Avatar = PopUp + "avatarCointainer/avatarTabUI/";
    const string Items = PopUp + "collectionCointainer/collectionTabUI/items";

    static CustomCreatureManager Manager
    {
        get { return MonoSingleton<CustomCreatureManager>.Instance; }
    }

    static GlobalStatSystem Stats
    {
        get { return MonoSingleton<GlobalStatSystem>.Instance; }
    }

    static GameObject Find(string path)
    {
        return Driver.Find(path);
    }

    static string SpriteName(tk2dBaseSprite sprite)
    {
        return sprite.CurrentSprite.name;
    }

    // A prepared save: the crab at level 100 (prestige open), the coop's chests, and the parts owned, with chests that draw
    // only legendary parts (the garnet body)
    static void StartWith(int chests, params string[] parts)
    {
        // The game starts once to create the save and quits before the file is read and rewritten,
        // so the next start loads the edited file.
        GameDriver.Start();
        Driver.Quit();
        string path = Path.Combine(Application.persistentDataPath, "savegame.txt");
        JObject file = JObject.Parse(File.ReadAllText(path));
        // Each entry is stored as a JSON string inside Data, hence SerializeObject rather than a
        // nested object.
        file["Data"]["Queen"] = JsonConvert.SerializeObject(new CreatureSystemSaveData { Slots = new[] { "{\"Lvl\":100}" } });
        file["Data"]["Coop"] = JsonConvert.SerializeObject(new CoopManagerSaveData { Chest = chests });
        file["Data"]["CustomCreature"] = JsonConvert.SerializeObject(new CustomCreatureManagerSaveData
        {
            LegWeight = 1,
            Parts = parts.Select(key => new CustomCreaturePartSaveData { Key = key, Lvl = 1 }).ToList(),
        });
        File.WriteAllText(path, file.ToString());
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
    }

    static void OpenDetails()
    {
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/customCreatureButton");
        Program.Execute("wait 0.5");
    }

    [Fact]
    public void ChestsOpenedOnTheScreenRevealPartsAndBuildTheCrab()
    {
        // The claws and legs are owned but no body, so the crab is unbuilt and the screen stays
        // locked until a chest gives the garnet body.
        StartWith(2, "claw_pincer", "legs_swift");
        CustomCreatureUI portrait = MonoSingleton<UIManager>.Instance.playerCustomCreatureUI;
        Assert.False(portrait.bodySprite.gameObject.activeInHierarchy);
        OpenDetails();
        Assert.True(Find(PopUp + "lockedOverlay").activeInHierarchy);
        Assert.Contains(Avatar + "chestAmountText: Chests: 2", Program.Execute("screen"));

        // The part is revealed: hidden with its rarity's particles, then it grows in and its stat fades in
        Program.Execute("click " + Avatar + "openChestButton");
        ChestCustomCreaturePartUI part = MonoSingleton<PopUpManager>.Instance.customCreatureDetailsPopUp.avatarTabUI.chestPartUI;
        Assert.Equal("icon_part_body_garnet", SpriteName(part.partSprite));
        Assert.True(part.legendaryGlow.activeSelf && !part.commonGlow.activeSelf && !part.rareGlow.activeSelf);
        Assert.True(part.legendaryParticleSystem.isPlaying);
        // The part starts at scale zero and is at full scale after 1.5 s, with the particles
        // stopped and the stat text opaque.
        Assert.Equal(Vector3.zero, part.itemContainerTransform.localScale);
        Program.Execute("wait 1.5");
        Assert.Equal(Vector3.one, part.itemContainerTransform.localScale);
        Assert.False(part.legendaryParticleSystem.isPlaying);
        Assert.Equal(1f, part.statTexts[0].color.a);
        string screen = Program.Execute("screen");
        Assert.Contains(Avatar + "chestPartUI/statTexts0: ^C73FF59FF+40%^CFFFFFFFF Custom crab damage", screen);
        Assert.Contains(Avatar + "chestAmountText: Chests: 1", screen);

        // Body, claws and legs held: the crab is built, the screen unlocks and the HUD shows it at the garnet anchors
        Assert.False(Find(PopUp + "lockedOverlay").activeInHierarchy);
        Assert.True(portrait.bodySprite.gameObject.activeInHierarchy);
        tk2dBaseSprite[] sprites = { portrait.bodySprite, portrait.leftClawSprite, portrait.rightClawSprite, portrait.leftLegSprite };
        Assert.Equal(new[] { "part_body_garnet", "part_claw_pincer", "part_claw_pincer", "part_legs_swift" }, sprites.Select(SpriteName));
        // These are the garnet body's anchors: left claw at (80, 30), right leg at (-50, -40).
        Assert.Equal(new Vector3(80f, 30f, 0f), portrait.leftClawTransform.localPosition);
        Assert.Equal(new Vector3(-50f, -40f, 0f), portrait.rightLegTransform.localPosition);

        // An owned part rises a level; with no chest left, Open is refused
        Program.Execute("click " + Avatar + "openChestButton");
        Program.Execute("click " + Avatar + "openChestButton");
        Assert.Contains(Avatar + "chestAmountText: Chests: 0", Program.Execute("screen"));
        Driver.Quit();

        // The parts and the crab are saved; its stats come back once
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Assert.Equal(new[] { 2, 1, 1 }, new[] { "body_garnet", "claw_pincer", "legs_swift" }.Select(Manager.GetPartLevel));
        Assert.Equal(0, MonoSingleton<CoopManager>.Instance.ChestCount);
        Assert.Equal(new[] { "body_garnet", "claw_pincer", "claw_pincer", "legs_swift" }, Manager.PlayerCustomCreatureData.Parts.Select(p => p.key));
        // The parts give 40 damage and 2 critical chance. Loading the save must not add them a
        // second time.
        Assert.Equal(40, Stats.CustomCreatureDamageIncrease);
        Assert.Equal(2, Stats.CustomCreatureCriticalChanceIncrease);
        Assert.True(MonoSingleton<UIManager>.Instance.playerCustomCreatureUI.bodySprite.gameObject.activeInHierarchy);

        // After a prestige too; the next coop entry sends (and the server keeps) the crab's damage with its +40%
        Program.Execute("click UIManager/uiMenuTabButtons2");
        Program.Execute("click UIManager/uiPowerUpList/prestigeListItem/prestigeButton");
        Program.Execute("click PopUpManager/prestigePopUp/yesButton");
        // Prestige leaves both values at 40 and 2.
        Assert.Equal(new[] { 40, 2 }, new[] { Stats.CustomCreatureDamageIncrease, Stats.CustomCreatureCriticalChanceIncrease });
        Program.Execute("click UIManager/uiMenuTabButtons2");
        Program.Execute("click UIManager/coopButton");
        Program.Execute("click PopUpManager/coopMainPopUp/fightButton");
        Program.Execute("wait 1");
        CustomCreatureHelperData sent = JObject.FromObject(ParseUser.CurrentUser["coopHelper"]).ToObject<CustomCreatureHelperData>();
        // The sent damage is the average damage times 1.4, i.e. with the +40%, rounded by
        // BigNumber.Round.
        Assert.Equal(BigNumber.Round(PlayerCreatureSystem.Instance.AverageDamage * 1.4d), sent.creatureSlotData.Damage);
        Assert.Empty(Driver.Exceptions);
    }

    // Issue 33: a gift of event chests is counted on the screen; each opens a legendary part
    [Fact]
    public void GiftedEventChestsOpenLegendaryParts()
    {
        GameDriver.Start();
        ParseObject gift = new ParseObject("Gifts");
        gift["user"] = ParseUser.CurrentUser.ObjectId;
        gift["giftDataList"] = new[] { new Dictionary<string, object> { { "type", 6 }, { "amount", 2 } } };
        gift["giftDate"] = DateTime.UtcNow;
        gift["message"] = "";
        // The gift is saved before the wait, so the game finds it during its first two seconds.
        gift.SaveAsync().Wait();
        Program.Execute("wait 2");
        OpenDetails();
        Assert.Contains(Avatar + "chestAmountText: Chests: 2", Program.Execute("screen"));
        // Three opens for two chests: the first gives the garnet body, the second raises it to
        // level 2, and the third is refused.
        for (int i = 0; i < 3; i++)
        {
            Program.Execute("click " + Avatar + "openChestButton");
            Assert.True(MonoSingleton<PopUpManager>.Instance.customCreatureDetailsPopUp.avatarTabUI.chestPartUI.legendaryGlow.activeSelf);
        }
        Assert.Equal(2, Manager.GetPartLevel("body_garnet"));
        Assert.Equal(0, MonoSingleton<CoopManager>.Instance.EventChestCount);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheCollectionListsTheSetsTheAvatarSwapsPartsAndAPackNeedsPayment()
    {
        // The owned parts make the emerald set whole; the chest adds the garnet body.
        StartWith(1, "body_emerald", "claw_pincer", "claw_hammer", "legs_swift");
        OpenDetails();
        Program.Execute("click " + Avatar + "openChestButton");
        CustomCreatureDetailsPopUp details = MonoSingleton<PopUpManager>.Instance.customCreatureDetailsPopUp;
        CollectionItemUI[] items = details.collectionTabUI.items;
        Assert.True(details.avatarTabUI.HasTabOpen && details.avatarTabUI.gameObject.activeInHierarchy);
        Assert.False(details.collectionTabUI.gameObject.activeInHierarchy);

        // The emerald set (emerald body, pincer and hammer claws, swift legs) is whole; the garnet one has the new body
        Program.Execute("click " + PopUp + "collectionButton");
        Assert.False(details.avatarTabUI.gameObject.activeInHierarchy);
        string screen = Program.Execute("screen");
        Assert.Contains(Items + "1/titleText: Emerald crab", screen);
        Assert.Contains(Items + "1/setAmountText: x1", screen);
        Assert.Contains(Items + "0/setAmountText: x0", screen);
        Assert.Contains(Items + "2/coreAmountText: x1", screen);
        Assert.Contains(Items + "2/legsAmountText: x0", screen);
        // Only the garnet entry's alert is on, for its new body.
        Assert.Equal(new[] { false, false, true }, items.Select(i => i.itemAlertIcon.gameObject.activeSelf));
        Assert.Equal("part_claw_hammer", SpriteName(items[1].creatureUI.rightClawSprite));
        Assert.Equal(new Vector3(-70f, 25f, 0f), items[1].creatureUI.rightClawTransform.localPosition);
        Assert.Equal(MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor, items[0].coreAmountText.color);
        Program.Execute("click " + Items + "1/button");
        // Clicking item 1 selects it alone.
        Assert.Equal(new[] { false, true, false }, items.Select(i => i.selectedUIContainer.activeSelf));

        // Hiding reaches both tabs; shown again, the parts seen are no longer new
        Program.Execute("click " + PopUp + "closeButton");
        Program.Execute("wait 0.5");
        // Closing clears HasTabOpen on both tabs and every selection.
        Assert.False(details.avatarTabUI.HasTabOpen || details.collectionTabUI.HasTabOpen);
        Assert.All(items, i => Assert.False(i.selectedUIContainer.activeSelf));
        OpenDetails();
        Assert.All(items, i => Assert.False(i.itemAlertIcon.gameObject.activeSelf));

        // The Avatar tab puts the next owned part on: the hammer as left claw, then the garnet body; the stats follow
        Program.Execute("click " + PopUp + "avatarButton");
        // partButtons1 puts the hammer on the left claw, then partButtons0 puts on the garnet
        // body. The right claw then sits at (-80, 30).
        Program.Execute("click " + Avatar + "partButtons1");
        Program.Execute("click " + Avatar + "partButtons0");
        Assert.Equal("part_body_garnet", SpriteName(details.avatarTabUI.customCreatureUI.bodySprite));
        Assert.Equal(new Vector3(-80f, 30f, 0f), details.avatarTabUI.customCreatureUI.rightClawTransform.localPosition);
        // The worn parts give 40 damage, 25 critical damage and 2 critical chance.
        Assert.Equal(new[] { 40, 25, 2 }, new[] { Stats.CustomCreatureDamageIncrease, Stats.CustomCreatureCriticalDamageIncrease, Stats.CustomCreatureCriticalChanceIncrease });
        screen = Program.Execute("screen");
        Assert.Contains(Avatar + "statText: ^C73FF59FF+40%^CFFFFFFFF Custom crab damage\n^C73FF59FF+25%", screen);

        // A chest pack: billing answers unpaid, the error shows and no chest is added
        Assert.Contains(Avatar + "chestIAPItems1/nameText: 5 Chests", screen);
        Program.Execute("click " + Avatar + "chestIAPItems1/buyButton");
        Assert.True(Find("PopUpManager/errorCodePopUp").activeInHierarchy);
        // The chest count stays 0 after the refused purchase.
        Assert.Equal(0, MonoSingleton<CoopManager>.Instance.ChestCount);
        Assert.Empty(Driver.Exceptions);
    }
}
