/*
 * Manages the monster side of the battle as a lazily created singleton. It loads an area's monster
 * prefabs into object pools, chooses and spawns the next monster, runs boss timers and the tongue
 * attack, and relays monster events to subscribers. Each area load swaps the normal, boss, golden
 * and golden boss pools. It also preloads part of the next area's set so the following load can
 * reuse it. SpawnNextMonster draws from those pools by name, sets health, level and gold from
 * FormulaCalculations, attaches handlers and, for boss types, starts countdown coroutines on the
 * monster itself. Co-op monsters are instantiated straight from Resources instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonsterSystem
{
    #region Properties & Fields
    /// <summary>
    /// Initial pool size for normal, golden, golden boss and preloaded monster pools, all created
    /// with GrowMode.AutoGrow; boss pools start at 1 instead.
    /// </summary>
    private const int MONSTER_POOL_SIZE = 2;
    /// <summary>
    /// Golden chance in percent before bonuses; GetGoldenMonsterChance turns it into a 0 to 1
    /// probability.
    /// </summary>
    private const int GOLDEN_MONSTER_BASE_CHANCE = 2;
    /// <summary>
    /// How many entries from the start of the next set's path list are considered for preloading.
    /// </summary>
    private const int PRELOAD_MONSTER_COUNT = 1;

    /// <summary>
    /// Pool names that normal spawns pick from at random; a name enters here only once its pool
    /// exists, either through AddMonsterToList or by merging preloaded paths.
    /// </summary>
    private List<string> monsterNameList = new List<string>();
    /// <summary>
    /// Resources paths loaded for the current monster set; compared with the incoming set to decide
    /// what to add and what to drop.
    /// </summary>
    private List<string> currentMonstersPrefabPath = new List<string>();
    private Tongue tongue;

    /// <summary>
    /// Maps a Resources path to the loaded prefab's name, which is also its pool key. Entries are
    /// added the first time a path loads and are not removed here, so later lookups by path rely on
    /// that path having been loaded once.
    /// </summary>
    private Dictionary<string, string> monstersNameByPrefabPath = new Dictionary<string, string>();
    /// <summary>
    /// Name captured by SaveCurrentMonster; SpawnNextMonster reuses it only for boss types until
    /// ClearSavedMonster empties it.
    /// </summary>
    private string savedMonsterName = string.Empty;
    private string currentMonsterName = string.Empty;
    /// <summary>
    /// Each current path and name pair records what the matching special pool holds; a path
    /// mismatch on a later load destroys the old pool by its stored name and builds a new one.
    /// </summary>
    private string currentGoldenMonsterPrefabPath = string.Empty;
    private string currentGoldenMonsterName = string.Empty;
    private string currentBossMonsterPrefabPath = string.Empty;
    private string currentBossMonsterName = string.Empty;
    private string currentGoldenBossPrefabPath = string.Empty;
    private string currentGoldenBossName = string.Empty;
    /// <summary>
    /// Paths from the next set that already have pools but are not yet offered for spawning; the
    /// next LoadMonsterListCoroutine merges them into the current lists.
    /// </summary>
    private List<string> preloadedMonstersPrefabPath = new List<string>();
    /// <summary>
    /// Tongue attack animation captured with the saved monster; when set it overrides the animation
    /// passed to SpawnNextMonster.
    /// </summary>
    private AnimationState savedTongueAttackAnimation;
    /// <summary>
    /// Set chosen for the preload area; it becomes the current set on the next load call, which is
    /// what lets the preloaded monsters be reused.
    /// </summary>
    private AreaSetting.MonsterSet nextMonsterSet;
    /// <summary>
    /// Co-op boss data chosen by RecheckCurrentCoopBossData; null until the first recheck.
    /// </summary>
    private CoopMonsterData currentSpecialMonsterData;

    /// <summary>
    /// Each event is raised only when it has subscribers, from the monster handlers, the spawn code
    /// or the boss timer below.
    /// </summary>
    public event Action<Monster, BigNumber> OnMonsterDamaged;
    public event Action<Monster> OnMonsterDied;
    public event Action<Monster> OnMonsterDeactivated;
    public event Action<Monster> OnMonsterSettled;
    public event Action<Monster> OnMonsterSpawned;
    public event Action<Monster> OnBossTimerExpired;

    private static MonsterSystem instance;

    public static MonsterSystem Instance
    {
        get
        {
            // The PollingHelper subscription is made only when a new instance is created, so it
            // happens once per instance; DestroyInstance removes it again.
            if (instance == null)
            {
                instance = new MonsterSystem();
                MonoSingleton<PollingHelper>.Instance.OnUpdate += instance.PollingHelperUpdateHandler;
            }
            return instance;
        }
    }
    /// <summary>
    /// Runs every frame through PollingHelper; damage is applied only while the stat system is
    /// ready and the active monster is alive.
    /// </summary>
    private void PollingHelperUpdateHandler()
    {
        if (MonoSingleton<GlobalStatSystem>.isInstanceReady && ActiveMonster != null && ActiveMonster.CurrentState == Monster.State.Alive)
        {
            // Add constant damage per second to the active monster
            if (MonoSingleton<GlobalStatSystem>.Instance.ConstantDamageToMonster > 0)
            {
                // ConstantDamageToMonster is a percent of average damage per second, scaled by
                // frame time. Example: a value of 10 with a 0.02 s frame gives 10 / 100 × 0.02 =
                // 0.002 times AverageDamage this frame, about 0.1 times per second.
                BigNumber damage = PlayerCreatureSystem.Instance.AverageDamage * (MonoSingleton<GlobalStatSystem>.Instance.ConstantDamageToMonster / 100f * Time.deltaTime);
                ActiveMonster.ReceiveDamage(damage);
            }      
        }
    }

    /// <summary>
    /// Tears down the singleton: handlers come off the active monster, and the update subscription
    /// is removed if PollingHelper still exists. The next Instance access builds a fresh object
    /// with empty lists, pool names and saved monster.
    /// </summary>
    public static void DestroyInstance()
    {
        if (instance != null && instance.ActiveMonster != null)
        {
            instance.DetachMonsterEventsHandler(instance.ActiveMonster);
        }
        if (instance != null && MonoSingleton<PollingHelper>.isInstanceReady)
        {
            MonoSingleton<PollingHelper>.Instance.OnUpdate -= instance.PollingHelperUpdateHandler;
        }
        instance = null;
    }

    // Properties exposure
    public Monster ActiveMonster { get; private set; }

    private bool isMonsterPaused;
    /// <summary>
    /// Setting this pushes the flag to the current ActiveMonster; the boss countdown coroutines
    /// also read this property each frame to decide whether to advance.
    /// </summary>
    public bool IsMonsterPaused
    {
        get
        {
            return isMonsterPaused;
        }

        set
        {
            isMonsterPaused = value;
            if (ActiveMonster != null)
             ActiveMonster.IsPaused = isMonsterPaused;
        }
    }

    // CoopMonsterData
    public CoopMonsterData CurrentSpecialMonsterData
    {
        // Read-only view; it changes only in RecheckCurrentCoopBossData, which SpawnCoopMonster
        // calls while the data is still null.
        get { return currentSpecialMonsterData; }
    }

    #endregion

    #region Monster Loading

    /// <summary>
    /// Coroutine form of area loading: each load is yielded in turn, so the golden, golden boss and
    /// monster list loads finish one after another and all pools exist when it ends. The current
    /// set is the previous call's preload choice if there is one, else a random pick from this
    /// area.
    /// </summary>
    public IEnumerator LoadAreaMonsterAsyncCoroutine(MonoBehaviour monobehaviour, AreaSetting areaSetting, AreaSetting preloadAreaSetting = null)
    {
        // Determine the current monster set randomly
        AreaSetting.MonsterSet currentMonsterSet;

        // A previously chosen next set takes priority over a fresh random choice, so the monsters
        // preloaded for it match what is now loaded.
        if (nextMonsterSet != null)
        {
            currentMonsterSet = nextMonsterSet;
        }
        else
        {
            currentMonsterSet = areaSetting.monsterSets.Choice();
        }

        // Choose the next monster set randomly
        if (preloadAreaSetting != null)
        {
            // Without a preload area, nextMonsterSet keeps whatever value it already had and is
            // still passed as the preload set below.
            nextMonsterSet = preloadAreaSetting.monsterSets.Choice();
        }

        // Load for Golden monster, boss, and golden boss monster prefab
        if (areaSetting.goldenMonsterPrefabPath != currentGoldenMonsterPrefabPath)
        {
            // Comparing with the stored path lets a reload of the same area skip the golden pool
            // rebuild.
            yield return monobehaviour.StartCoroutine(LoadGoldenMonsterCoroutine(areaSetting.goldenMonsterPrefabPath));
        }

        if (areaSetting.goldenBossPrefabPath != currentGoldenBossPrefabPath)
        {
            yield return monobehaviour.StartCoroutine(LoadGoldenBossCoroutine(areaSetting.goldenBossPrefabPath));
        }

        // Start loading the monster set
        yield return monobehaviour.StartCoroutine(LoadMonsterListCoroutine(currentMonsterSet, areaSetting.bossPrefabPath, nextMonsterSet));        
    }

    /// <summary>
    /// Same set selection as LoadAreaMonsterAsyncCoroutine, but each load is started with
    /// StartCoroutine and not awaited. The coroutines run side by side, and the method returns
    /// before any pool is guaranteed to exist.
    /// </summary>
    public void LoadAreaMonster(MonoBehaviour monobehaviour, AreaSetting areaSetting, AreaSetting preloadAreaSetting = null)
    {
        // Determine the current monster set randomly
        AreaSetting.MonsterSet currentMonsterSet;

        if (nextMonsterSet != null)
        {
            currentMonsterSet = nextMonsterSet;
        }
        else
        {
            currentMonsterSet = areaSetting.monsterSets.Choice();
        }

        // Choose the next monster set randomly
        if (preloadAreaSetting != null)
        {
            nextMonsterSet = preloadAreaSetting.monsterSets.Choice();
        }

        // Load for Golden monster, boss, and golden boss monster prefab
        if (areaSetting.goldenMonsterPrefabPath != currentGoldenMonsterPrefabPath)
        {
            monobehaviour.StartCoroutine(LoadGoldenMonsterCoroutine(areaSetting.goldenMonsterPrefabPath));
        }

        if (areaSetting.goldenBossPrefabPath != currentGoldenBossPrefabPath)
        {
            monobehaviour.StartCoroutine(LoadGoldenBossCoroutine(areaSetting.goldenBossPrefabPath));
        }

        // Start loading the monster set
        monobehaviour.StartCoroutine(LoadMonsterListCoroutine(currentMonsterSet, areaSetting.bossPrefabPath, nextMonsterSet));     
    }

    /// <summary>
    /// Brings the pools in line with a monster set in a fixed order: merge preloaded paths, work
    /// out paths to drop and add, load additions, swap the boss pool, destroy dropped pools,
    /// preload the next set, then unload unused assets. Names leave monsterNameList before new
    /// loads start, so spawns stop picking dropped monsters at once. Their pools are destroyed only
    /// after the additions and boss are ready. Short 0.1 s waits spread the work over time.
    /// </summary>
    private IEnumerator LoadMonsterListCoroutine(AreaSetting.MonsterSet monsterSet, string bossMonsterPrefabPath, AreaSetting.MonsterSet preloadMonsterSet = null)
    {
        // First check if preloaded monster is exist, then load the preloaded monster
        string[] monstersPrefabPathList = monsterSet.monstersPrefabPath;
        List<string> monsterPathToRemove = new List<string>();

        // Preloaded monsters already got pools in the previous call, so their paths and names are
        // added directly here rather than through AddMonsterToList, which would try to create the
        // pool again.
        for (int ii = 0; ii < preloadedMonstersPrefabPath.Count; ii++)
        {
            if (!currentMonstersPrefabPath.Contains(preloadedMonstersPrefabPath[ii]))
            {
                currentMonstersPrefabPath.Add(preloadedMonstersPrefabPath[ii]);
            }

            // The path was recorded in monstersNameByPrefabPath when it was preloaded, so this
            // lookup finds it.
            string monsterName = monstersNameByPrefabPath[preloadedMonstersPrefabPath[ii]];
            if (!monsterNameList.Contains(monsterName))
            {
                monsterNameList.Add(monsterName);
            }
        }

        // Emptied after merging; the preload step at the end refills it for the following set.
        // Example: current paths A, B and preloaded P against a new set of B and C give A and P to
        // drop and C to add.
        preloadedMonstersPrefabPath.Clear();

        // Get the monster prefab path that need to be deleted by compare old path to the new path
        monsterPathToRemove = currentMonstersPrefabPath.Except(monstersPrefabPathList);

        // Remove the old monster name and prefab path
        foreach (string monsterPath in monsterPathToRemove)
        {            
            // Only the path and the spawnable name go here; the pool itself is destroyed further
            // down.
            currentMonstersPrefabPath.Remove(monsterPath);

            string monsterName = monstersNameByPrefabPath[monsterPath];
            if (monsterNameList.Contains(monsterName))
            {
                monsterNameList.Remove(monsterName);
            }
        }    

        // Get the monster that need to be loaded by compare new path to the current path
        string[] monsterPathToAdd = monstersPrefabPathList.Except(currentMonstersPrefabPath);

        // Start loading new monster
        // if monster name list count >= 1, initiate load async else load synchronously
        if (monsterNameList.Count > 0)
        {
            // Load monster async (for monster that is already shown)
            for (int ii = 0; ii < monsterPathToAdd.Length; ii++)
            {
                // This branch runs when some names are still spawnable, so every new prefab can
                // load asynchronously; the Contains check skips any path already in the current
                // list.
                if (!currentMonstersPrefabPath.Contains(monsterPathToAdd[ii]))
                {
                    // Polls isDone once per frame; the prefab's name, which becomes its pool key,
                    // is known only once the asset has loaded.
                    ResourceRequest request = Resources.LoadAsync<GameObject>(monsterPathToAdd[ii]);
                    while (!request.isDone)
                    {
                        yield return null;
                    }

                    UnityEngine.Object newMonsterObject = request.asset;

                    if (!monstersNameByPrefabPath.ContainsKey(monsterPathToAdd[ii]))
                    {
                        monstersNameByPrefabPath.Add(monsterPathToAdd[ii], newMonsterObject.name);
                    }

                    // AddMonsterToList creates the pool and makes the name spawnable before the
                    // path is recorded as current.
                    AddMonsterToList(newMonsterObject as GameObject);
                    currentMonstersPrefabPath.Add(monsterPathToAdd[ii]);

                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
        else
        {
            // Load monster synchronously (for monster that the user haven't seen)
            monsterPathToAdd = monsterPathToAdd.Shuffle();

            // Load the first monster synchronously
            if (!currentMonstersPrefabPath.Contains(monsterPathToAdd[0]))
            {
                // With no spawnable names left, the first shuffled path loads synchronously, so a
                // name reaches monsterNameList before the coroutine first yields; the rest then
                // load asynchronously from index 1.
                UnityEngine.Object newMonsterObject = Resources.Load(monsterPathToAdd[0]);

                if (!monstersNameByPrefabPath.ContainsKey(monsterPathToAdd[0]))
                {
                    monstersNameByPrefabPath.Add(monsterPathToAdd[0], newMonsterObject.name);
                }

                AddMonsterToList(newMonsterObject as GameObject);
                currentMonstersPrefabPath.Add(monsterPathToAdd[0]);

                yield return new WaitForSeconds(0.1f);
            }

            // Load other monster asynchronously
            for (int ii = 1; ii < monsterPathToAdd.Length; ii++)
            {
                // Same asynchronous load as the other branch, for the remaining shuffled paths.
                if (!currentMonstersPrefabPath.Contains(monsterPathToAdd[ii]))
                {
                    ResourceRequest request = Resources.LoadAsync<GameObject>(monsterPathToAdd[ii]);
                    while (!request.isDone)
                    {
                        yield return null;
                    }

                    UnityEngine.Object newMonsterObject = request.asset;

                    if (!monstersNameByPrefabPath.ContainsKey(monsterPathToAdd[ii]))
                    {
                        monstersNameByPrefabPath.Add(monsterPathToAdd[ii], newMonsterObject.name);
                    }

                    AddMonsterToList(newMonsterObject as GameObject);
                    currentMonstersPrefabPath.Add(monsterPathToAdd[ii]);

                    yield return new WaitForSeconds(0.1f);
                }
            }
        }        

        // Checking boss path health for update
        if (bossMonsterPrefabPath != currentBossMonsterPrefabPath)
        {
            // The old boss pool, if any, is destroyed before the new boss prefab loads.
            if (MonoSingleton<ObjectPoolManager>.Instance.HasPool(currentBossMonsterName))
            {
                MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(currentBossMonsterName);
            }

            ResourceRequest request = Resources.LoadAsync<GameObject>(bossMonsterPrefabPath);
            while (!request.isDone)
            {
                yield return null;
            }

            GameObject newBossMonsterObject = request.asset as GameObject;

            // The boss pool starts with one object, unlike the MONSTER_POOL_SIZE used elsewhere.
            // Name and path are stored only after the pool exists, so the next comparison sees the
            // new boss.
            MonoSingleton<ObjectPoolManager>.Instance.CreatePool(newBossMonsterObject.name, newBossMonsterObject,
                                    MonoSingleton<GameManager>.Instance.monstersContainer, 1, ObjectPool.GrowMode.AutoGrow, true);
            currentBossMonsterName = newBossMonsterObject.name;
            currentBossMonsterPrefabPath = bossMonsterPrefabPath;
            yield return new WaitForSeconds(0.1f);
        }
        
        // Unload and destroy obsolete monster pool
        foreach (string monsterPrefabPath in monsterPathToRemove)
        {
            // Dropped paths were loaded earlier, so their names are in the map; one pool is
            // destroyed per 0.1 s wait.
            string monsterNameToRemove = monstersNameByPrefabPath[monsterPrefabPath];
            MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(monsterNameToRemove);
            yield return new WaitForSeconds(0.1f);
        }

        // Preload preview monster on the next zone
        if (preloadMonsterSet != null)
        {
            // Only the first PRELOAD_MONSTER_COUNT entries of the next set are considered.
            // HasIndex skips indexes past the end of a shorter set, and paths already current or
            // already preloaded are skipped.
            for (int ii = 0; ii < PRELOAD_MONSTER_COUNT; ii++)
            {
                if (preloadMonsterSet.monstersPrefabPath.HasIndex(ii))
                {
                    // Check if the current monster have this monster prefaath. If exist, skip preloading monster
                    if (currentMonstersPrefabPath.Contains(preloadMonsterSet.monstersPrefabPath[ii]))
                        continue;

                    // Check if the preloaded monster have this monster prefaath. If exist, skip preloading monster
                    if (preloadedMonstersPrefabPath.Contains(preloadMonsterSet.monstersPrefabPath[ii]))
                        continue;

                    ResourceRequest request = Resources.LoadAsync<GameObject>(preloadMonsterSet.monstersPrefabPath[ii]);

                    while (!request.isDone)
                    {
                        yield return null;
                    }

                    UnityEngine.Object newMonsterObject = request.asset;
                    if (!monstersNameByPrefabPath.ContainsKey(preloadMonsterSet.monstersPrefabPath[ii]))
                    {
                        monstersNameByPrefabPath.Add(preloadMonsterSet.monstersPrefabPath[ii], newMonsterObject.name);
                    }

                    // The pool is created now, but the name is not added to monsterNameList, so
                    // the preloaded monster cannot be spawned until the next load merges it.
                    MonoSingleton<ObjectPoolManager>.Instance.CreatePool(newMonsterObject.name, newMonsterObject as GameObject,
                        MonoSingleton<GameManager>.Instance.monstersContainer, MONSTER_POOL_SIZE, ObjectPool.GrowMode.AutoGrow, true);
                    preloadedMonstersPrefabPath.Add(preloadMonsterSet.monstersPrefabPath[ii]);
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        // Runs after dropped pools were destroyed, so the prefabs they held can be released.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Swaps the golden monster pool: the old pool is destroyed by its stored name, the new prefab
    /// loads synchronously, and a pool of MONSTER_POOL_SIZE is created under the prefab's name. All
    /// the work happens before the single trailing yield.
    /// </summary>
    private IEnumerator LoadGoldenMonsterCoroutine(string goldenMonsterPrefabPath)
    {
        if (goldenMonsterPrefabPath != currentGoldenMonsterPrefabPath)
        {
            if (MonoSingleton<ObjectPoolManager>.Instance.HasPool(currentGoldenMonsterName))
            {
                MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(currentGoldenMonsterName);
            }

            GameObject goldenMonsterObject = Resources.Load<GameObject>(goldenMonsterPrefabPath);

            MonoSingleton<ObjectPoolManager>.Instance.CreatePool(goldenMonsterObject.name, goldenMonsterObject,
                                    MonoSingleton<GameManager>.Instance.monstersContainer, MONSTER_POOL_SIZE, ObjectPool.GrowMode.AutoGrow, true);
            currentGoldenMonsterName = goldenMonsterObject.name;
            currentGoldenMonsterPrefabPath = goldenMonsterPrefabPath;
        }

        yield return null;
    }

    /// <summary>
    /// Same swap pattern for the boss pool, with an initial size of 1.
    /// </summary>
    private IEnumerator LoadBossCoroutine(string bossMonsterPrefabPath)
    {
        if (bossMonsterPrefabPath != currentBossMonsterPrefabPath)
        {
            if (MonoSingleton<ObjectPoolManager>.Instance.HasPool(currentBossMonsterName))
            {
                MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(currentBossMonsterName);
            }

            GameObject bossMonsterObject = Resources.Load<GameObject>(bossMonsterPrefabPath);

            MonoSingleton<ObjectPoolManager>.Instance.CreatePool(bossMonsterObject.name, bossMonsterObject,
                                    MonoSingleton<GameManager>.Instance.monstersContainer, 1, ObjectPool.GrowMode.AutoGrow, true);
            currentBossMonsterName = bossMonsterObject.name;
            currentBossMonsterPrefabPath = bossMonsterPrefabPath;
        }
        yield return null;
    }

    /// <summary>
    /// Same swap pattern for the golden boss pool, sized MONSTER_POOL_SIZE.
    /// </summary>
    private IEnumerator LoadGoldenBossCoroutine(string goldenBossPrefabPath)
    {
        if (goldenBossPrefabPath != currentGoldenBossPrefabPath)
        {
            if (MonoSingleton<ObjectPoolManager>.Instance.HasPool(currentGoldenBossName))
            {
                MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(currentGoldenBossName);
            }

            GameObject goldenBossObject = Resources.Load<GameObject>(goldenBossPrefabPath);

            MonoSingleton<ObjectPoolManager>.Instance.CreatePool(goldenBossObject.name, goldenBossObject,
                                    MonoSingleton<GameManager>.Instance.monstersContainer, MONSTER_POOL_SIZE, ObjectPool.GrowMode.AutoGrow, true);
            currentGoldenBossName = goldenBossObject.name;
            currentGoldenBossPrefabPath = goldenBossPrefabPath;
        }
        yield return null;
    }

    /// <summary>
    /// The name check keeps one pool per prefab name; a prefab whose name is already spawnable is
    /// ignored, and no second pool is made.
    /// </summary>
    private void AddMonsterToList(GameObject monsterObject)
    {
        if (!monsterNameList.Contains(monsterObject.name))
        {
            monsterNameList.Add(monsterObject.name);
            MonoSingleton<ObjectPoolManager>.Instance.CreatePool(monsterObject.name, monsterObject,
                                        MonoSingleton<GameManager>.Instance.monstersContainer, MONSTER_POOL_SIZE, ObjectPool.GrowMode.AutoGrow, true);
        }
    }

    /// <summary>
    /// Mirror of AddMonsterToList: the pool is destroyed only if the name was registered.
    /// </summary>
    private void RemoveMonsterFromList(GameObject monsterObject)
    {
        if (monsterNameList.Contains(monsterObject.name))
        {
            monsterNameList.Remove(monsterObject.name);
            MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(monsterObject.name);
        }
    }

    /// <summary>
    /// Raises OnMonsterSettled for a monster the caller reports; this system does not track
    /// settling itself.
    /// </summary>
    public void TriggerMonsterSettled(Monster monster)
    {
        if (OnMonsterSettled != null)
            OnMonsterSettled(monster);
    }

    #endregion

    #region Monster Spawn Helper

    /// <summary>
    /// Spawns only when there is no active monster or it is dead or inactive; otherwise it returns
    /// null and changes nothing. Type comes from prefixedType or from progress plus golden rolls,
    /// and level from monsterLevel or progress. The pool name comes from the saved monster, the
    /// caller, or the area's pools. The result becomes ActiveMonster and gets handlers; boss types
    /// also start the attack and boss timers.
    /// </summary>
    public Monster SpawnNextMonster
    (
        Vector3 spawnPosition,
        Monster.Type? prefixedType = null,
        string monsterName = "",
        AnimationState tongueAttackAnimation = null,
        int monsterLevel = 0
    )
    {     
        if (ActiveMonster == null || ActiveMonster.CurrentState == Monster.State.Dead || ActiveMonster.CurrentState == Monster.State.Inactive)
        {
            // Give default value for monsterType
            Monster.Type monsterType = Monster.Type.Normal;

            // Get the area Id of the player
            int areaId = PlayerSystem.Instance.Progress;

            // Determine the monster's type. If prefixedType != null, set the monsterType to prefixed type.
            // Otherwise, set it randomly based on the area progress (and the chance, if boss. Also golden monster dependes on Lifeform's level)
            if (prefixedType != null)
            {
                // A prefixed type skips the progress rule and both golden rolls. Otherwise only
                // Normal and Prestige_NoReset modes take a type from progress; other modes stay
                // Normal. Once golden monsters are unlocked, Normal may become Golden via
                // GetGoldenMonsterChance in thousandths. Boss or MiniBoss may become GoldenBoss
                // with GoldenBossMonsterChance out of 100.
                monsterType = (Monster.Type)prefixedType;
            }
            else
            {
                // Determine the monster type by progress only in Normal or Prestige_NoReset mode
                if (MonoSingleton<GameManager>.Instance.CurrentGameMode == GameManager.GameMode.Normal
                    || MonoSingleton<GameManager>.Instance.CurrentGameMode == GameManager.GameMode.Prestige_NoReset)
                    monsterType = FormulaCalculations.GetMonsterTypeByProgress(areaId);

                // Check if monsterType is Normal, if yes = we can check golden monster chance
                if (monsterType == Monster.Type.Normal)
                {
                    // Golden monsters stay locked before the first prestige until the required progress is passed
                    if (!(PlayerSystem.Instance.PrestigeCount == 0 && areaId <= FormulaSettings.Instance.gameVars.goldenMonsterUnlockProgressRequirement))
                    {
                        // Generate golden monster chance
                        int goldenChance = Mathf.RoundToInt(GetGoldenMonsterChance() * 1000);

                        // Winna Winna Chicken Dinner
                        if (RandomEx.Chance(goldenChance, 1000))
                            monsterType = Monster.Type.Golden;
                    }
                }
                else if (monsterType == Monster.Type.Boss || monsterType == Monster.Type.MiniBoss)
                {
                    // Check for golden boss monster
                    if (RandomEx.Chance(MonoSingleton<GlobalStatSystem>.Instance.GoldenBossMonsterChance, 100))
                        monsterType = Monster.Type.GoldenBoss;
                }
            }

            // Get level from area. If level is set for the parameter, that means fight monster that is outside the current zone
            int level;
            // A positive monsterLevel overrides the progress-based level; zero or below falls back
            // to GetLevelFromProgress.
            if (monsterLevel > 0)
            {
                level = monsterLevel;
            }
            else
            {
                level = FormulaCalculations.GetLevelFromProgress(areaId);
            }

            // Monster health
            BigNumber health = FormulaCalculations.CalculateMonsterHealth(level, monsterType);

            // Check if we got any saved monster. If so, store its name and initialize the current monster with the saved one
            if (!string.IsNullOrEmpty(savedMonsterName))
            {
                // The saved name replaces any passed name only for Boss, MiniBoss and GoldenBoss,
                // and it is not cleared here, so it keeps applying until ClearSavedMonster.
                switch (monsterType)
                {
                    case Monster.Type.Boss:
                    case Monster.Type.MiniBoss:
                    case Monster.Type.GoldenBoss:
                        monsterName = this.savedMonsterName;
                        break;
                }
            }
            // A saved animation overrides the argument for every type, though only the boss branch
            // below uses it.
            if (savedTongueAttackAnimation != null)
            {
                tongueAttackAnimation = savedTongueAttackAnimation;
            }

            // Check if the monsterName selection is set by spawningMonster override (NOT SAVED MONSTER)
            if (monsterName == string.Empty)
            {
                // An empty name means no override: DailyBoss and Tutorial use the DailyDungeonBoss
                // pool, and the special types use the names stored when their pools were built.
                // Every other type, MiniBoss included, picks a random spawnable name.
                switch (monsterType)
                {
                    case Monster.Type.DailyBoss:
                    case Monster.Type.Tutorial:
                        monsterName = "DailyDungeonBoss";
                        break;
                    case Monster.Type.Boss:
                        monsterName = currentBossMonsterName;
                        break;
                    case Monster.Type.Golden:
                        monsterName = currentGoldenMonsterName;
                        break;
                    case Monster.Type.GoldenBoss:
                        monsterName = currentGoldenBossName;
                        break;
                    default:
                        monsterName = RandomEx.Choice(monsterNameList);
                        break;
                }
            }
            
            // Create the monster and wire all the events handlers
            GameObject monsterObject = MonoSingleton<ObjectPoolManager>.Instance.RequestObject(monsterName);
            // The pooled object must carry a Monster component; it becomes ActiveMonster before
            // setup, so the health UI update below reads the new monster.
            Monster monster = monsterObject.GetComponent<Monster>();
            ActiveMonster = monster;

            monster.type = monsterType;
            monster.maxHealth = health;
            monster.level = level; 
            monster.goldAmount = FormulaCalculations.CalculateMonsterGold(level, monsterType); 

            // PreEnable gets true only in Special_Charge mode and false in every other mode.
            if (MonoSingleton<GameManager>.Instance.CurrentGameMode == GameManager.GameMode.Special_Charge)
                monster.PreEnable();
            else
                monster.PreEnable(false);

            // Handlers are attached before the object is activated, so anything the monster raises
            // once enabled reaches this system.
            AttachMonsterEventsHandler(monster);

            // Activate the monster
            monsterObject.transform.position = spawnPosition;
            monsterObject.SetActive(true);
            MonoSingleton<UIManager>.Instance.UpdateMonsterHealthUI(ActiveMonster);

            // Initialize monster title
            if (monsterType == Monster.Type.MiniBoss
                || monsterType == Monster.Type.Boss
                || monsterType == Monster.Type.DailyBoss
                || monsterType == Monster.Type.GoldenBoss
                || monsterType == Monster.Type.Tutorial)
            {
                // Boss types re-dress the registered tongue: the saved or passed animation if
                // there is one, else a random one, plus the new monster's tongue texture.
                if (tongue != null)
                {
                    if (tongueAttackAnimation != null)
                    {
                        tongue.SetTongueAttackAnimation(tongueAttackAnimation);
                    }
                    else
                    {
                        tongue.RandomizeTongueAttackAnimation();
                    }

                    tongue.ChangeTongueTexture(monster.tongueTexture);
                }

                // BOSS BAR AND COUNTDOWN TIMER START HERE

                float BossTimerMultiplier = 1f + (MonoSingleton<GlobalStatSystem>.Instance.BossTimeIncrease / 100f);
                // The boss limit is 30 s stretched by BossTimeIncrease percent, and the tongue
                // attacks every third of it plus 0.1 s. Example: an increase of 20 gives a
                // multiplier of 1.2, a maxTime of 36 s, and an attack every 12.1 s of countdown
                // time.
                float maxTime = 30f * BossTimerMultiplier;
                // Both countdowns run with the monster as host because this class is not a
                // MonoBehaviour; they end when that monster's GameObject is deactivated or
                // destroyed.
                ActiveMonster.StartCoroutine(StartAttackCountdown(maxTime / 3f + 0.1f));
                ActiveMonster.StartCoroutine(StartBossTimerCountdown(maxTime));
                MonoSingleton<UIManager>.Instance.ShowBossMessage();
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.MONSTER_BOSS_ENTER);
            }

            // Subscribers see the monster only after it is fully configured and active.
            if (OnMonsterSpawned != null)
            {
                OnMonsterSpawned(monster);
            }

            // Recorded for SaveCurrentMonster, which copies it into savedMonsterName.
            currentMonsterName = monsterName;

            return monster;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Spawns an extra monster of a given type without touching ActiveMonster, boss timers or the
    /// tongue. Gold is fixed at 0, health is set explicitly, and handlers are attached only when
    /// isAttachEvents is true. Boss, Golden and GoldenBoss resolve through names stored when their
    /// pools were built.
    /// </summary>
    public Monster SpawnMonster(Vector3 spawnPosition, Monster.Type monsterType, int monsterLevel = 0, bool isAttachEvents = true)
    {
        // Monster name determination
        string monsterName;
        GameObject monsterObject = null;
        switch (monsterType)
        {
            case Monster.Type.DailyBoss:
                monsterName = "DailyDungeonBoss";
                monsterObject = MonoSingleton<ObjectPoolManager>.Instance.RequestObject(monsterName);
                break;
            case Monster.Type.Boss:
                monsterName = currentBossMonsterName;
                monsterObject = MonoSingleton<ObjectPoolManager>.Instance.RequestObject(monsterName);
                break;
            case Monster.Type.Golden:
                monsterName = currentGoldenMonsterName;
                monsterObject = MonoSingleton<ObjectPoolManager>.Instance.RequestObject(monsterName);
                break;
            case Monster.Type.GoldenBoss:
                monsterName = currentGoldenBossName;
                monsterObject = MonoSingleton<ObjectPoolManager>.Instance.RequestObject(monsterName);
                break;
            default:
                monsterName = RandomEx.Choice(monsterNameList);

                // For the remaining types the request is repeated for the same name until the pool
                // returns an object, so this case never reaches the null branch below.
                do { 
                    monsterObject = MonoSingleton<ObjectPoolManager>.Instance.RequestObject(monsterName);
                }
                while (monsterObject == null);

                break;
        }

        if (monsterObject != null)
        {
            Monster monster = monsterObject.GetComponent<Monster>();
            monster.type = monsterType;

            // Get level from area. If level is set for the parameter, that means fight monster that is outside the current zone
            int level;
            int areaId = PlayerSystem.Instance.Progress;
            if (monsterLevel > 0)
            {
                level = monsterLevel;
            }
            else
            {
                level = FormulaCalculations.GetLevelFromProgress(areaId);
            }

            // Monster health
            BigNumber health = FormulaCalculations.CalculateMonsterHealth(level, monsterType);

            monster.maxHealth = health;
            monster.level = level;
            monster.goldAmount = 0;
            monster.SetCurrentHealth(health);
            if (isAttachEvents) AttachMonsterEventsHandler(monster);
            monster.Activate();
            // In Special_Charge mode the monster is also made invulnerable after Activate.
            if (MonoSingleton<GameManager>.Instance.CurrentGameMode == GameManager.GameMode.Special_Charge)
                monster.SetInvulnerable();

            // Activate the monster
            monsterObject.transform.position = spawnPosition;
            monsterObject.SetActive(true);

            return monster;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Captures the current monster's name and, when a tongue is registered, its current attack
    /// animation, for SpawnNextMonster to reuse.
    /// </summary>
    public void SaveCurrentMonster()
    {
        savedMonsterName = currentMonsterName;
        if(tongue != null)
        {
            savedTongueAttackAnimation = tongue.GetCurrentAttackAnimation();
        }
    }

    /// <summary>
    /// Clears both saved values together, so later spawns fall back to normal name selection and to
    /// the passed or random animation.
    /// </summary>
    public void ClearSavedMonster()
    {
        savedMonsterName = string.Empty;
        savedTongueAttackAnimation = null;
    }

    public string GetSavedMonsterName()
    {
        return this.savedMonsterName;
    }

    public AnimationState GetSavedTongueAttackAnimation()
    {
        return savedTongueAttackAnimation;
    }

    #endregion

    #region Monster Retreat

    /// <summary>
    /// Deactivates the active monster, marks it Exiting, tweens it vertically to targetY with
    /// DOTween, then hides it. A monster already dead or inactive is left alone. ActiveMonster must
    /// be set, since its state is read directly.
    /// </summary>
    public IEnumerator RetreatActiveMonsterCoroutine(float targetY, float duration)
    {
        if (Instance.ActiveMonster.CurrentState != Monster.State.Dead && Instance.ActiveMonster.CurrentState != Monster.State.Inactive)
        {
            Instance.ActiveMonster.Deactivate();
            Instance.ActiveMonster.CurrentMovementState = Monster.MovementState.Exiting;

            // WaitForCompletion makes the coroutine wait for the tween to end before the object is
            // hidden.
            yield return Instance.ActiveMonster.transform.DOMoveY(targetY, duration)
                    .SetEase(Ease.OutSine)
                    .WaitForCompletion();

            Instance.ActiveMonster.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Tongue Attack

    /// <summary>
    /// Only one tongue is kept; a later registration replaces the earlier one.
    /// </summary>
    public void RegisterTongue(Tongue tongue)
    {
        this.tongue = tongue;
    }

    /// <summary>
    /// Does nothing without a tongue; otherwise it attacks only while the active monster is alive,
    /// so ActiveMonster must be set whenever a tongue is registered.
    /// </summary>
    public void StartTongueAttack()
    {
        if (tongue == null)
            return;

        if (ActiveMonster.CurrentState == Monster.State.Alive)
        {
            tongue.StartTongueAttack();
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.MONSTER_ATTACK);
        }
    }

    /// <summary>
    /// Stops only an attack in progress, so the death and deactivation handlers can call it in any
    /// state.
    /// </summary>
    public void StopTongueAttack()
    {
        if (tongue == null)
            return;

        if (tongue.IsAttacking)
        {
            tongue.StopTongueAttack();
        }
    }

    /// <summary>
    /// An endless loop: after each countdown the tongue attacks and the count restarts, until the
    /// host monster's coroutines stop. Time advances only while not paused and is slowed by
    /// BossTimerSpeedReduce percent. With 25, elapsed time grows at 0.75 × deltaTime, so a 12.1 s
    /// countdown takes about 16.1 real seconds.
    /// </summary>
    private IEnumerator StartAttackCountdown(float seconds)
    {
        float elapsedTime = 0;

        while (true)
        {
            // Start the count down. Since this is boss timer, add the global stat decrease boss timer.
            elapsedTime = 0;

            while (elapsedTime < seconds)
            {
                yield return new WaitForEndOfFrame();

                if (!IsMonsterPaused)
                {
                    elapsedTime += Time.deltaTime * (100 - MonoSingleton<GlobalStatSystem>.Instance.BossTimerSpeedReduce) / 100f;
                }
            }

            // When the attack time finished, start the monster's attack
            StartTongueAttack();
        }
    }

    /// <summary>
    /// Counts up to the boss limit with the same pause and slow-down rule, driving the timer bar as
    /// a fraction and the text as time left. When it runs out, OnBossTimerExpired fires with the
    /// current ActiveMonster, then GameManager.LeaveBoss is called.
    /// </summary>
    private IEnumerator StartBossTimerCountdown(float seconds)
    {
        float elapsedTime = 0;

        while (elapsedTime < seconds)
        {
            yield return new WaitForEndOfFrame();

            if (!IsMonsterPaused)
            {
                // Example: with seconds at 36 and elapsed at 9, the bar shows 0.25 and the text
                // 27.
                elapsedTime += Time.deltaTime * (100 - MonoSingleton<GlobalStatSystem>.Instance.BossTimerSpeedReduce) / 100f;
                MonoSingleton<UIManager>.Instance.UpdateMonsterTimerBar(elapsedTime / seconds);
                MonoSingleton<UIManager>.Instance.UpdateMonsterTimerText(seconds - elapsedTime);
            }
        }

        if (OnBossTimerExpired != null)
        {
            OnBossTimerExpired(ActiveMonster);
        }

        MonoSingleton<GameManager>.Instance.LeaveBoss();
    }

    #endregion

    #region Monster Event Handlers

    /// <summary>
    /// Each subscription here has a matching removal in DetachMonsterEventsHandler. They must stay
    /// in step, or a pooled monster reused for a later spawn would carry duplicate handlers.
    /// </summary>
    private void AttachMonsterEventsHandler(Monster monster)
    {        
        monster.OnDied += MonsterDiedHandler;
        monster.OnDeactivated += MonsterDeactivatedHandler;
        monster.OnHealthChanged += MonsterHealthChangedHandler;
        monster.OnDamaged += MonsterDamagedHandler;
    }

    private void DetachMonsterEventsHandler(Monster monster)
    {
        monster.OnDied -= MonsterDiedHandler;
        monster.OnDeactivated -= MonsterDeactivatedHandler;
        monster.OnHealthChanged -= MonsterHealthChangedHandler;
        monster.OnDamaged -= MonsterDamagedHandler;
    }

    /// <summary>
    /// Stops the tongue and notifies subscribers before detaching, so the same pooled monster can
    /// be attached again cleanly on a later spawn.
    /// </summary>
    private void MonsterDiedHandler(Monster monster)
    {
        StopTongueAttack();

        if (OnMonsterDied != null)
        {
            OnMonsterDied(monster);
        }

        DetachMonsterEventsHandler(monster);
    }

    /// <summary>
    /// The tongue stop and notification apply only while the monster is still ActiveMonster, so
    /// deactivating any other monster stays silent; handlers are detached in every case.
    /// </summary>
    private void MonsterDeactivatedHandler(Monster monster)
    {
        if (ActiveMonster == monster)
        {
            StopTongueAttack();

            if (OnMonsterDeactivated != null)
            {
                OnMonsterDeactivated(monster);
            }
        }

        DetachMonsterEventsHandler(monster);
    }

    private void MonsterHealthChangedHandler(Monster monster)
    {
        MonoSingleton<UIManager>.Instance.UpdateMonsterHealthUI(monster);
    }

    /// <summary>
    /// Relays each damage report from an attached monster to OnMonsterDamaged subscribers.
    /// </summary>
    private void MonsterDamagedHandler(Monster monster, BigNumber damage)
    {
        if (OnMonsterDamaged != null)
        {
            OnMonsterDamaged(monster, damage);
        }
    }

    #endregion

    #region CoOp Mode

    /// <summary>
    /// Co-op spawn: the prefab is loaded from Resources and instantiated rather than pooled, no
    /// handlers are attached, and ActiveMonster is not set. Type defaults to CoopNormal. CoopBoss
    /// uses the current special data; other types use the event or the regular normal data,
    /// depending on isEventMonster. The level is used as given, including 0.
    /// </summary>
    public Monster SpawnCoopMonster(Vector3 spawnPosition, Monster.Type? prefixedType = null, int monsterLevel = 0, bool isEventMonster = false)
    {
        // Give default value for monsterType
        Monster.Type monsterType = Monster.Type.CoopNormal;
        if (prefixedType != null)
        {
            monsterType = (Monster.Type)prefixedType;
        }
        
        // Monster health
        BigNumber health = FormulaCalculations.CalculateMonsterHealth(monsterLevel, monsterType);

        // Create the monster and wire all the events handlers
        string monsterPrefabPath;
        if (monsterType == Monster.Type.CoopBoss)
        {
            // First check if variables are null, re-init if true
            if (currentSpecialMonsterData == null)
            {
                // Special data is chosen only on first use here; afterwards it changes only when
                // RecheckCurrentCoopBossData is called again.
                RecheckCurrentCoopBossData(DateTime.UtcNow, isEventMonster);
            }

            monsterPrefabPath = currentSpecialMonsterData.monsterPrefabPath;
        }
        else if (isEventMonster)
        {
            monsterPrefabPath = MonsterSettings.Instance.coopEventNormalMonsterData.monsterPrefabPath;
        }
        else
        {
            monsterPrefabPath = MonsterSettings.Instance.coopNormalMonsterData.monsterPrefabPath;
        }

        GameObject monsterPrefab = Resources.Load<GameObject>(monsterPrefabPath);

        GameObject monsterObject = GameObject.Instantiate(monsterPrefab);
        Monster monster = monsterObject.GetComponent<Monster>();
        monster.type = monsterType;
        monster.maxHealth = health;
        monster.level = monsterLevel;
        monster.goldAmount = 0;
        monster.SetCurrentHealth(health);
        monster.Activate();

        // Activate the monster
        monsterObject.transform.position = spawnPosition;
        monsterObject.SetActive(true);

        return monster;
    }

    /// <summary>
    /// Recheck current coop special monster data. Returns true when the data get changed. Returns false if the data is not changed (will continue with the same monster).
    /// </summary>
    public bool RecheckCurrentCoopBossData(DateTime currentDate, bool isEventBoss = false)
    {
        // Event bosses always use the single event entry; the result says whether it differed from
        // the stored data.
        if (isEventBoss)
        {
            if (MonsterSettings.Instance.coopEventSpecialMonsterData != currentSpecialMonsterData)
            {
                currentSpecialMonsterData = MonsterSettings.Instance.coopEventSpecialMonsterData;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Get current datetime in OADate and calculate for the monsterdatalist
            int oaDate = Convert.ToInt32(Math.Truncate(currentDate.ToOADate()));
            // The whole-day part of the OLE Automation date picks the list entry, so the choice
            // rotates once per day of currentDate. Example: an OADate of 45000.75 truncates to
            // 45000, and with 7 entries the index is 45000 % 7 = 4.
            int monsterDataIdx = oaDate % MonsterSettings.Instance.coopSpecialMonsterDataList.Length;
            
            CoopMonsterData monsterData = MonsterSettings.Instance.coopSpecialMonsterDataList[monsterDataIdx];
            if (monsterData != currentSpecialMonsterData)
            {
                // Replace the values
                currentSpecialMonsterData = monsterData;
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    #endregion

    #region Get Statistics
    /// <summary>
    /// Base 2 percent raised by GoldenMonsterChanceIncrease percent, returned as a probability
    /// clamped to at most 1. Example: an increase of 50 gives 2 × 1.5 / 100 = 0.03, which
    /// SpawnNextMonster turns into 30 and rolls as 30 out of 1000.
    /// </summary>
    public float GetGoldenMonsterChance()
    {
        return Mathf.Clamp01(GOLDEN_MONSTER_BASE_CHANCE * (1 + MonoSingleton<GlobalStatSystem>.Instance.GoldenMonsterChanceIncrease / 100f) / 100f);
    }

    #endregion

    #region Save & Load
    /// <summary>
    /// Hides the active monster, drops the saved monster and removes preloaded pools immediately.
    /// Clearing nextMonsterSet makes the next area load pick a random set. Pools for the current
    /// set and the special pools stay in place.
    /// </summary>
    public void PrestigeReset()
    {
        // Destroy the active monster
        if (ActiveMonster != null)
        {
            ActiveMonster.Deactivate();
            ActiveMonster.gameObject.SetActive(false);
        }

        ClearSavedMonster();

        // Destroy preloaded monster pool
        foreach (string monsterPathToRemove in preloadedMonstersPrefabPath)
        {
            // Preloaded paths were recorded in monstersNameByPrefabPath when they loaded, so each
            // lookup finds its pool name.
            string monsterNameToRemove = monstersNameByPrefabPath[monsterPathToRemove];

            MonoSingleton<ObjectPoolManager>.Instance.DestroyPoolImmediate(monsterNameToRemove);
        }

        // The path list is cleared only after the loop above has finished iterating it.
        nextMonsterSet = null;
        preloadedMonstersPrefabPath.Clear();
    }
    #endregion
}
