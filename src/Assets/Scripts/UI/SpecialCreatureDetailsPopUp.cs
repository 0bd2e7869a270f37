/*
 * Fills a details popup from the slot given to SetCreatureSlot, reading it each time the popup is
 * about to show. The slot must be set first, since its fields are read without a null check.
 */
using UnityEngine;

// A special creature's details: damage, spawn interval and its skins, or that it is still locked.
public class SpecialCreatureDetailsPopUp : PopUp
{
    public tk2dBaseSprite iconSprite;
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dTextMesh damageText;
    public tk2dTextMesh spawnIntervalText;
    public tk2dTextMesh skinsText;
    public GameObject lockedObject;

    private SpecialCreatureSlot currentCreatureSlot;

    public void SetCreatureSlot(SpecialCreatureSlot slot)
    {
        currentCreatureSlot = slot;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        SpecialCreatureSlot slot = currentCreatureSlot;
        iconSprite.SetSprite(slot.CreatureThumbnailSprite);
        nameText.SetText(slot.CreatureName);
        descriptionText.SetText(Evmevan.Language.Get(slot.CreatureData.DescriptionKey, "Game"));
        // Damage is formatted for display and wrapped in the second highlight color, then switched
        // back to white.
        damageText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_dps_colored", "Game"), slot.FinalDamage.ToGameDisplayString(),
            MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor2.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
        spawnIntervalText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_spawninterval", "Game"), slot.SpecialSetting.spawnInterval));
        // The skins format gets the unlocked count and the total, for example 2 and 5.
        skinsText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_skins", "Game"), slot.UnlockedSkins.Count, slot.SpecialSetting.skins.Length));
        lockedObject.SetActiveWithCheck(slot.IsLocked);
    }
}
