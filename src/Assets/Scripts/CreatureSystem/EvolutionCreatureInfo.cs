/// <summary>
/// A per-creature evolution record: times reached, a first-time flag, and gild level.
/// </summary>
public class EvolutionCreatureInfo
{
    public int count;
    public bool isNew;
    public int gildLevel;
}
