using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using R = CustomCreaturePartSettings.Rarity;

// The player's custom crab, assembled from a body, two claws and legs; its parts add their stats.
public class CustomCreatureManager : MonoSingleton<CustomCreatureManager>, ISaveGameDataHandler
{
    [Serializable]
    public class CustomCrabPoint
    {
        public Vector3 amethystClawsPosition = new Vector3(60f, 20f, 0f);
        public Vector3 amethystLegsPosition = new Vector3(40f, -30f, 0f);
        public Vector3 emeraldClawsPosition = new Vector3(70f, 25f, 0f);
        public Vector3 emeraldLegsPosition = new Vector3(45f, -35f, 0f);
        public Vector3 garnetClawsPosition = new Vector3(80f, 30f, 0f);
        public Vector3 garnetLegsPosition = new Vector3(50f, -40f, 0f);
    }

    public CustomCrabPoint customCrabPoint = new CustomCrabPoint();

    public BodyPartSettings[] bodyParts =
    {
        new BodyPartSettings("body_amethyst", R.Common, new StatBonus(Stat.Type.CustomCreatureDamageIncrease, 10), Creature.Family.Krill),
        new BodyPartSettings("body_emerald", R.Rare, new StatBonus(Stat.Type.CustomCreatureDamageIncrease, 20), Creature.Family.Crab),
        new BodyPartSettings("body_garnet", R.Legendary, new StatBonus(Stat.Type.CustomCreatureDamageIncrease, 40), Creature.Family.Lobster),
    };

    public PartSettings[] clawParts =
    {
        new PartSettings("claw_pincer", R.Common, new StatBonus(Stat.Type.CustomCreatureCriticalChanceIncrease, 2)),
        new PartSettings("claw_hammer", R.Rare, new StatBonus(Stat.Type.CustomCreatureCriticalDamageIncrease, 25)),
    };

    public PartSettings[] legParts =
    {
        new PartSettings("legs_swift", R.Common, new StatBonus(Stat.Type.CustomCreatureSpeedIncrease, 10)),
        new PartSettings("legs_sturdy", R.Rare, new StatBonus(Stat.Type.CustomCreatureDodgeChanceIncrease, 5)),
    };

    // The collection's sets: one crab each, named by its body
    public CustomCreatureSaveData[] creatureSets =
    {
        new CustomCreatureSaveData { Body = "body_amethyst", LClaw = "claw_pincer", RClaw = "claw_pincer", Legs = "legs_swift" },
        new CustomCreatureSaveData { Body = "body_emerald", LClaw = "claw_pincer", RClaw = "claw_hammer", Legs = "legs_swift" },
        new CustomCreatureSaveData { Body = "body_garnet", LClaw = "claw_hammer", RClaw = "claw_hammer", Legs = "legs_sturdy" },
    };

    // A chest's rarity weights, and the owned parts
    private CustomCreatureManagerSaveData savedData = new CustomCreatureManagerSaveData
    {
        ComWeight = 70,
        RareWeight = 25,
        LegWeight = 5,
        Parts = new List<CustomCreaturePartSaveData>(),
    };

    public CustomCreatureData PlayerCustomCreatureData { get; private set; }
    public bool HasUnlockedCustomCreature { get; private set; }

    public event Action PlayerCustomCreatureUpdated;

    protected override void init()
    {
        if (isInit)
            return;

        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("CustomCreature", this);
    }

    public CustomCrabPoint GetCustomCrabPoint
    {
        get { return customCrabPoint; }
    }

    // The custom crab as a coop ally sees it: its parts, stats and the crabs' level.
    public CustomCreatureHelperData InitNewCoopHelper
    {
        get
        {
            if (PlayerCustomCreatureData == null)
                return null;

            PlayerCreatureSystem crabs = PlayerCreatureSystem.Instance;
            GlobalStatSystem stats = MonoSingleton<GlobalStatSystem>.Instance;
            return new CustomCreatureHelperData
            {
                creatureData = savedData.Creature,
                creatureSlotData = new CustomCreatureSlotSaveData
                {
                    Lvl = crabs.GetCrabUpgradeLevel(),
                    Damage = BigNumber.Round(crabs.AverageDamage * (1d + stats.CustomCreatureDamageIncrease / 100d)),
                    Speed = crabs.AverageSpeed * (1f + stats.CustomCreatureSpeedIncrease / 100f),
                    CritRate = crabs.AverageCriticalChance + stats.CustomCreatureCriticalChanceIncrease,
                    CritDamage = crabs.AverageCriticalDamage + stats.CustomCreatureCriticalDamageIncrease,
                    Dodge = crabs.AverageDodgeChance + stats.CustomCreatureDodgeChanceIncrease,
                },
                playerLevel = crabs.GetCrabUpgradeLevel(),
            };
        }
    }

    // The parts named by a crab's keys; null if a key is unknown
    public CustomCreatureData GetCustomCreatureData(CustomCreatureSaveData keys)
    {
        CustomCreatureData data = new CustomCreatureData
        {
            bodyPartSettings = Array.Find(bodyParts, part => part.key == keys.Body),
            leftClawPartSettings = Array.Find(clawParts, part => part.key == keys.LClaw),
            rightClawPartSettings = Array.Find(clawParts, part => part.key == keys.RClaw),
            legsPartSettings = Array.Find(legParts, part => part.key == keys.Legs),
        };
        return Array.Exists(data.Parts, part => part == null) ? null : data;
    }

    // Builds the crab from part keys (the avatar tab, or a load); false if a key is unknown.
    public bool AssembleCustomCreature(string bodyKey, string leftClawKey, string rightClawKey, string legsKey)
    {
        CustomCreatureSaveData keys = new CustomCreatureSaveData { Body = bodyKey, LClaw = leftClawKey, RClaw = rightClawKey, Legs = legsKey };
        CustomCreatureData data = GetCustomCreatureData(keys);
        if (data == null)
            return false;

        SetPartStats(PlayerCustomCreatureData, false);
        PlayerCustomCreatureData = data;
        SetPartStats(data, true);
        HasUnlockedCustomCreature = true;
        savedData.Creature = keys;

        if (PlayerCustomCreatureUpdated != null)
            PlayerCustomCreatureUpdated();

        return true;
    }

    // An owned part, null when not owned
    public CustomCreaturePartSaveData GetOwnedPart(string key)
    {
        return savedData.Parts.Find(part => part.Key == key);
    }

    // An owned part's level (0 when not owned)
    public int GetPartLevel(string key)
    {
        CustomCreaturePartSaveData part = GetOwnedPart(key);
        return part != null ? part.Lvl : 0;
    }

    // The parts are seen: none is new any more
    public void SeeParts()
    {
        savedData.Parts.ForEach(part => part.New = false);
    }

    // Opens one of the player's chests, an event chest once the plain ones are gone: a part drawn by the rarity weights
    // (an event chest's among the legendary parts) joins the owned parts (an owned one rises a level), marked new; the
    // first body, claws and legs held build the crab. Null when there is no chest.
    public PartSettings OpenChest()
    {
        CoopManager coop = MonoSingleton<CoopManager>.Instance;
        bool isEventChest = !coop.UseChest();
        if (isEventChest && !coop.UseEventChest())
            return null;

        int roll = UnityEngine.Random.Range(0, savedData.ComWeight + savedData.RareWeight + savedData.LegWeight);
        R rarity = isEventChest ? R.Legendary : roll < savedData.ComWeight ? R.Common : roll < savedData.ComWeight + savedData.RareWeight ? R.Rare : R.Legendary;
        PartSettings[] drawn = bodyParts.Concat<PartSettings>(clawParts).Concat(legParts).Where(part => part.rarity == rarity).ToArray();
        PartSettings partSettings = drawn[UnityEngine.Random.Range(0, drawn.Length)];

        CustomCreaturePartSaveData owned = GetOwnedPart(partSettings.key);
        if (owned == null)
        {
            owned = new CustomCreaturePartSaveData { Key = partSettings.key };
            savedData.Parts.Add(owned);
        }
        owned.Lvl++;
        owned.New = true;

        if (PlayerCustomCreatureData == null)
        {
            string claw = FirstOwnedKey(clawParts);
            AssembleCustomCreature(FirstOwnedKey(bodyParts), claw, claw, FirstOwnedKey(legParts));
        }
        return partSettings;
    }

    // Puts the next owned part of a slot (0 body, 1 left claw, 2 right claw, 3 legs) on the crab
    public void PutNextOwnedPart(int slot)
    {
        CustomCreatureSaveData crab = savedData.Creature;
        if (crab == null)
            return;

        string[] keys = { crab.Body, crab.LClaw, crab.RClaw, crab.Legs };
        PartSettings[] owned = Array.FindAll(slot == 0 ? bodyParts : slot == 3 ? legParts : clawParts, part => GetOwnedPart(part.key) != null);
        keys[slot] = owned[(Array.FindIndex(owned, part => part.key == keys[slot]) + 1) % owned.Length].key;
        AssembleCustomCreature(keys[0], keys[1], keys[2], keys[3]);
    }

    // Takes the crab's stats off (before a prestige's reset; the crab is assembled again after it)
    public void RemoveStats()
    {
        SetPartStats(PlayerCustomCreatureData, false);
    }

    private string FirstOwnedKey(PartSettings[] parts)
    {
        PartSettings owned = Array.Find(parts, part => GetOwnedPart(part.key) != null);
        return owned != null ? owned.key : null;
    }

    private static void SetPartStats(CustomCreatureData data, bool isAdd)
    {
        if (data == null)
            return;

        foreach (PartSettings part in data.Parts)
        {
            foreach (StatBonus bonus in part.statBonus)
            {
                if (isAdd)
                    MonoSingleton<GlobalStatSystem>.Instance.AddStat(bonus.Stat);
                else
                    MonoSingleton<GlobalStatSystem>.Instance.RemoveStat(bonus.Stat);
            }
        }
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(savedData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        CustomCreatureManagerSaveData data = JsonConvert.DeserializeObject<CustomCreatureManagerSaveData>(dataString);
        if (data == null)
            return;

        savedData = data;
        if (data.Creature != null)
            AssembleCustomCreature(data.Creature.Body, data.Creature.LClaw, data.Creature.RClaw, data.Creature.Legs);
    }
}
