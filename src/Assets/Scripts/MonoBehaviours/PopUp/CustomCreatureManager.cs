using System;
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

    private CustomCreatureManagerSaveData savedData = new CustomCreatureManagerSaveData();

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

    // Builds the crab from part keys (the avatar tab, or a load); false if a key is unknown.
    public bool AssembleCustomCreature(string bodyKey, string leftClawKey, string rightClawKey, string legsKey)
    {
        CustomCreatureData data = new CustomCreatureData
        {
            bodyPartSettings = Array.Find(bodyParts, part => part.key == bodyKey),
            leftClawPartSettings = Array.Find(clawParts, part => part.key == leftClawKey),
            rightClawPartSettings = Array.Find(clawParts, part => part.key == rightClawKey),
            legsPartSettings = Array.Find(legParts, part => part.key == legsKey),
        };
        if (Array.Exists(data.Parts, part => part == null))
            return false;

        SetPartStats(PlayerCustomCreatureData, false);
        PlayerCustomCreatureData = data;
        SetPartStats(data, true);
        HasUnlockedCustomCreature = true;
        savedData.Creature = new CustomCreatureSaveData { Body = bodyKey, LClaw = leftClawKey, RClaw = rightClawKey, Legs = legsKey };

        if (PlayerCustomCreatureUpdated != null)
            PlayerCustomCreatureUpdated();

        return true;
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
