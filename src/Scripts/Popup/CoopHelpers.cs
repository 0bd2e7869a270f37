// A player whose crab fights beside you in a coop battle
public class CoopHelpers
{
    public string PlayerName;

    public int PlayerLevel;
}
