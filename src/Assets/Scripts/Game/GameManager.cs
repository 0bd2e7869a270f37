using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// The start: creates the managers, loads the saved game, builds the main screen, then runs the stages:
// each monster killed is one meter of progress; a boss that isn't killed in time sends the player back a meter.
public class GameManager : MonoSingleton<GameManager>
{
    public enum GameMode
    {
        Normal,
        Prestige_NoReset,
        Special_Charge,
        Special_DailyDungeon,
        Tournament_Disconnected,
    }

    private const float NEXT_MONSTER_DELAY = 0.5f;
    private const float CHARGE_STEP_DURATION = 0.2f;
    private const float RETREAT_DURATION = 0.5f;
    private const float RETREAT_TARGET_Y = 1500f;
    private const float FLOATING_TEXT_TIME = 1f;

    public Camera gameCamera;
    public Transform monstersContainer;
    public Transform creaturesContainer;
    public Transform monsterSpawnPoint;
    public float distancePerProgress = 120f;
    public int chargeDistance = 50;

    public GameMode CurrentGameMode;

    private AreaSetting currentAreaSetting;
    private bool isBossFailed;
    private Coroutine spawnCoroutine;

    public bool IsGamePaused { get; private set; }
    public bool IsPowerSaveMode { get; private set; }

    public event Action OnGamePaused;

    public event Action OnGameResumed;

    protected override void Awake()
    {
        base.Awake();
        if (m_Instance != this)
        {
            return;
        }

        CreateManagers();
        LoadSavedGame();
        Create<PopUpManager>();
        Create<UIManager>();
        Run(() => BuildMainScreen(MonoSingleton<UIManager>.Instance));
    }

    // Settings first, then systems, then the screens. Each manager is added as a component, whose Awake runs
    // init once (createInstance() would run init a second time)
    private void CreateManagers()
    {
        Create<GameSettings>();
        Create<GameVersion>();
        Create<FormulaSettings>();
        Create<MonsterSettings>();
        Create<CreatureSettings>();
        Create<ColorSettingManager>();
        Create<SpriteSettingManager>();

        Create<PollingHelper>();
        Create<TimeManager>();
        Create<InputManager>();
        Create<ObjectPoolManager>();
        Create<SaveGameSystem>();
        Create<CloudSaveManager>();
        Create<AnalyticsManager>();
        Create<ProfanityChecker>();
        if (FindObjectOfType<AudioMapper>() == null)
        {
            new GameObject("AudioMapper", typeof(AudioMapper));
        }
        Create<AudioManager>();
        Create<EffectsManager>();
        Create<TutorialManager>();
        Create<AdManager>();

        Create<PlayerSystem>();
        Create<GlobalStatSystem>();
        Create<StatisticsManager>();
        Create<SkillManager>();
        Create<EvolutionManager>();
        Create<ArtifactManager>();
        Create<PowerUpManager>();
        Create<AutoCreatureSystem>();
        Create<SpecialCreatureSystem>();
        Create<CustomCreatureManager>();
        Create<CreatureSpawnManager>();
        Create<CrystalManager>();
        Create<MissionManager>();
        Create<IdolQuestManager>();
        Create<KingMountManager>();
        Create<MonthlyLevelManager>();
        Create<MonthlySkillManager>();
        Create<EventsManager>();
        Create<EventBugManager>();
        Create<FairyManager>();
        Create<DailyDungeonManager>();
        Create<CoinManager>();
        Create<BackgroundManager>();
        Create<ShopManager>();
        Create<RewardManager>();
        Create<PromotionManager>();
        Create<TournamentManager>();
        Create<CoopManager>();
        Create<CoopGameManager>();
        Create<SkillTreeManager>();
    }

    // What the scene gives the main screen beyond blank objects: the (hidden) skill tree, the upgrade lists,
    // the side buttons' own behaviours, the stage ruler's look and the five menu tabs (crabs, queens, powers, mutations, shop)
    private static void BuildMainScreen(UIManager ui)
    {
        if (ui.skillTreeManager == null)
        {
            ui.skillTreeManager = MonoSingleton<SkillTreeManager>.Instance;
        }
        AddMissing<PlayerCreatureUpgradeList>(ui.uiPlayerCreatureList);
        AddMissing<AutoCreatureUpgradeList>(ui.uiAutoCreatureList);
        AddMissing<PowerUpUpgradeList>(ui.uiPowerUpList);
        PowerUpUpgradeListItem powerUpRow = ui.uiPowerUpList.GetComponent<PowerUpUpgradeList>().listItemTemplate;
        powerUpRow.uiLayout = OwnLayout(powerUpRow, powerUpRow.uiLayout);
        AddMissing<ArtifactUpgradeList>(ui.uiArtifactList);
        AddMissing<ShopMenuList>(ui.uiShop);
        AddMissing<CoopSideButton>(ui.coopButton.gameObject);
        ui.idolQuestButton = AsButton<IdolQuestSpriteButton>(ui.idolQuestButton);
        ui.dailyDungeonButton = AsButton<DailyDungeonSideButton>(ui.dailyDungeonButton);
        ui.monsterGoldBoostButton = AsButton<MonsterGoldBoostButton>(ui.monsterGoldBoostButton);
        ui.garnetGemsPackOfferButton = AsButton<RotateLoopParticleButton>(ui.garnetGemsPackOfferButton);
        ui.gemsPackOfferButton = AsButton<RotateLoopParticleButton>(ui.gemsPackOfferButton);
        ui.superBundleOfferButton = AsButton<RotateLoopParticleButton>(ui.superBundleOfferButton);

        ui.playerGemTextShowDuration = 3f;
        ui.progressRuler.numberOfMetrics = 5;
        ui.progressRuler.normalColor = Color.white;
        ui.progressRuler.miniBossColor = Color.yellow;
        ui.progressRuler.bossColor = Color.red;

        ui.uiMenuTabButtons = Resize(ui.uiMenuTabButtons, 5, ui.transform, "uiMenuTabButtons");

        // The shop list holds a header, the four perk rows and the first pearl pack row; it copies the other rows
        ShopMenuList shop = ui.uiShop.GetComponent<ShopMenuList>();
        shop.perksListItemTemplate = Resize(shop.perksListItemTemplate, 4, shop.transform, "perksListItemTemplate");
        shop.pearlPackListItemTemplate = Resize(shop.pearlPackListItemTemplate, 1, shop.transform, "pearlPackListItemTemplate");
        shop.listItemTemplate.uiLayout = OwnLayout(shop.listItemTemplate, shop.listItemTemplate.uiLayout);
        foreach (ShopMenuListItem row in shop.perksListItemTemplate)
        {
            row.uiLayout = OwnLayout(row, row.uiLayout);
        }
        shop.pearlPackListItemTemplate[0].uiLayout = OwnLayout(shop.pearlPackListItemTemplate[0], shop.pearlPackListItemTemplate[0].uiLayout);
        tk2dUILayoutContainer content = shop.scrollableArea.ContentLayoutContainer;
        if (content.layoutItems.Count == 0)
        {
            content.AddLayoutAtIndex(new GameObject("header", typeof(tk2dUILayout)).GetComponent<tk2dUILayout>(), tk2dUILayoutItem.FixedSizeLayoutItem(), 0);
            foreach (ShopMenuListItem row in shop.perksListItemTemplate)
            {
                content.AddLayoutAtIndex(row.uiLayout, tk2dUILayoutItem.FixedSizeLayoutItem(), content.layoutItems.Count);
            }
            content.AddLayoutAtIndex(shop.pearlPackListItemTemplate[0].uiLayout, tk2dUILayoutItem.FixedSizeLayoutItem(), content.layoutItems.Count);
        }
    }

    // A list row is laid out as a whole: its layout sits on the row itself (copies of the row then stay in the list)
    private static tk2dUILayout OwnLayout(Component row, tk2dUILayout layout)
    {
        if (layout != null && layout.gameObject != row.gameObject)
        {
            Destroy(layout.gameObject);
            layout = null;
        }
        return layout != null ? layout : row.GetComponent<tk2dUILayout>() ?? row.gameObject.AddComponent<tk2dUILayout>();
    }

    // The scene's number of rows: extra blank ones go, missing ones are added under the parent
    private static T[] Resize<T>(T[] items, int count, Transform parent, string name) where T : Component
    {
        T[] resized = new T[count];
        for (int i = 0; i < Mathf.Max(count, items.Length); i++)
        {
            if (i >= count)
            {
                Destroy(items[i].gameObject);
            }
            else if (i < items.Length)
            {
                resized[i] = items[i];
            }
            else
            {
                resized[i] = new GameObject(name + i, typeof(T)).GetComponent<T>();
                resized[i].transform.SetParent(parent, false);
            }
        }
        return resized;
    }

    private static void AddMissing<T>(GameObject target) where T : Component
    {
        if (target.GetComponent<T>() == null)
        {
            target.AddComponent<T>();
        }
    }

    // A side button is its own kind of SpriteButton: it takes the blank button's place
    private static T AsButton<T>(SpriteButton button) where T : SpriteButton
    {
        T typed = button as T;
        if (typed == null)
        {
            typed = button.gameObject.AddComponent<T>();
            Destroy(button);
        }
        return typed;
    }

    private static void Create<T>() where T : MonoSingleton<T>
    {
        if (!MonoSingleton<T>.isInstanceReady && FindObjectOfType<T>() == null)
        {
            new GameObject(typeof(T).Name, typeof(T));
        }
    }

    // Every handler registers with SaveGameSystem (most in their init), then the file is read into them
    private void LoadSavedGame()
    {
        Run(() => MonoSingleton<ShopManager>.Instance.Load());
        Run(() => PlayerCreatureSystem.Init());
        Run(() => MonoSingleton<SaveGameSystem>.Instance.LoadGame());
        Run(() =>
        {
            // A charge or a daily dungeon doesn't outlive the session
            GameMode savedMode = PlayerSystem.Instance.GameMode;
            CurrentGameMode = savedMode == GameMode.Special_Charge || savedMode == GameMode.Special_DailyDungeon ? GameMode.Normal : savedMode;
        });
        Run(() => PlayerSystem.Instance.CalculateOfflineGold());
    }

    // The screens' shared pools of texts, prefabs UI/<name>; floating numbers leave after a second
    private void CreateUIPools(UIManager uiManager)
    {
        CreateUIPool("DisplayText", uiManager.displayTextContainer, 3, 0f);
        CreateUIPool("DamageNumber", null, 10, FLOATING_TEXT_TIME);
        CreateUIPool("CriticalDamageNumber", null, 5, FLOATING_TEXT_TIME);
        CreateUIPool("DodgeText", null, 3, FLOATING_TEXT_TIME);
        CreateUIPool("BlockText", null, 3, FLOATING_TEXT_TIME);
        CreateUIPool("CoinAmount", null, 5, FLOATING_TEXT_TIME);
        CreateUIPool("ProgressRulerText", uiManager.progressRuler.transform, 10, 0f);
    }

    private void CreateUIPool(string name, Transform parent, int size, float lifeTime)
    {
        Action<GameObject> onCreate = null;
        if (lifeTime > 0f)
        {
            onCreate = copy => copy.AddComponent<PooledObject>().autoReturnTime = lifeTime;
        }
        Run(() => MonoSingleton<ObjectPoolManager>.Instance.CreatePool(name, Resources.Load<GameObject>("UI/" + name), parent, size, ObjectPool.GrowMode.AutoGrow, true, onCreate, false, true));
    }

    private IEnumerator Start()
    {
        UIManager uiManager = MonoSingleton<UIManager>.Instance;
        CreateUIPools(uiManager);
        yield return StartCoroutine(uiManager.LoadAsyncCoroutine());
        Run(() => uiManager.RefreshAllUI());
        Run(() => uiManager.HideAllGameModeButton());
        Run(ApplyPowerSaveMode);
        Run(() => MonoSingleton<AudioManager>.Instance.startLoadData(() => MonoSingleton<AudioManager>.Instance.PlayBGM()));

        Run(() =>
        {
            MonsterSystem.Instance.OnMonsterDied += MonsterDiedHandler;
            MonsterSystem.Instance.OnMonsterSpawned += MonsterSpawnedHandler;
        });
        yield return StartCoroutine(LoadAreaCoroutine());
        Run(SpawnNextMonster);

        Run(() => MonoSingleton<PromotionManager>.Instance.Load());
        Run(CheckEvmevanPackPromotion);
        StartCoroutine(MonoSingleton<TournamentManager>.Instance.LoadAsyncCoroutine());

        if (PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber() > BigNumber.ZERO)
        {
            Run(() => MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.OFFLINE_GOLD));
        }
        if (CurrentGameMode == GameMode.Tournament_Disconnected)
        {
            Run(() => uiManager.ShowReconnectTournamentButton(true));
        }
        Run(TriggerTutorial);
    }

    private static void Run(Action step)
    {
        try
        {
            step();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    #region Stages

    // Loads the monsters of the current stage's area (and preloads the next area's) when the area changes
    private IEnumerator LoadAreaCoroutine()
    {
        MonsterSettings settings = MonoSingleton<MonsterSettings>.Instance;
        int progress = PlayerSystem.Instance.Progress;
        AreaSetting areaSetting = settings.GetAreaSetting(progress);
        if (areaSetting == currentAreaSetting)
        {
            yield break;
        }

        currentAreaSetting = areaSetting;
        PlayerSystem.Instance.AreaIndex = Mathf.Max(0, progress - 1) / settings.progressPerArea;
        AreaSetting nextAreaSetting = settings.GetAreaSetting(progress + settings.progressPerArea);
        yield return StartCoroutine(MonsterSystem.Instance.LoadAreaMonsterAsyncCoroutine(this, areaSetting, nextAreaSetting != areaSetting ? nextAreaSetting : null));
    }

    private void SpawnNextMonster()
    {
        Vector3 position = monsterSpawnPoint != null ? monsterSpawnPoint.position : Vector3.zero;
        MonsterSystem.Instance.SpawnNextMonster(position);
    }

    private IEnumerator SpawnNextMonsterCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        yield return StartCoroutine(LoadAreaCoroutine());
        while (IsGamePaused)
        {
            yield return null;
        }
        SpawnNextMonster();
        spawnCoroutine = null;
    }

    private void RestartSpawn(float delay)
    {
        if (spawnCoroutine != null)
        {
            StopCoroutine(spawnCoroutine);
        }
        spawnCoroutine = StartCoroutine(SpawnNextMonsterCoroutine(delay));
    }

    private static bool IsBoss(Monster monster)
    {
        return monster.type == Monster.Type.Boss || monster.type == Monster.Type.MiniBoss || monster.type == Monster.Type.GoldenBoss;
    }

    private void MonsterSpawnedHandler(Monster monster)
    {
        if (IsBoss(monster))
        {
            MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(true);
            MonoSingleton<UIManager>.Instance.ShowLeaveBossButton(true);
        }
        else
        {
            MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(false);
        }
    }

    // The monster drops its own gold; a kill moves the player one meter on, unless a failed boss is being farmed
    private void MonsterDiedHandler(Monster monster)
    {
        if (CurrentGameMode == GameMode.Special_Charge || CurrentGameMode == GameMode.Special_DailyDungeon)
        {
            return;
        }

        if (IsBoss(monster))
        {
            MonsterSystem.Instance.ClearSavedMonster();
            MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(false);
            MonoSingleton<UIManager>.Instance.HideLeaveBossButton(true);
        }

        if (!isBossFailed)
        {
            PlayerSystem.Instance.Progress++;
            MonoSingleton<UIManager>.Instance.MoveProgressRuler(1, NEXT_MONSTER_DELAY);
        }
        RestartSpawn(NEXT_MONSTER_DELAY);
    }

    public void FightBoss()
    {
        if (!isBossFailed)
        {
            return;
        }

        isBossFailed = false;
        MonoSingleton<UIManager>.Instance.HideFightBossButton(true);
        PlayerSystem.Instance.Progress++;
        MonoSingleton<UIManager>.Instance.MoveProgressRuler(1, RETREAT_DURATION);
        RetreatActiveMonsterAndSpawn();
    }

    // The boss (its timer ran out, or the player left it) goes; the player farms the meter before it.
    // In the daily dungeon the dungeon is left.
    public void LeaveBoss()
    {
        if (CurrentGameMode == GameMode.Special_DailyDungeon)
        {
            LeaveDailyDungeon();
            return;
        }

        Monster monster = MonsterSystem.Instance.ActiveMonster;
        if (monster == null || !IsBoss(monster) || monster.CurrentState != Monster.State.Alive || isBossFailed)
        {
            return;
        }

        isBossFailed = true;
        MonsterSystem.Instance.SaveCurrentMonster();
        MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(false);
        MonoSingleton<UIManager>.Instance.HideLeaveBossButton(true);
        MonoSingleton<UIManager>.Instance.ShowFightBossButton(true);
        PlayerSystem.Instance.Progress--;
        MonoSingleton<UIManager>.Instance.UpdateProgress(PlayerSystem.Instance.Progress);
        RetreatActiveMonsterAndSpawn();
        TriggerTutorial();
    }

    private void RetreatActiveMonsterAndSpawn()
    {
        if (MonsterSystem.Instance.ActiveMonster != null)
        {
            StartCoroutine(MonsterSystem.Instance.RetreatActiveMonsterCoroutine(RETREAT_TARGET_Y, RETREAT_DURATION));
        }
        RestartSpawn(RETREAT_DURATION);
    }

    public void LeaveDailyDungeon()
    {
        if (CurrentGameMode != GameMode.Special_DailyDungeon)
        {
            return;
        }

        CurrentGameMode = GameMode.Normal;
        MonoSingleton<UIManager>.Instance.HideLeaveDungeonButton(true);
        MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(false);
        RetreatActiveMonsterAndSpawn();
    }

    // The Charger Crab runs through chargeDistance meters: each monster on the way is passed and pays its gold
    public void Charge()
    {
        if (CurrentGameMode != GameMode.Normal && CurrentGameMode != GameMode.Prestige_NoReset)
        {
            return;
        }
        StartCoroutine(ChargeCoroutine());
    }

    private IEnumerator ChargeCoroutine()
    {
        GameMode previousMode = CurrentGameMode;
        CurrentGameMode = GameMode.Special_Charge;
        isBossFailed = false;
        MonoSingleton<UIManager>.Instance.HideFightBossButton(true);
        MonoSingleton<UIManager>.Instance.HideLeaveBossButton(true);
        if (spawnCoroutine != null)
        {
            StopCoroutine(spawnCoroutine);
            spawnCoroutine = null;
        }

        Vector3 position = monsterSpawnPoint != null ? monsterSpawnPoint.position : Vector3.zero;
        for (int i = 0; i < chargeDistance; i++)
        {
            Monster passed = MonsterSystem.Instance.ActiveMonster;
            if (passed != null && passed.CurrentState == Monster.State.Alive)
            {
                BigNumber gold = FormulaCalculations.CalculateMonsterGoldAmount(passed.level, passed.type);
                PlayerSystem.Instance.AddGold(gold);
                MonoSingleton<CoinManager>.Instance.CreateCoinExplosion(gold, passed.transform.position);
                passed.Deactivate();
                passed.gameObject.SetActive(false);
            }

            PlayerSystem.Instance.Progress++;
            MonoSingleton<UIManager>.Instance.MoveProgressRuler(1, CHARGE_STEP_DURATION);
            yield return StartCoroutine(LoadAreaCoroutine());
            MonsterSystem.Instance.SpawnNextMonster(position, Monster.Type.Normal);
            yield return new WaitForSeconds(CHARGE_STEP_DURATION);
        }

        CurrentGameMode = previousMode;
        Monster last = MonsterSystem.Instance.ActiveMonster;
        if (last != null)
        {
            last.Activate();
        }
        SaveGame(false);
    }

    // A prestige gives relics for the progress made; with a reset the run starts over, without one it goes on
    public void Prestige(bool isReset)
    {
        PlayerSystem.Instance.AddRelics(FormulaCalculations.CalculatePrestigeRelics(PlayerSystem.Instance.Progress));
        PlayerSystem.Instance.AddDisplayedRelics(PlayerSystem.Instance.Relics - PlayerSystem.Instance.DisplayedRelics);

        if (isReset)
        {
            CurrentGameMode = GameMode.Normal;
            isBossFailed = false;
            if (spawnCoroutine != null)
            {
                StopCoroutine(spawnCoroutine);
                spawnCoroutine = null;
            }
            Run(() => MonsterSystem.Instance.PrestigeReset());
            Run(() => PlayerSystem.Instance.PrestigeReset());
            Run(() => PlayerCreatureSystem.Instance.PrestigeReset());
            Run(() => MonoSingleton<PowerUpManager>.Instance.PrestigeReset());
            Run(() => MonoSingleton<UIManager>.Instance.PrestigeReset());
            RestartSpawn(NEXT_MONSTER_DELAY);
        }
        else
        {
            CurrentGameMode = GameMode.Prestige_NoReset;
        }
        SaveGame(false);
    }

    public void ReconnectTournament()
    {
        TournamentManager tournament = MonoSingleton<TournamentManager>.Instance;
        MonoSingleton<UIManager>.Instance.ShowProcessingOverlay();
        tournament.RetryUpdateTournamentRoomPlayer(tournament.TournamentRoomId, PlayerSystem.Instance.Name, PlayerSystem.Instance.PrestigeCount, result =>
        {
            MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
            if (result == TournamentManager.ServerResult.SUCCESS)
            {
                CurrentGameMode = GameMode.Normal;
                MonoSingleton<UIManager>.Instance.HideReconnectTournamentButton(true);
            }
            else
            {
                MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.TOURNAMENT_INTERNET_REQUIRED);
            }
        });
    }

    #endregion

    #region Player

    public void CollectOfflineGold()
    {
        BigNumber gold = PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber();
        PlayerSystem.Instance.UncollectedOfflineGold = ObscuredBigNumber.ZERO;
        if (gold > BigNumber.ZERO)
        {
            PlayerSystem.Instance.AddGold(gold);
            MonoSingleton<UIManager>.Instance.ShowOfflineGoldEffect(gold);
        }
        SaveGame(false);
    }

    // The Evmevan crab offer shows while its promotion runs and the crab isn't owned (e.g. after a restore)
    public void CheckEvmevanPackPromotion()
    {
        SpecialCreatureSlot slot = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab);
        if (slot != null && !slot.IsLocked)
        {
            MonoSingleton<UIManager>.Instance.HideEvmevanCrabOfferButton(true);
        }
        else if (MonoSingleton<PromotionManager>.Instance.GetIsEvmevanPackPromoActive())
        {
            MonoSingleton<UIManager>.Instance.ShowEvmevanCrabOfferButton(true);
        }
    }

    // One-shot hints, each shown once when its moment comes
    public void TriggerTutorial()
    {
        TutorialManagerSaveData flags = MonoSingleton<TutorialManager>.Instance.Flags;
        string key = null;
        if (!flags.StartedGame)
        {
            flags.StartedGame = true;
            key = "tutorial_text_tap";
        }
        else if (!flags.FirstBossExpired && isBossFailed)
        {
            flags.FirstBossExpired = true;
            key = "tutorial_text_bossexpired";
        }
        else if (!flags.FirstQueen && AutoCreatureSystem.Instance.TotalAutoCreatureDPS > BigNumber.ZERO)
        {
            flags.FirstQueen = true;
            key = "tutorial_text_queen";
        }

        if (key != null)
        {
            MonoSingleton<UIManager>.Instance.ShowSlidingMessage(Evmevan.Language.Get(key, "Game"), default(tk2dSpriteData));
        }
    }

    #endregion

    #region Pause, power save, save

    public void PauseGame()
    {
        IsGamePaused = true;
        MonsterSystem.Instance.IsMonsterPaused = true;
        if (OnGamePaused != null)
        {
            OnGamePaused();
        }
    }

    public void ResumeGame()
    {
        IsGamePaused = false;
        MonsterSystem.Instance.IsMonsterPaused = false;
        if (OnGameResumed != null)
        {
            OnGameResumed();
        }
    }

    // The power save setting kept by PowerSavingUI, applied when the game starts
    private void ApplyPowerSaveMode()
    {
        bool isPowerSave = PlayerPrefs.GetInt("PowerSaveMode", 0) == 1;
        Application.targetFrameRate = isPowerSave ? 30 : 60;
        MonoSingleton<UIManager>.Instance.ToggleEffects(!isPowerSave);
        MonoSingleton<CreatureSpawnManager>.Instance.hasEffect = !isPowerSave;
        TogglePowerSave(isPowerSave);
    }

    // Power save: the game world's effects are left out (EffectsManager only runs their callbacks)
    public void TogglePowerSave(bool value)
    {
        IsPowerSaveMode = value;
    }

    // saveCoinsData: pearls or purchases changed, so the prefs kept beside the save are written now too
    public void SaveGame(bool saveCoinsData = false)
    {
        // Nothing is written over a saved game that wasn't read yet
        if (!MonoSingleton<SaveGameSystem>.Instance.IsLoaded)
        {
            return;
        }

        PlayerSystem.Instance.GameMode = CurrentGameMode == GameMode.Special_Charge ? GameMode.Normal : CurrentGameMode;
        MonoSingleton<SaveGameSystem>.Instance.SaveGame();
        if (saveCoinsData)
        {
            PlayerPrefs.Save();
        }
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            SaveGame(false);
        }
    }

    protected override void OnApplicationQuit()
    {
        SaveGame(false);
        base.OnApplicationQuit();
    }

    #endregion
}
