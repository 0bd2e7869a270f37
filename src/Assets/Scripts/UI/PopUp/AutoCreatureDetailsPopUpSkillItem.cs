/*
 * Drives one skill row in a creature details popup by setting its name, description, icon and
 * level text. SetActive switches the row between two looks: full opacity with the icon shadow and
 * level text hidden, or half opacity with the shadow and level text shown.
 */
using UnityEngine;

public class AutoCreatureDetailsPopUpSkillItem : MonoBehaviour
{
    public tk2dBaseSprite iconSprite;
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dBaseSprite iconShadowSprite;
    public tk2dTextMesh skillLevelText;

    public void UpdateName(string name)
    {
        nameText.SetText(name);
    }

    public void UpdateDescription(string description)
    {
        descriptionText.SetText(description);
    }

    public void UpdateIcon(tk2dSpriteData spriteData)
    {
        iconSprite.SetSprite(spriteData);
    }

    public void UpdateSkillLevel(int level)
    {
        // The localized format receives the level as its only argument, so 3 appears wherever the
        // string's {0} placeholder sits. The text shows only while SetActive(false) is in effect.
        skillLevelText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_level_2lines", "Game"), level));
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            this.iconSprite.SetAlpha(1f);
            this.nameText.SetAlpha(1f);
            this.descriptionText.SetAlpha(1f);
            this.iconShadowSprite.SetAlpha(0f);
            this.skillLevelText.gameObject.SetActive(false);
        }
        else
        {
            this.iconSprite.SetAlpha(0.5f);
            this.nameText.SetAlpha(0.5f);
            this.descriptionText.SetAlpha(0.5f);
            this.iconShadowSprite.SetAlpha(1f);
            this.skillLevelText.gameObject.SetActive(true);
        }
    }
}
