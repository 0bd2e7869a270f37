/*
 * Swaps the button caption with its enabled state: the prestige label when enabled, otherwise an
 * unlock-by-level message filled with the required level.
 */
using UnityEngine;
using Evmevan;

public class PrestigeButton : ToggleSpriteButton
{
    public tk2dTextMesh buttonText1;

    public override bool IsEnabled
    {
        get
        {
            return base.IsEnabled;
        }
        set
        {
            base.IsEnabled = value;
            if (value)
                buttonText1.SetText(Language.Get("ui_text_prestige"));
            else
                buttonText1.SetText(string.Format(Language.Get("ui_textformat_unlockbylevel_2lines"), FormulaSettings.Instance.gameVars.prestigeLevelRequirement));
        }
    }
}
