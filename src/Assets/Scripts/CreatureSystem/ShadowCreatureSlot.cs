// The shadow twin of a crab slot: same creature and level, its own pool of shadow crabs.
public class ShadowCreatureSlot : CreatureSlot
{
    private PlayerCreatureSlot baseCreatureSlot;

    public CreaturePool CreaturePool { get; private set; }

    public override CreatureData CreatureData
    {
        // Null until AssignBaseCreatureSlot is called, since the shadow has no creature of its
        // own.
        get { return baseCreatureSlot != null ? baseCreatureSlot.CreatureData : null; }
    }

    public override string CreaturePrefabName
    {
        // Appending "_Shadow" gives the shadow a pool name distinct from the base slot's; it
        // throws if no base slot is assigned yet.
        get { return baseCreatureSlot.CreaturePrefabName + "_Shadow"; }
    }

    public void AssignBaseCreatureSlot(PlayerCreatureSlot slot)
    {
        baseCreatureSlot = slot;
        // Level is copied once here; later values arrive through BaseSlotStatsRecalculatedHandler.
        BaseSetting = slot.BaseSetting;
        Level = slot.Level;
        CreaturePool = NewPool();

        slot.OnUnlocked += BaseSlotUnlockedHandler;
        slot.OnStatsRecalculated += BaseSlotStatsRecalculatedHandler;
        slot.OnCreatureChanged += BaseSlotCreatureChangedHandler;
    }

    private CreaturePool NewPool()
    {
        // Each new pooled shadow creature records the base slot, not this shadow, as its origin.
        return new CreaturePool(CreaturePrefabName, CreatureData, newObject => newObject.GetComponent<Creature>().OriginCreatureSlot = baseCreatureSlot);
    }

    private void BaseSlotUnlockedHandler(CreatureSlot slot)
    {
        Unlock();
    }

    private void BaseSlotStatsRecalculatedHandler(CreatureSlot slot)
    {
        // The shadow copies every final stat from the base slot instead of computing its own, then
        // raises its own event.
        Level = slot.Level;
        FinalDamage = slot.FinalDamage;
        FinalCriticalChance = slot.FinalCriticalChance;
        FinalCriticalDamage = slot.FinalCriticalDamage;
        FinalDodgeChance = slot.FinalDodgeChance;
        FinalSpeed = slot.FinalSpeed;
        FinalDamageVsBoss = slot.FinalDamageVsBoss;
        TriggerStatsRecalculated();
    }

    private void BaseSlotCreatureChangedHandler(CreatureSlot slot)
    {
        // If the prefab name is unchanged the pool is kept. Otherwise the old pool is destroyed
        // and a new one is built under the new name before listeners are told.
        if (CreaturePool.PoolName == CreaturePrefabName)
            return;

        CreaturePool.Destroy();
        CreaturePool = NewPool();
        TriggerCreatureChanged();
    }
}
