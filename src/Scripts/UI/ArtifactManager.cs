/*
 * init builds one Artifact per entry of artifactDatas, each given the ParentSet picked by its
 * parentSetIndex, and registers with the save system under Artifact. BuyArtifact, UpgradeArtifact,
 * SellArtifact and LoadSaveGameData change levels and spent relics, then raise OnArtifactsUpdated.
 * orderedId and buyCost record owned mutations in purchase order, index for index. A level of zero
 * means not owned, and the relics recorded as spent are exactly what selling returns.
 * GetSpriteData serves icons by name from a collection it grows on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

// The mutations: bought with relics in random order, upgraded with relics, extracted for pearls (relics come back)
public class ArtifactManager : MonoSingleton<ArtifactManager>, ISaveGameDataHandler
{
    /// <summary>
    /// The position in this array is the parentSetIndex that artifactDatas refers to; each of the
    /// three sets has its own family.
    /// </summary>
    public ParentSet[] parentSets =
    {
        new ParentSet { data = new BodyPartSettings { family = Creature.Family.Krill } },
        new ParentSet { data = new BodyPartSettings { family = Creature.Family.Crab } },
        new ParentSet { data = new BodyPartSettings { family = Creature.Family.Lobster } },
    };

    /// <summary>
    /// Nine mutations, three per parent set, keyed by ids 1 to 9. The ids are the save keys, so
    /// they must stay unique and unchanged. Entries without maxLevel keep the ArtifactData default.
    /// </summary>
    public ArtifactData[] artifactDatas =
    {
        new ArtifactData { id = 1, nameKey = "artifact_1_name", descriptionKey = "artifact_1_desc", iconSpriteName = "ui_artifact_01", analyticsName = "GildedShell",
            parentSetIndex = 0, damageStatType = Stat.Type.AllKrillArtifactDamageIncrease, bonusStatType = Stat.Type.GoldDropped, bonusPerLevel = 5 },
        new ArtifactData { id = 2, nameKey = "artifact_2_name", descriptionKey = "artifact_2_desc", iconSpriteName = "ui_artifact_02", analyticsName = "PatientGills",
            parentSetIndex = 0, damageStatType = Stat.Type.AllKrillArtifactDamageIncrease, bonusStatType = Stat.Type.BossTimeIncrease, bonusPerLevel = 2, maxLevel = 25 },
        new ArtifactData { id = 3, nameKey = "artifact_3_name", descriptionKey = "artifact_3_desc", iconSpriteName = "ui_artifact_03", analyticsName = "SharpAntennae",
            parentSetIndex = 0, damageStatType = Stat.Type.AllKrillArtifactDamageIncrease, bonusStatType = Stat.Type.AllKrillCriticalChanceIncrease, bonusPerLevel = 1, maxLevel = 20 },
        new ArtifactData { id = 4, nameKey = "artifact_4_name", descriptionKey = "artifact_4_desc", iconSpriteName = "ui_artifact_04", analyticsName = "RelicPincer",
            parentSetIndex = 1, damageStatType = Stat.Type.AllCrabArtifactDamageIncrease, bonusStatType = Stat.Type.RelicsDroppedIncrease, bonusPerLevel = 5 },
        new ArtifactData { id = 5, nameKey = "artifact_5_name", descriptionKey = "artifact_5_desc", iconSpriteName = "ui_artifact_05", analyticsName = "CrushingClaw",
            parentSetIndex = 1, damageStatType = Stat.Type.AllCrabArtifactDamageIncrease, bonusStatType = Stat.Type.BossHealthReduce, bonusPerLevel = 2, maxLevel = 25 },
        new ArtifactData { id = 6, nameKey = "artifact_6_name", descriptionKey = "artifact_6_desc", iconSpriteName = "ui_artifact_06", analyticsName = "SwiftLegs",
            parentSetIndex = 1, damageStatType = Stat.Type.AllCrabArtifactDamageIncrease, bonusStatType = Stat.Type.AllCrabSpeedIncrease, bonusPerLevel = 2, maxLevel = 25 },
        new ArtifactData { id = 7, nameKey = "artifact_7_name", descriptionKey = "artifact_7_desc", iconSpriteName = "ui_artifact_07", analyticsName = "ThriftyTail",
            parentSetIndex = 2, damageStatType = Stat.Type.AllLobsterArtifactDamageIncrease, bonusStatType = Stat.Type.UpgradeCostReduce, bonusPerLevel = 2, maxLevel = 25 },
        new ArtifactData { id = 8, nameKey = "artifact_8_name", descriptionKey = "artifact_8_desc", iconSpriteName = "ui_artifact_08", analyticsName = "GoldenEye",
            parentSetIndex = 2, damageStatType = Stat.Type.AllLobsterArtifactDamageIncrease, bonusStatType = Stat.Type.GoldenMonsterChanceIncrease, bonusPerLevel = 10 },
        new ArtifactData { id = 9, nameKey = "artifact_9_name", descriptionKey = "artifact_9_desc", iconSpriteName = "ui_artifact_09", analyticsName = "SpinyCarapace",
            parentSetIndex = 2, damageStatType = Stat.Type.AllLobsterArtifactDamageIncrease, bonusStatType = Stat.Type.AllLobsterCriticalDamageIncrease, bonusPerLevel = 10 },
    };

    /// <summary>
    /// Parallel lists: position i holds the id and the buy cost of the i-th owned mutation in
    /// purchase order. They must always be added to and removed from together.
    /// </summary>
    private readonly List<int> orderedId = new List<int>();
    private readonly List<int> buyCost = new List<int>();
    /// <summary>
    /// Created on first use by GetSpriteData.
    /// </summary>
    private tk2dSpriteCollectionData spriteCollection;

    // The banner shown when a buy completes a set
    public ArtifactSetCompleteEffect artifactSetCompleteEffect;

    public event System.Action OnArtifactsUpdated;

    public List<Artifact> Artifacts { get; private set; }

    public int ArtifactsCount { get { return orderedId.Count; } }

    protected override void init()
    {
        // Guards against building the list and registering with the save system twice.
        if (isInit)
            return;

        base.init();
        Artifacts = new List<Artifact>();
        foreach (ArtifactData data in artifactDatas)
            Artifacts.Add(new Artifact(data, parentSets[data.parentSetIndex]));

        SaveGameSystem.Instance.RegisterSaveGameData("Artifact", this);
        // The banner text is set once, and the banner stays hidden until a completed set plays it.
        artifactSetCompleteEffect.textMesh.SetText(Evmevan.Language.Get("ui_text_artifactsetcomplete", "Game"));
        artifactSetCompleteEffect.gameObject.SetActive(false);
    }

    // The relics are already paid; returns null when every mutation is owned
    public Artifact BuyArtifact(int cost)
    {
        // Only unowned mutations are candidates. Random.Range with int bounds excludes the upper
        // bound, so any of them can be picked, e.g. with 4 left the index is 0 to 3.
        List<Artifact> notOwned = Artifacts.FindAll(a => a.Level == 0);
        if (notOwned.Count == 0)
            return null;

        Artifact artifact = notOwned[Random.Range(0, notOwned.Count)];
        orderedId.Add(artifact.data.id);
        buyCost.Add(cost);
        // Assigned rather than added because an unowned mutation has nothing spent; selling resets
        // it to zero.
        artifact.RelicsSpent = cost;
        artifact.SetLevel(1);

        AnalyticsManager.SendResourceEvent(AnalyticsManager.ResourceFlowType.Sink, "Relic", cost, "BuyMutation", artifact.data.analyticsName);
        RaiseArtifactsUpdated();
        // parentSet is compared by reference, which works because init hands every artifact of a
        // set the same instance. E.g. buying the last unowned mutation of set 0 plays the banner.
        if (Artifacts.TrueForAll(a => a.parentSet != artifact.parentSet || a.Level > 0))
            artifactSetCompleteEffect.PlayEffect(null, null);
        return artifact;
    }

    public void UpgradeArtifact(Artifact currentDisplayedArtifact, BigNumber upgradeCost, int upgradeLevels)
    {
        // The cost accumulates into RelicsSpent so selling can return it. The level rises by at
        // least one even when upgradeLevels is zero or negative, e.g. level 4 with upgradeLevels 0
        // becomes 5.
        currentDisplayedArtifact.RelicsSpent += upgradeCost;
        currentDisplayedArtifact.SetLevel(currentDisplayedArtifact.Level + Mathf.Max(1, upgradeLevels));
        RaiseArtifactsUpdated();
    }

    // Extracting gives back every relic spent on the mutation
    public BigNumber CalculateSellArtifactRelicRegained(Artifact currentDisplayedArtifact)
    {
        return currentDisplayedArtifact.RelicsSpent;
    }

    public BigNumber SellArtifact(Artifact currentDisplayedArtifact)
    {
        // An unowned mutation sells for nothing and leaves every list and level untouched.
        if (currentDisplayedArtifact.Level == 0)
            return BigNumber.ZERO;

        BigNumber relics = CalculateSellArtifactRelicRegained(currentDisplayedArtifact);
        // Removing at the same index keeps orderedId and buyCost aligned. An id missing from the
        // order list gives -1 and is skipped.
        int index = orderedId.IndexOf(currentDisplayedArtifact.data.id);
        if (index >= 0)
        {
            orderedId.RemoveAt(index);
            buyCost.RemoveAt(index);
        }

        // Resetting spent relics and level makes the mutation a buy candidate again.
        currentDisplayedArtifact.RelicsSpent = BigNumber.ZERO;
        currentDisplayedArtifact.SetLevel(0);
        RaiseArtifactsUpdated();
        // One mutation fewer makes the next one cheaper
        MonoSingleton<UIManager>.Instance.UpdateBuyArtifactButton();
        return relics;
    }

    private void RaiseArtifactsUpdated()
    {
        if (OnArtifactsUpdated != null)
            OnArtifactsUpdated();
    }

    // Sprites are names here: one collection grows with every icon asked for
    public tk2dSpriteData GetSpriteData(string spriteName)
    {
        // The collection is added as a component on first use. An unknown name appends a
        // definition holding only that name, and its index is the old length of the definition
        // array.
        if (spriteCollection == null)
            spriteCollection = gameObject.AddComponent<tk2dSpriteCollectionData>();

        int index = spriteCollection.GetSpriteIdByName(spriteName, -1);
        if (index < 0)
        {
            List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>(spriteCollection.spriteDefinitions);
            definitions.Add(new tk2dSpriteDefinition { name = spriteName });
            spriteCollection.spriteDefinitions = definitions.ToArray();
            index = definitions.Count - 1;
        }
        // Each call returns a new tk2dSpriteData pointing into the one shared collection.
        return new tk2dSpriteData { Collection = spriteCollection, Index = index };
    }

    public string GetSaveGameData()
    {
        ArtifactManagerSaveData saveData = new ArtifactManagerSaveData();
        // Copies of the lists go into the save data.
        saveData.OrderedId = new List<int>(orderedId);
        saveData.BuyCost = new List<int>(buyCost);
        saveData.Artifacts = new Dictionary<int, ArtifactSaveData>();
        foreach (Artifact artifact in Artifacts)
        {
            // Only owned mutations are written, keyed by id. Absent ids load back as level 0 with
            // nothing spent.
            if (artifact.Level > 0)
                saveData.Artifacts.Add(artifact.data.id, new ArtifactSaveData { Lvl = artifact.Level, Relics = artifact.RelicsSpent });
        }
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        ArtifactManagerSaveData saveData;
        // The format is chosen by the text: a Relics value written as a JSON object selects the
        // current type. Anything else is read with the older type and converted through ParseFrom.
        if (dataString.Contains("\"Relics\":{"))
        {
            saveData = JsonConvert.DeserializeObject<ArtifactManagerSaveData>(dataString);
        }
        else
        {
            // Saves up to 3.2.2 kept the relics as plain integers
            saveData = new ArtifactManagerSaveData();
            saveData.ParseFrom(JsonConvert.DeserializeObject<ArtifactManagerSaveData_v3_2_2>(dataString));
        }

        // Cleared first so loading replaces rather than appends; null lists in the save leave them
        // empty.
        orderedId.Clear();
        buyCost.Clear();
        if (saveData.OrderedId != null)
            orderedId.AddRange(saveData.OrderedId);
        if (saveData.BuyCost != null)
            buyCost.AddRange(saveData.BuyCost);

        // Every artifact is set from the save or reset, so state from before the load never
        // survives.
        foreach (Artifact artifact in Artifacts)
        {
            ArtifactSaveData artifactSaveData;
            if (saveData.Artifacts != null && saveData.Artifacts.TryGetValue(artifact.data.id, out artifactSaveData))
            {
                artifact.RelicsSpent = artifactSaveData.Relics;
                artifact.SetLevel(artifactSaveData.Lvl);
            }
            else
            {
                artifact.RelicsSpent = BigNumber.ZERO;
                artifact.SetLevel(0);
            }
        }
        // Raised once after every artifact is loaded, rather than once per artifact.
        RaiseArtifactsUpdated();
    }
}
