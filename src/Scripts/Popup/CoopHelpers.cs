// A player whose crab fights beside you in a coop battle
public class CoopHelpers
{
    public string PlayerName;

    public int PlayerLevel;

    // The player's custom crab as sent when they entered a fight; null without one
    public CustomCreatureHelperData Helper;
}
