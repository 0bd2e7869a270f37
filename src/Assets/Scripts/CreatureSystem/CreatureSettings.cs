/*
 * Builds the creature tables as field initializers through three helpers. Crab gives each player
 * family one evolution tier at level 50 with two choices. Queen gives each auto creature a
 * ten-times-damage evolved form at level 100 and three skills. SpecialCreatures is written out
 * directly. GetSprite lazily adds one runtime sprite collection to this object and appends a
 * definition for each new sprite name.
 */
using F = Creature.Family;

public class CreatureSettings : MonoSingleton<CreatureSettings>
{
    /// <summary>
    /// The spawn weights are 50, 30 and 20, so krill take 50 of every 100 when all three are
    /// unlocked. Unlock levels are 0, 10 and 25; with 0, PlayerCreatureSlot.Upgrade never unlocks
    /// the slot, though loading a save always does.
    /// </summary>
    public PlayerCreatureSlotBaseSetting[] PlayerCreatures =
    {
        Crab(new CreatureData("krill", F.Krill, 1d, 5, 150, 0, 450f), 50, 0,
            Choice("krill_sprinter", F.Krill, 3d, 5, 150, 0, 650f, 2, Stat.Type.AllCreatureSpeedIncrease, 20),
            Choice("krill_swarmer", F.Krill, 3.5d, 10, 175, 0, 450f, 3, Stat.Type.AllCreatureCriticalChanceIncrease, 5)),
        Crab(new CreatureData("crab", F.Crab, 1.5d, 10, 200, 5, 350f), 30, 10,
            Choice("crab_krakatoa", F.Crab, 4.5d, 15, 200, 5, 350f, 3, Stat.Type.AllCreatureCriticalDamageIncrease, 50),
            Choice("crab_seasalt", F.Crab, 5d, 10, 250, 5, 350f, 4, Stat.Type.AllCreatureDamageIncrease, 25)),
        Crab(new CreatureData("lobster", F.Lobster, 2.5d, 5, 250, 10, 280f), 20, 25,
            Choice("lobster_destroyer", F.Lobster, 7.5d, 5, 300, 10, 280f, 4, Stat.Type.AllCreatureDamageIncrease, 30),
            Choice("lobster_reefer", F.Lobster, 7d, 5, 250, 20, 300f, 5, Stat.Type.AllCreatureDodgeChanceIncrease, 10)),
    };

    /// <summary>
    /// Each queen deals five times the previous one's damage (4, 20, 100, 500, 2500, 12500) and
    /// costs roughly eight times as much (50, 400, 3000, 25000, 200000, 1600000).
    /// </summary>
    public AutoCreatureSlot.Setting[] AutoCreatures =
    {
        Queen("queen_krill", F.Krill, 4d, 50d),
        Queen("queen_crab", F.Crab, 20d, 400d),
        Queen("queen_lobster", F.Lobster, 100d, 3000d),
        Queen("queen_krill2", F.Krill, 500d, 25000d),
        Queen("queen_crab2", F.Crab, 2500d, 200000d),
        Queen("queen_lobster2", F.Lobster, 12500d, 1600000d),
    };

    public SpecialCreatureSlot.Setting[] SpecialCreatures =
    {
        new SpecialCreatureSlot.Setting
        {
            creatureType = SpecialCreatureSystem.CreatureType.EvmevanCrab,
            creatureData = new CreatureData("evmevan_crab", F.Crab, 1d, 20, 300, 0, 500f),
            damageMultiplier = 10f,
            spawnInterval = 5f,
            skins = new[]
            {
                new SkinData("HLWN2017", 500), new SkinData("CNY2019", 500), new SkinData("CNY2019_IAP1", 0),
                new SkinData("CNY2019_IAP2", 0), new SkinData("CNY2019_IAP3", 0), new SkinData("XMAS2018_IAP1", 0),
                new SkinData("XMAS2018_IAP2", 0), new SkinData("XMAS2018_IAP3", 0),
            },
        },
    };

    public float autoCreatureSpawnInterval = 1f;

    private tk2dSpriteCollectionData spriteCollection;

    private static PlayerCreatureSlotBaseSetting Crab(CreatureData creatureData, int spawnWeight, int unlockLevel, params EvolutionData[] choices)
    {
        // Every player crab gets exactly one tier, so after its first evolution selection
        // NextEvolutionTierData is null and IsEvolveRequirementMet stays false.
        NextEvolutionTierData tier = new NextEvolutionTierData { levelRequirement = 50, evolutionChoices = choices };
        return new PlayerCreatureSlotBaseSetting { creatureData = creatureData, spawnWeight = spawnWeight, unlockLevel = unlockLevel, evolutionTiers = new[] { tier } };
    }

    /// <summary>
    /// dpsToDamage becomes dpsToDamageIncrease, which a loaded slot adds as a global
    /// AllPlayerCreatureBonusFromAutoDamage stat; bonusType and bonus become the single statBonus
    /// entry.
    /// </summary>
    private static EvolutionData Choice(string key, F family, double damage, int crit, int critDamage, int dodge, float speed, int dpsToDamage, Stat.Type bonusType, int bonus)
    {
        EvolutionData evolution = new EvolutionData { creatureData = new CreatureData(key, family, damage, crit, critDamage, dodge, speed), dpsToDamageIncrease = dpsToDamage };
        evolution.statBonus.Add(new Stat { type = bonusType, amount = bonus });
        return evolution;
    }

    private static AutoCreatureSlot.Setting Queen(string key, F family, double damage, double cost)
    {
        // Any family that is not Krill or Crab takes the lobster damage stat, matching
        // CreatureSystem.ByFamily.
        Stat.Type familyDamage = family == F.Krill ? Stat.Type.AllKrillDamageIncrease : family == F.Crab ? Stat.Type.AllCrabDamageIncrease : Stat.Type.AllLobsterDamageIncrease;
        return new AutoCreatureSlot.Setting
        {
            creatureData = new CreatureData(key, family, damage, 5, 200, 0, 300f),
            evolvedCreatureData = new CreatureData(key + "_evolved", family, damage * 10d, 10, 250, 5, 350f),
            baseCost = cost,
            evolveLevel = 100,
            skills = new[]
            {
                new CreatureSkill("skill_" + key + "_1", 10, new StatBonus(Stat.Type.AllAutoCreatureDamageIncrease, 50)),
                new CreatureSkill("skill_" + key + "_2", 25, new StatBonus(familyDamage, 25)),
                new CreatureSkill("skill_" + key + "_3", 50, new StatBonus(Stat.Type.AllCreatureCriticalChanceIncrease, 2)),
            },
        };
    }

    // Sprites are names here: each name gets a definition in one collection on this object.
    public tk2dSpriteData GetSprite(string spriteName)
    {
        // The collection is created on the first call and reused afterwards, so all names share
        // one collection.
        if (spriteCollection == null)
        {
            spriteCollection = gameObject.AddComponent<tk2dSpriteCollectionData>();
            spriteCollection.spriteCollectionName = "Creatures";
        }

        // An unknown name gets -1 and a new definition is appended, so asking twice for the same
        // name returns the same index.
        int index = spriteCollection.GetSpriteIdByName(spriteName, -1);
        if (index < 0)
        {
            // With three definitions present, a new name gets index 3 and the array is rebuilt
            // with four entries; the old entries are copied first, so earlier indices stay valid.
            index = spriteCollection.spriteDefinitions.Length;
            tk2dSpriteDefinition[] definitions = new tk2dSpriteDefinition[index + 1];
            spriteCollection.spriteDefinitions.CopyTo(definitions, 0);
            definitions[index] = new tk2dSpriteDefinition { name = spriteName };
            spriteCollection.spriteDefinitions = definitions;
        }

        // Each call returns a new tk2dSpriteData pointing at the shared collection and the name's
        // index.
        return new tk2dSpriteData { Collection = spriteCollection, Index = index };
    }
}
