/*
 * Serialized data for a player-built creature. Part keys are stored per slot, and each part has a
 * level and a new flag. The file also holds rarity weights and creature sets.
 * CustomCreatureSlotSaveData extends the base slot record with combat stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomCreatureSlotSaveData : CreatureSlotSaveData
{
	public BigNumber Damage;
	public float Speed;
	public int CritRate;
	public int CritDamage;
	public int Dodge;
}


public class CustomCreatureSaveData
{
	public string Body;
	public string LClaw;
	public string RClaw;
	public string Legs;
}

/// <summary>
/// Groups slot stats, part choices and a player level into one object.
/// </summary>
public class CustomCreatureHelperData
{
	public CustomCreatureSlotSaveData creatureSlotData;
	public CustomCreatureSaveData creatureData;
	public int playerLevel;
}

public class CustomCreatureManagerSaveData
{
	public CustomCreatureSaveData Creature;
	public List<CustomCreaturePartSaveData> Parts;
	public bool UnlockKing;

	public int ComWeight;
	public int RareWeight;
	public int LegWeight;
	public List<CreatureSetData> creatureSets;
}

public class CustomCreaturePartSaveData
{
	public string Key;
	public int Lvl;
	public bool New;

}
