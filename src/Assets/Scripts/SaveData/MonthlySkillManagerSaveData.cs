/*
 * Serialized monthly skill state tied to an event id: points, counters, an optional seed and chest
 * set index, and two memory arrays. MonthlySkillChosenData pairs an id with bingo skill ids and a
 * final id.
 */
using System;

public class MonthlySkillChosenData
{
    public string Id;
    public int[] BingoSkillIdList;
    public int FinalId;
}

public class MonthlySkillManagerSaveData
{
    public string EventId;
    public int Points;
    public int? Seed;
    public int Activated;
    public int Chest;
    public int ChestOpened;
    public int? ChestSetIndex;
    public int DropSetVer;
    public int[] Memory;
    public int[] PreviousMemory;
}
