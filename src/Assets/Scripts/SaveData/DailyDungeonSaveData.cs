/*
 * Serialized daily dungeon state: boss HP, uncollected reward, last fight, day count.
 */
using System;
using Newtonsoft.Json;

public class DailyDungeonSaveData
{
	public bool Migrate;
	public BigNumber BossHp;
	public DailyDungeonManager.Reward Uncollected;
	public DateTime LastFight;
	public int Days;
}
