/*
 * Saved power-up level, talent and last activation time, with manager string data.
 */
using System;
public class PowerUpSaveData
{
    public int Lvl;
    public int Talent;
    public DateTime LastActivate;
}

public class PowerUpManagerSaveData
{
    public string[] BasicDatas;
    public string BoostData;
}
