using System;

[Serializable]
public class TournamentPrizeSettings
{
    // The best (lowest) rank that gets this prize; it goes down to the next prize's bound
    public int rankLowerBound;

    public int trophies;

    public int gems;
}
