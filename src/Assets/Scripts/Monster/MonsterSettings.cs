/*
 * Holds the monster configuration as inspector data: the areas of the main game, each with monster
 * sets and a boss, and the coop reptiles, normal and special, both plain and for events.
 * GetAreaSetting maps a stage number to its area and wraps around after the last area.
 */
using UnityEngine;

// The monsters of the game: the areas the player fights through and the coop reptiles
public class MonsterSettings : MonoSingleton<MonsterSettings>
{
    /// <summary>
    /// This is the number of stages per area. It must be above zero, or the division in
    /// GetAreaSetting throws.
    /// </summary>
    public int progressPerArea = 10;

    /// <summary>
    /// The areas are listed in the order they are met. The golden monster and boss paths are not
    /// set here, so they keep the AreaSetting defaults.
    /// </summary>
    public AreaSetting[] areaSettings =
    {
        new AreaSetting
        {
            // Sets can share monsters, as the reef's Starfish shows.
            monsterSets = new[]
            {
                new AreaSetting.MonsterSet("Monsters/Reef/Pufferfish", "Monsters/Reef/Starfish", "Monsters/Reef/SeaUrchin"),
                new AreaSetting.MonsterSet("Monsters/Reef/Starfish", "Monsters/Reef/Jellyfish"),
            },
            bossPrefabPath = "Monsters/Reef/BossMoray",
        },
        new AreaSetting
        {
            monsterSets = new[]
            {
                new AreaSetting.MonsterSet("Monsters/Kelp/Seahorse", "Monsters/Kelp/Cuttlefish", "Monsters/Kelp/Anglerfish"),
                new AreaSetting.MonsterSet("Monsters/Kelp/Cuttlefish", "Monsters/Kelp/Octopus"),
            },
            bossPrefabPath = "Monsters/Kelp/BossSquid",
        },
        new AreaSetting
        {
            monsterSets = new[]
            {
                new AreaSetting.MonsterSet("Monsters/Abyss/Gulper", "Monsters/Abyss/Viperfish", "Monsters/Abyss/Isopod"),
                new AreaSetting.MonsterSet("Monsters/Abyss/Viperfish", "Monsters/Abyss/Chimaera"),
            },
            bossPrefabPath = "Monsters/Abyss/BossLeviathan",
        },
    };

    public CoopMonsterData coopNormalMonsterData = new CoopMonsterData
    {
        monsterPrefabPath = "Monsters/Coop/CoralReptile",
        monsterSpritePath = "Monsters/Coop/CoralReptileThumbnail",
        nameKey = "monster_name_coralreptile",
    };

    public CoopMonsterData[] coopSpecialMonsterDataList =
    {
        new CoopMonsterData { monsterPrefabPath = "Monsters/Coop/GuardianTurtle", monsterSpritePath = "Monsters/Coop/GuardianTurtleThumbnail", nameKey = "monster_name_guardianturtle" },
        new CoopMonsterData { monsterPrefabPath = "Monsters/Coop/GuardianCrocodile", monsterSpritePath = "Monsters/Coop/GuardianCrocodileThumbnail", nameKey = "monster_name_guardiancrocodile" },
        new CoopMonsterData { monsterPrefabPath = "Monsters/Coop/GuardianIguana", monsterSpritePath = "Monsters/Coop/GuardianIguanaThumbnail", nameKey = "monster_name_guardianiguana" },
    };

    /// <summary>
    /// The event side has a single special guardian, while the plain side has a list of them.
    /// </summary>
    public CoopMonsterData coopEventNormalMonsterData = new CoopMonsterData
    {
        monsterPrefabPath = "Monsters/Coop/EventReptile",
        monsterSpritePath = "Monsters/Coop/EventReptileThumbnail",
        nameKey = "monster_name_eventreptile",
    };

    public CoopMonsterData coopEventSpecialMonsterData = new CoopMonsterData
    {
        monsterPrefabPath = "Monsters/Coop/GuardianDragon",
        monsterSpritePath = "Monsters/Coop/GuardianDragonThumbnail",
        nameKey = "monster_name_guardiandragon",
    };

    // The area of a stage: areas follow each other every progressPerArea stages, then start over
    public AreaSetting GetAreaSetting(int progress)
    {
        // Stage 1 is the first stage: with 10 per area, stages 1 to 10 give index 0 and stages 11
        // to 20 give index 1. Stage 0 and below are clamped to index 0.
        int index = Mathf.Max(0, progress - 1) / progressPerArea;
        // Past the last area the list starts over: with 3 areas, stage 31 gives index 3, which
        // wraps back to area 0.
        return areaSettings[index % areaSettings.Length];
    }
}
