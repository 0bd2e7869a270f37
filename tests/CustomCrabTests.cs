using System.Linq;
using UnityEngine;
using Xunit;

// Issue 15: the custom crab on the HUD, its details screen with the Avatar and Collection tabs, and its part views
public class CustomCrabTests
{
    const string PopUp = "PopUpManager/customCreatureDetailsPopUp/";

    static CustomCreatureManager Manager
    {
        get { return MonoSingleton<CustomCreatureManager>.Instance; }
    }

    static GameObject Find(string path)
    {
        return Driver.Find(path);
    }

    static string SpriteName(tk2dBaseSprite sprite)
    {
        return sprite.CurrentSprite.name;
    }

    static void StartGame()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
    }

    static void OpenDetails()
    {
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click PopUpManager/menuPopUp/customCreatureButton");
        Program.Execute("wait 0.5");
    }

    [Fact]
    public void TheHudPortraitIsBuiltFromTheCrabsParts()
    {
        StartGame();
        CustomCreatureUI portrait = MonoSingleton<UIManager>.Instance.playerCustomCreatureUI;
        Assert.False(portrait.bodySprite.gameObject.activeInHierarchy);

        Assert.True(Manager.AssembleCustomCreature("body_emerald", "claw_pincer", "claw_hammer", "legs_swift"));
        Assert.True(portrait.bodySprite.gameObject.activeInHierarchy && portrait.rightLegSprite.gameObject.activeInHierarchy);
        Assert.Equal("part_body_emerald", SpriteName(portrait.bodySprite));
        Assert.Equal("part_claw_pincer", SpriteName(portrait.leftClawSprite));
        Assert.Equal("part_claw_hammer", SpriteName(portrait.rightClawSprite));
        Assert.Equal("part_legs_swift", SpriteName(portrait.leftLegSprite));
        Assert.Equal("part_legs_swift", SpriteName(portrait.rightLegSprite));
        // The emerald (crab family) anchors, the right side mirrored
        Assert.Equal(new Vector3(70f, 25f, 0f), portrait.leftClawTransform.localPosition);
        Assert.Equal(new Vector3(-70f, 25f, 0f), portrait.rightClawTransform.localPosition);
        Assert.Equal(new Vector3(45f, -35f, 0f), portrait.leftLegTransform.localPosition);
        Assert.Equal(new Vector3(-45f, -35f, 0f), portrait.rightLegTransform.localPosition);
        Assert.Equal(new Vector3(-70f, 25f, 0f), portrait.rightClawSprite.transform.parent.localPosition);
        Assert.Equal(20, MonoSingleton<GlobalStatSystem>.Instance.CustomCreatureDamageIncrease);
        Assert.Equal(2, MonoSingleton<GlobalStatSystem>.Instance.CustomCreatureCriticalChanceIncrease);

        // A new body refreshes the portrait (PlayerCustomCreatureUpdated) with its family's anchors; the old parts' stats go
        Assert.True(Manager.AssembleCustomCreature("body_garnet", "claw_hammer", "claw_hammer", "legs_sturdy"));
        Assert.Equal("part_body_garnet", SpriteName(portrait.bodySprite));
        Assert.Equal("part_claw_hammer", SpriteName(portrait.leftClawSprite));
        Assert.Equal(new Vector3(80f, 30f, 0f), portrait.leftClawTransform.localPosition);
        Assert.Equal(new Vector3(-50f, -40f, 0f), portrait.rightLegTransform.localPosition);
        Assert.Equal(40, MonoSingleton<GlobalStatSystem>.Instance.CustomCreatureDamageIncrease);
        Assert.Equal(0, MonoSingleton<GlobalStatSystem>.Instance.CustomCreatureCriticalChanceIncrease);
        Assert.Equal(5, MonoSingleton<GlobalStatSystem>.Instance.CustomCreatureDodgeChanceIncrease);

        Assert.False(Manager.AssembleCustomCreature("body_garnet", "claw_none", "claw_hammer", "legs_sturdy"));
        Assert.Equal("part_body_garnet", SpriteName(portrait.bodySprite));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheDetailsAreLockedUntilTheCrabExistsThenTheTabsSwitch()
    {
        StartGame();
        OpenDetails();
        Assert.True(Find(PopUp + "lockedOverlay").activeInHierarchy);
        Program.Execute("click " + PopUp + "closeButton");
        Program.Execute("wait 0.5");
        Assert.False(Find(PopUp).activeInHierarchy);

        Manager.AssembleCustomCreature("body_amethyst", "claw_pincer", "claw_pincer", "legs_sturdy");
        OpenDetails();
        CustomCreatureDetailsPopUp details = MonoSingleton<PopUpManager>.Instance.customCreatureDetailsPopUp;
        Assert.False(Find(PopUp + "lockedOverlay").activeInHierarchy);
        Assert.True(details.avatarTabUI.HasTabOpen);
        Assert.True(details.avatarTabUI.gameObject.activeInHierarchy);
        Assert.False(details.collectionTabUI.gameObject.activeInHierarchy);
        CustomCreatureUI avatar = details.avatarTabUI.customCreatureUI;
        Assert.True(avatar.bodySprite.gameObject.activeInHierarchy);
        Assert.Equal("part_body_amethyst", SpriteName(avatar.bodySprite));
        Assert.Equal(new Vector3(-60f, 20f, 0f), avatar.rightClawTransform.localPosition);

        Program.Execute("click " + PopUp + "collectionButton");
        Assert.True(details.collectionTabUI.HasTabOpen);
        Assert.True(details.collectionTabUI.gameObject.activeInHierarchy);
        Assert.False(details.avatarTabUI.gameObject.activeInHierarchy);

        // An entry touched is the selected one
        Program.Execute("click " + PopUp + "collectionCointainer/collectionTabUI/items1/button");
        Assert.Equal(new[] { false, true, false }, details.collectionTabUI.items.Select(i => i.selectedUIContainer.activeSelf));

        Program.Execute("click " + PopUp + "avatarButton");
        Assert.True(details.avatarTabUI.gameObject.activeInHierarchy);
        Assert.False(details.collectionTabUI.gameObject.activeInHierarchy);

        // Hiding reaches both tabs: none stays open, and the selection is cleared
        Program.Execute("click " + PopUp + "closeButton");
        Program.Execute("wait 0.5");
        Assert.False(details.avatarTabUI.HasTabOpen || details.collectionTabUI.HasTabOpen);
        Assert.All(details.collectionTabUI.items, i => Assert.False(i.selectedUIContainer.activeSelf));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void AChestPartShowsItsIconRarityAndStatsAndIsRevealed()
    {
        StartGame();
        ChestCustomCreaturePartUI part = new GameObject("chestPart", typeof(ChestCustomCreaturePartUI)).GetComponent<ChestCustomCreaturePartUI>();
        part.UpdateItem(Manager.bodyParts[2]);
        Assert.Equal("icon_part_body_garnet", SpriteName(part.partSprite));
        Assert.True(part.legendaryGlow.activeSelf);
        Assert.False(part.commonGlow.activeSelf || part.rareGlow.activeSelf);
        Assert.Equal("^C73FF59FF+40%^CFFFFFFFF Custom crab damage", part.statTexts[0].text);
        Assert.True(part.statTexts[0].gameObject.activeSelf);
        Assert.All(part.statTexts.Skip(1), t => Assert.False(t.gameObject.activeSelf));

        part.UpdateItem(Manager.clawParts[1]);
        Assert.True(part.rareGlow.activeSelf);
        Assert.False(part.legendaryGlow.activeSelf);
        Assert.Equal("icon_part_claw_hammer", SpriteName(part.partSprite));

        // The reveal: hidden with its rarity's particles, then it grows in and its texts fade in
        part.HideItem();
        part.SetTextAlpha(0f);
        Assert.Equal(Vector3.zero, part.itemContainerTransform.localScale);
        Assert.True(part.rareParticleSystem.isPlaying);
        part.RevealItem(0.5f);
        part.FadeInText(0.2f, 0.3f);
        Program.Execute("wait 1");
        Assert.Equal(Vector3.one, part.itemContainerTransform.localScale);
        Assert.False(part.rareParticleSystem.isPlaying);
        Assert.Equal(1f, part.statTexts[0].color.a);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void ACollectionEntryShowsItsAmountsHighlightedAndItsSelection()
    {
        StartGame();
        CollectionItemUI item = new GameObject("collectionItem", typeof(CollectionItemUI)).GetComponent<CollectionItemUI>();
        item.ShowSelectedUI(true);
        item.Init();
        Color highlight = MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor;
        Assert.False(item.selectedUIContainer.activeSelf);
        Assert.All(new[] { item.coreAmountText, item.leftAmountText, item.rightAmountText, item.legsAmountText }, t => Assert.Equal(highlight, t.color));
        item.ShowSelectedUI(true);
        Assert.True(item.selectedUIContainer.activeSelf);

        // An entry shows its crab as the portrait does
        Manager.AssembleCustomCreature("body_garnet", "claw_pincer", "claw_hammer", "legs_swift");
        item.creatureUI.AssembleCustomCreatureUI(Manager.PlayerCustomCreatureData);
        Assert.Equal("part_body_garnet", SpriteName(item.creatureUI.bodySprite));
        Assert.Equal(new Vector3(-80f, 30f, 0f), item.creatureUI.rightClawTransform.localPosition);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheCustomCrabSurvivesARestart()
    {
        StartGame();
        Manager.AssembleCustomCreature("body_emerald", "claw_hammer", "claw_pincer", "legs_sturdy");
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        CustomCreatureData crab = Manager.PlayerCustomCreatureData;
        Assert.True(Manager.HasUnlockedCustomCreature);
        Assert.Equal(new[] { "body_emerald", "claw_hammer", "claw_pincer", "legs_sturdy" }, crab.Parts.Select(p => p.key));
        // Its parts' stats are back once
        Assert.Equal(20, MonoSingleton<GlobalStatSystem>.Instance.CustomCreatureDamageIncrease);
        Assert.Equal(25, MonoSingleton<GlobalStatSystem>.Instance.CustomCreatureCriticalDamageIncrease);
        CustomCreatureUI portrait = MonoSingleton<UIManager>.Instance.playerCustomCreatureUI;
        Assert.True(portrait.bodySprite.gameObject.activeInHierarchy);
        Assert.Equal("part_body_emerald", SpriteName(portrait.bodySprite));
        Assert.Equal(new Vector3(70f, 25f, 0f), portrait.leftClawTransform.localPosition);
        Assert.Empty(Driver.Exceptions);
    }
}
