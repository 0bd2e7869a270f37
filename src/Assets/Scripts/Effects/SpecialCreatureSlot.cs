/*
 * A creature slot set up from a Setting, starting at level 1 with the setting's creature data and
 * an empty skin list. It creates its pool on first use and writes level, lock state, unlocked
 * skins and the selected skin as JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

// A special creature (the Evmevan crab): bought once, then it spawns on its own; it can wear skins.
public class SpecialCreatureSlot : CreatureSlot
{
    [Serializable]
    public class Setting
    {
        public SpecialCreatureSystem.CreatureType creatureType;
        public CreatureData creatureData;
        /// <summary>
        /// SpecialCreatureSystem multiplies the crabs' average damage by this.
        /// </summary>
        public float damageMultiplier = 1f;
        public float spawnInterval = 5f;
        public SkinData[] skins = new SkinData[0];
    }

    private CreaturePool creaturePool;

    public Setting SpecialSetting { get; private set; }
    public List<string> UnlockedSkins { get; private set; }
    public string SelectedSkin { get; set; }

    public SpecialCreatureSlot(Setting setting)
    {
        SpecialSetting = setting;
        CreatureData = setting.creatureData;
        CreatureType = UpgradeSystem.CreatureUpgradeType.SpecialCreature;
        UnlockedSkins = new List<string>();
        Level = 1;
    }

    public CreaturePool CreaturePool
    {
        get
        {
            if (creaturePool == null)
                creaturePool = new CreaturePool(CreaturePrefabName, CreatureData);
            return creaturePool;
        }
    }

    public SkinData GetSkinData(string skinKey)
    {
        // Null when no skin of the setting has the key; UnlockSpecialSkins relies on that.
        return Array.Find(SpecialSetting.skins, skin => skin.key == skinKey);
    }

    public void UnlockSkin(string skinKey)
    {
        // A skin already unlocked is neither added again nor reselected; a new one becomes the
        // selected skin.
        if (UnlockedSkins.Contains(skinKey))
            return;

        UnlockedSkins.Add(skinKey);
        SelectedSkin = skinKey;
    }

    public override string GetSaveData()
    {
        return JsonConvert.SerializeObject(new SpecialCreatureSlotSaveData { Lvl = Level, Lock = IsLocked, Skins = UnlockedSkins, SelectedSkin = SelectedSkin });
    }

    public override void LoadSaveData(string data)
    {
        SpecialCreatureSlotSaveData saveData = JsonConvert.DeserializeObject<SpecialCreatureSlotSaveData>(data);
        // A save without skins gives an empty list, so Contains still works.
        UnlockedSkins = saveData.Skins ?? new List<string>();
        SelectedSkin = saveData.SelectedSkin;
        // A slot saved as locked is left as it is.
        if (!saveData.Lock)
            Unlock();
    }
}
