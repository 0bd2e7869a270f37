/*
 * Fills in the badges popup's two upgrade-point texts from localized format strings just before it
 * is shown, and disables all six stat toggle buttons. Each showing repeats this, so no toggle
 * state carries over from an earlier showing.
 */
using UnityEngine;

public class BadgesPopUp : PopUp
{
    public IconText totalBadgesEarnedText;
    public IconText nextLevelBadgesText;

    public tk2dTextMesh nextUpgradePointText;
    public tk2dTextMesh totalUpgradePointsText;

    public ToggleSpriteButton allDamageSpriteButton;
    public ToggleSpriteButton allCritRateSpriteButton;
    public ToggleSpriteButton allCritDamageSpriteButton;
    public ToggleSpriteButton allBossDamageSpriteButton;
    public ToggleSpriteButton allSpeedSpriteButton;
    public ToggleSpriteButton goldDroppedSpriteButton;
    

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        // The format receives two color codes, the highlight color first and white second. Their
        // order must match the order of the placeholders in the localized string.
        this.nextUpgradePointText.SetText(string.Format(Evmevan.Language.Get("ui_popup_badges_textformat_nextpoint", "Game"),
                                            MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(),
                                            Color.white.ToTk2dTextColorCode()
                                            ));

        // The first placeholder is always filled with 0. The two color codes follow in the same
        // order as in the next-point text.
        this.totalUpgradePointsText.SetText(string.Format(Evmevan.Language.Get("ui_popup_badges_textformat_points", "Game"),
                                            0,
                                            MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(),
                                            Color.white.ToTk2dTextColorCode()
                                            ));

        // disable all buttons.
        this.allDamageSpriteButton.IsEnabled = false;
        this.allCritRateSpriteButton.IsEnabled = false;
        this.allCritDamageSpriteButton.IsEnabled = false;
        this.allBossDamageSpriteButton.IsEnabled = false;
        this.allSpeedSpriteButton.IsEnabled = false;
        this.goldDroppedSpriteButton.IsEnabled = false;
    }
}
