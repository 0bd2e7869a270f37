/*
 * Serializable bonus of one stat type and amount, with an optional localization key for its name;
 * its description comes from the Stat built from it.
 */
using System;
using UnityEngine;

[Serializable]
public class StatBonus
{
    public Stat.Type type;
    public int amount;
    public string nameKey;

    private Stat stat;

    public StatBonus()
    {
    }

    public StatBonus(Stat.Type type, int amount, string nameKey = null)
    {
        this.type = type;
        this.amount = amount;
        this.nameKey = nameKey;
    }

    // One Stat per bonus, so the same object can be added to and removed from a stat system.
    public Stat Stat
    {
        get
        {
            // Built from the fields on the first read only, so later changes to type or amount
            // don't reach the cached Stat.
            if (stat == null)
                stat = new Stat { type = type, amount = amount };
            return stat;
        }
    }

    public bool HasName()
    {
        return !string.IsNullOrEmpty(nameKey);
    }

    public string GetName(bool isColored)
    {
        string name = Evmevan.Language.Get(nameKey, "Game");
        if (!isColored)
            return name;

        // Puts the name in the highlight color code, then switches back to white for the text that
        // follows.
        return MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode() + name + Color.white.ToTk2dTextColorCode();
    }

    public string GetDescription(bool isColored, bool isShowValue)
    {
        return Stat.GetDescription(isColored, isShowValue);
    }
}
