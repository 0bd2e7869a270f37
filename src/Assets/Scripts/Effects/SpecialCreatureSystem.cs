/*
 * Keeps one special creature slot per entry of CreatureSettings.SpecialCreatures, in that order.
 * init builds the slots and registers them for saving, and Start keeps their final stats in step
 * with the player crabs' averages. Unlocking a slot, whether bought or loaded, also has
 * CreatureSpawnManager start spawning it. Save data is one JSON string per slot, matched back by
 * index.
 */
using Newtonsoft.Json;

public class SpecialCreatureSystem : MonoSingleton<SpecialCreatureSystem>, ISaveGameDataHandler
{
    public enum CreatureType
    {
        EvmevanCrab,
    }

    private SpecialCreatureSlot[] creatureSlots = new SpecialCreatureSlot[0];

    protected override void init()
    {
        // A second call returns here, so the slots are not rebuilt over loaded data nor registered
        // twice.
        if (isInit)
            return;

        base.init();

        SpecialCreatureSlot.Setting[] settings = CreatureSettings.Instance.SpecialCreatures;
        creatureSlots = new SpecialCreatureSlot[settings.Length];
        for (int i = 0; i < settings.Length; i++)
        {
            creatureSlots[i] = new SpecialCreatureSlot(settings[i]);
        }

        SaveGameSystem.Instance.RegisterSaveGameData("SpecialCreature", this);
    }

    private void Start()
    {
        // Stats are recomputed now and again each time the crabs' averages change.
        PlayerCreatureSystem.Instance.OnAverageStatsRecalculated += RecalculateStats;
        RecalculateStats();
    }

    // A special creature hits for a multiple of the crabs' average damage.
    private void RecalculateStats()
    {
        PlayerCreatureSystem crabs = PlayerCreatureSystem.Instance;
        foreach (SpecialCreatureSlot slot in creatureSlots)
        {
            // E.g. average damage 200 with damageMultiplier 1.5 gives 300; critical chance 0.05
            // plus an average of 0.1 gives 0.15; the other stats come from the creature data
            // alone.
            slot.FinalDamage = BigNumber.Round(crabs.AverageDamage * slot.SpecialSetting.damageMultiplier);
            slot.FinalCriticalChance = slot.CreatureData.criticalChance + crabs.AverageCriticalChance;
            slot.FinalCriticalDamage = slot.CreatureData.criticalDamage;
            slot.FinalDodgeChance = slot.CreatureData.dodgeChance;
            slot.FinalSpeed = slot.CreatureData.speed;
            slot.TriggerStatsRecalculated();
        }
    }

    public SpecialCreatureSlot GetCreatureSlotByCreatureType(CreatureType creatureType)
    {
        // Null when no slot has that type.
        return System.Array.Find(creatureSlots, slot => slot.SpecialSetting.creatureType == creatureType);
    }

    public void UnlockCreatureSlot(CreatureType creatureType)
    {
        // Expects the type to have a slot; the result is used without a check.
        SpecialCreatureSlot slot = GetCreatureSlotByCreatureType(creatureType);
        slot.Unlock();
        MonoSingleton<CreatureSpawnManager>.Instance.UnlockSpecialCreatureSpawn(slot);
    }

    public bool HasSpecialSkins(string skinKey)
    {
        return System.Array.Exists(creatureSlots, slot => slot.UnlockedSkins.Contains(skinKey));
    }

    public void UnlockSpecialSkins(string skinKey)
    {
        foreach (SpecialCreatureSlot slot in creatureSlots)
        {
            // Only slots whose setting lists the skin unlock it, which also selects it there.
            if (slot.GetSkinData(skinKey) != null)
                slot.UnlockSkin(skinKey);
        }
    }

    public string GetSaveGameData()
    {
        CreatureSystemSaveData saveData = new CreatureSystemSaveData { Slots = new string[creatureSlots.Length] };
        for (int i = 0; i < creatureSlots.Length; i++)
        {
            saveData.Slots[i] = creatureSlots[i].GetSaveData();
        }

        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        CreatureSystemSaveData saveData = JsonConvert.DeserializeObject<CreatureSystemSaveData>(dataString);
        if (saveData == null || saveData.Slots == null)
            return;

        // Matched by index: saved entries beyond the slots are ignored, and slots beyond the saved
        // entries keep their defaults.
        for (int i = 0; i < creatureSlots.Length && i < saveData.Slots.Length; i++)
        {
            creatureSlots[i].LoadSaveData(saveData.Slots[i]);
            if (!creatureSlots[i].IsLocked)
                MonoSingleton<CreatureSpawnManager>.Instance.UnlockSpecialCreatureSpawn(creatureSlots[i]);
        }
    }
}
