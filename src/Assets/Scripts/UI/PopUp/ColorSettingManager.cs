/*
 * Holds inspector-editable UI text colours on a singleton. GetUiTextCrabFamilyColor picks the text
 * colour for a creature family: Krill maps to the first colour and Crab to the second. Any other
 * value, Lobster included, falls to the default branch and gets the third colour.
 */
using UnityEngine;

public class ColorSettingManager : MonoSingleton<ColorSettingManager>
{
    public Color uiNameColor = new Color(1f, 0.84f, 0.35f);

    public Color uiStatHighlightColor = new Color(0.45f, 1f, 0.35f);

    public Color uiStatHighlightColor2 = new Color(1f, 0.6f, 0.2f);

    public Color uiTextCrabFamily1Color = new Color(0.78f, 0.5f, 1f);

    public Color uiTextCrabFamily2Color = new Color(0.35f, 0.95f, 0.55f);

    public Color uiTextCrabFamily3Color = new Color(1f, 0.4f, 0.4f);

    public Color GetUiTextCrabFamilyColor(Creature.Family family)
    {
        switch (family)
        {
            case Creature.Family.Krill:
                return uiTextCrabFamily1Color;
            case Creature.Family.Crab:
                return uiTextCrabFamily2Color;
            default:
                return uiTextCrabFamily3Color;
        }
    }
}
