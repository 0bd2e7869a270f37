/// <summary>
/// The four parts of a custom creature. Parts returns a new array on each read, in the order body,
/// left claw, right claw, legs.
/// </summary>
public class CustomCreatureData
{
    public BodyPartSettings bodyPartSettings;
    public PartSettings leftClawPartSettings;
    public PartSettings rightClawPartSettings;
    public PartSettings legsPartSettings;

    public PartSettings[] Parts
    {
        get { return new[] { bodyPartSettings, leftClawPartSettings, rightClawPartSettings, legsPartSettings }; }
    }
}
