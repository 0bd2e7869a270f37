/*
 * Turns taps and timers into creatures launched with their slot's stats. Start hooks taps and slot
 * unlocks, and registers a spawner for each auto slot that is already unlocked; later unlocks and
 * UnlockSpecialCreatureSpawn add more, one per slot. Each tap launches random player creatures.
 * Update advances each active, unlocked spawner and launches a pooled creature from
 * autoSpawnPosition each time its interval elapses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Taps spawn crabs; unlocked queens and special creatures spawn theirs on a timer. All of them run at the monster.
public class CreatureSpawnManager : MonoSingleton<CreatureSpawnManager>
{
    /// <summary>
    /// Gap between the creatures of one tap: with two extra creatures they launch at the tap, 25
    /// and 50 units to its left.
    /// </summary>
    private const float EXTRA_CREATURE_OFFSET = 25f;

    private class AutoSpawner
    {
        public CreatureSlot slot;
        public float interval;
        public float timer;
        public bool isActive = true;
    }

    public bool hasEffect = true;
    public Vector3 autoSpawnPosition = new Vector3(0f, -300f, 0f);

    private readonly List<AutoSpawner> autoSpawners = new List<AutoSpawner>();

    public event Action<Creature> OnPlayerCreatureSpawn;

    private void Start()
    {
        InputManager.Instance.OnTap += TapHandler;
        PlayerCreatureSystem.Instance.OnCreatureSlotsRecalculated += PlayerCreatureSlotsRecalculatedHandler;
        // The handler covers only later recalculation events, so the averages are computed once
        // here.
        PlayerCreatureSystem.Instance.RecalculateAverageStats();

        foreach (CreatureSlot slot in AutoCreatureSystem.Instance.CreatureSlots)
        {
            // Hooking OnUnlocked before checking IsLocked covers both later unlocks and slots
            // already open; AddAutoSpawner ignores a second registration.
            slot.OnUnlocked += AutoCreatureUnlockedHandler;
            if (!slot.IsLocked)
                UnlockAutoCreatureSpawn((AutoCreatureSlot)slot);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (MonoSingleton<InputManager>.isInstanceReady)
            InputManager.Instance.OnTap -= TapHandler;
    }

    private void AutoCreatureUnlockedHandler(CreatureSlot slot)
    {
        UnlockAutoCreatureSpawn((AutoCreatureSlot)slot);
    }

    private void PlayerCreatureSlotsRecalculatedHandler()
    {
        PlayerCreatureSystem.Instance.RecalculateAverageStats();
    }

    // In a coop fight the taps hit the reptile (CoopGameManager) and no crab runs at the paused stage monster
    private void TapHandler(Vector3 position)
    {
        if (MonoSingleton<CoopGameManager>.Instance.IsInCoopMode)
            return;

        // An ExtraPlayerCreature of 2 gives three launches per tap.
        int count = 1 + MonoSingleton<GlobalStatSystem>.Instance.ExtraPlayerCreature;
        for (int i = 0; i < count; i++)
        {
            Creature creature = PlayerCreatureSystem.Instance.GetRandomCreature().GetComponent<Creature>();
            LaunchPlayerCreature(creature, position + Vector3.left * (EXTRA_CREATURE_OFFSET * i));

            if (OnPlayerCreatureSpawn != null)
                OnPlayerCreatureSpawn(creature);
        }
    }

    /// <summary>
    /// Launches one creature from the given slot, with no extra creatures and no coop check, and
    /// raises the event only when isTriggerEvent is set.
    /// </summary>
    public void SpawnPlayerCreature(Vector3 position, PlayerCreatureSlot originCreatureSlot, bool isTriggerEvent)
    {
        Creature creature = PlayerCreatureSystem.Instance.GetCreature(originCreatureSlot).GetComponent<Creature>();
        LaunchPlayerCreature(creature, position);

        if (isTriggerEvent && OnPlayerCreatureSpawn != null)
            OnPlayerCreatureSpawn(creature);
    }

    private void LaunchPlayerCreature(Creature creature, Vector3 position)
    {
        PlayerCreatureSlot slot = creature.OriginCreatureSlot;
        // The increase is a percent: FinalSpeed 200 with 50 gives 200 x 1.5 = 300.
        float speed = slot.FinalSpeed * (1f + MonoSingleton<GlobalStatSystem>.Instance.SpawnedPlayerCreatureSpeedIncrease / 100f);
        creature.Launch(position, slot.CreaturePrefabName, slot.FinalDamage, slot.FinalCriticalChance, slot.FinalCriticalDamage, slot.FinalDodgeChance, speed);
    }

    public void UnlockAutoCreatureSpawn(AutoCreatureSlot ownerSlot)
    {
        AddAutoSpawner(ownerSlot, CreatureSettings.Instance.autoCreatureSpawnInterval);
    }

    public void UnlockSpecialCreatureSpawn(SpecialCreatureSlot slot)
    {
        AddAutoSpawner(slot, slot.SpecialSetting.spawnInterval);
    }

    /// <summary>
    /// A slot with no registered spawner is ignored; while inactive, the timer keeps its progress.
    /// </summary>
    public void SetAutoSpawnActive(SpecialCreatureSlot slot, bool isActive)
    {
        AutoSpawner spawner = autoSpawners.Find(s => s.slot == slot);
        if (spawner != null)
            spawner.isActive = isActive;
    }

    private void AddAutoSpawner(CreatureSlot slot, float interval)
    {
        if (autoSpawners.Exists(s => s.slot == slot))
            return;

        autoSpawners.Add(new AutoSpawner { slot = slot, interval = interval });
    }

    private void Update()
    {
        foreach (AutoSpawner spawner in autoSpawners)
        {
            if (!spawner.isActive || spawner.slot.IsLocked)
                continue;

            spawner.timer += Time.deltaTime;
            if (spawner.timer >= spawner.interval)
            {
                // Subtracting keeps the overshoot, so interval 2 and timer 2.1 leave 0.1; at most
                // one creature spawns per frame, and any remaining backlog spawns on later frames.
                spawner.timer -= spawner.interval;
                SpawnAutoCreature(spawner.slot, spawner.interval);
            }
        }
    }

    // A queen's creature carries her damage for the whole interval (DPS x seconds).
    private void SpawnAutoCreature(CreatureSlot slot, float interval)
    {
        Monster monster = MonsterSystem.Instance.ActiveMonster;
        // The timer has already been charged, so a spawn skipped here is not made up later.
        if (monster == null || monster.CurrentState != Monster.State.Alive || MonoSingleton<CoopGameManager>.Instance.IsInCoopMode)
            return;

        AutoCreatureSlot autoSlot = slot as AutoCreatureSlot;
        // Slots reach the spawners only through the two Unlock methods, so a slot that is not an
        // auto slot is taken as special.
        CreaturePool pool = autoSlot != null ? autoSlot.CreaturePool : ((SpecialCreatureSlot)slot).CreaturePool;
        // FinalDamage is per second: 12 with a 3-second interval gives 36 for one creature.
        BigNumber damage = BigNumber.Round(slot.FinalDamage * interval);
        Creature creature = pool.RequestObject().GetComponent<Creature>();
        // Unlike tap launches, speed gets no spawn bonus and the prefab name is the pool's.
        creature.Launch(autoSpawnPosition, pool.PoolName, damage, slot.FinalCriticalChance, slot.FinalCriticalDamage, slot.FinalDodgeChance, slot.FinalSpeed);
    }
}
