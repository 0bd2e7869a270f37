// A collected set of custom crab parts (saved with CustomCreatureManager).
public class CreatureSetData
{
    /// <summary>
    /// There is no constructor, so Key starts null, Amount 0 and New false.
    /// </summary>
    public string Key;
    public int Amount;
    public bool New;
}
