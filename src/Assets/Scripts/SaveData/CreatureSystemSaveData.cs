/*
 * Save data for creature slots: system slots as strings, and a base slot record with a level that
 * subclasses extend with skins, skill and evolution fields; special slots start locked with no
 * skin list.
 */
using System.Collections.Generic;
public class AutoCreatureSystemSaveData : CreatureSystemSaveData
{
}

public class CreatureSystemSaveData
{
    public string[] Slots;
}

public class SpecialCreatureSlotSaveData : CreatureSlotSaveData 
{
    public string SelectedSkin;
    public List<string> Skins = null;
    public bool Lock = true;
}

public class AutoCreatureSlotSaveData : CreatureSlotSaveData
{
    public int Skill;
    public bool Evol;
}

public class PlayerCreatureSlotSaveData : CreatureSlotSaveData
{
    public List<int> Evols = null;
}

public class CreatureSlotSaveData {
    public int Lvl;
}
