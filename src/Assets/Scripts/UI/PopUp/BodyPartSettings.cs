using System;

// A body part: it also sets the crab's family, which places the claws and legs.
[Serializable]
public class BodyPartSettings : PartSettings
{
    public Creature.Family family;

    public BodyPartSettings()
    {
    }

    public BodyPartSettings(string key, Rarity rarity, StatBonus bonus, Creature.Family family) : base(key, rarity, bonus)
    {
        this.family = family;
    }
}
