/*
 * Saved tournament state; Pending and PlayerEnd are nullable, so null means no value was saved.
 */
using System;
public class TournamentManagerSaveData
{
    public String Id;
    public int? Pending;
    public TournamentManager.PlayerStatus CurrentStatus;
    public int Highest;
    public DateTime? PlayerEnd;
    public int Tier;
    public int Rank;
    public int Trophy;
}
