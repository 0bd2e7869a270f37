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
    private const string DAILY_BOSS = "DailyDungeonBoss";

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
        // Only the instance that became m_Instance builds the game; any other one stops here.
        if (m_Instance != this)
        {
            return;
        }

        // The order matters: the managers exist before the save is read, and the screens are built
        // after both.
        CreateManagers();
        LoadSavedGame();
        Create<PopUpManager>();
        Create<UIManager>();
        BuildMainScreen(MonoSingleton<UIManager>.Instance);
        WatchTournament();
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
        // CreateAudio fills the AudioMapper even when an AudioManager already exists.
        CreateAudio();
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
        // Built inactive so the tiers are set before its init reads them.
        CreateTournamentManager();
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
        // The template row is changed, so the rows the list copies from it have these changes too.
        PowerUpUpgradeListItem powerUpRow = ui.uiPowerUpList.GetComponent<PowerUpUpgradeList>().listItemTemplate;
        powerUpRow.uiLayout = OwnLayout(powerUpRow, powerUpRow.uiLayout);
        powerUpRow.upgradeButtonUiItemEx = ItemEx(powerUpRow.upgradeButton, powerUpRow.upgradeButtonUiItemEx);
        foreach (UpgradeButton button in powerUpRow.extraUpgradeButtons)
            button.transform.SetParent(powerUpRow.extraUpgradeButtonsContainer.transform, false);
        PrestigeListItem prestigeRow = new GameObject("prestigeListItem", typeof(tk2dUILayout), typeof(PrestigeListItem)).GetComponent<PrestigeListItem>();
        prestigeRow.transform.SetParent(ui.uiPowerUpList.transform, false);
        ToggleSpriteButton blankPrestigeButton = prestigeRow.prestigeButton;
        // The field points at the new PrestigeButton before the blank button is destroyed on the
        // same object.
        prestigeRow.prestigeButton = blankPrestigeButton.gameObject.AddComponent<PrestigeButton>();
        // Destroy takes effect at the end of the frame, so the blank component is still there for
        // the rest of this method.
        Destroy(blankPrestigeButton);
        // The talent cards of the power-up details (Genetic Split has four), each a touchable card
        PowerUpDetailsPopUp details = MonoSingleton<PopUpManager>.Instance.powerUpDetailsPopUp;
        details.talentItems = Resize(details.talentItems, 4, details.transform, "talentItems");
        foreach (PowerUpTalentChoiceItem card in details.talentItems)
        {
            AddMissing<tk2dUIItem>(card.gameObject);
            AddMissing<BoxCollider>(card.gameObject);
        }
        AddMissing<ArtifactUpgradeList>(ui.uiArtifactList);
        ArtifactItem artifactRow = ui.uiArtifactList.GetComponent<ArtifactUpgradeList>().listItemTemplate;
        artifactRow.upgradeButtonUiItemEx = ItemEx(artifactRow.upgradeButton, artifactRow.upgradeButtonUiItemEx);
        foreach (BuyButton button in artifactRow.extraUpgradeButtons)
            button.transform.SetParent(artifactRow.extraUpgradeButtonsContainer.transform, false);
        // An unowned mutation's row shows only its disabled layer: the upgrade button sits in the enabled one, the
        // disabled name in the disabled one
        artifactRow.upgradeButton.transform.SetParent(artifactRow.enabledLayerLayout.transform, false);
        artifactRow.nameTextDisabled.transform.SetParent(artifactRow.disabledLayerLayout.transform, false);
        new GameObject("artifactDamageListItem", typeof(ArtifactDamageListItem)).transform.SetParent(ui.uiArtifactList.transform, false);
        ui.buyArtifactButton.zeroCostText.SetText(Evmevan.Language.Get("ui_text_artifactmaxbutton", "Game"));
        AddMissing<ShopMenuList>(ui.uiShop);
        AddMissing<CoopSideButton>(ui.coopButton.gameObject);
        // The coop win popup copies its helper row from a prefab, which is not shown itself
        GameObject helperRow = MonoSingleton<CoopGameManager>.Instance.battleWinPopUp.listItemPrefab;
        AddMissing<CoopHelperListItem>(helperRow);
        helperRow.SetActive(false);
        ui.idolQuestButton = AsButton<IdolQuestSpriteButton>(ui.idolQuestButton);
        IdolQuestSpriteButton idolButton = (IdolQuestSpriteButton)ui.idolQuestButton;
        idolButton.glowObject.SetActive(false);
        for (IdolQuestManager.IdolQuests quest = IdolQuestManager.IdolQuests.GoldenRayIdol; quest <= IdolQuestManager.IdolQuests.MiniCrabIdol; quest++)
        {
            // Each idol's empty and full sprites follow one another in IdolQuest_SpriteCollection
            int emptyId = ((int)quest - 1) * 2;
            idolButton.idolQuestList.Add(new IdolQuestIconUI { currentIdolQuest = quest, emptySpriteId = emptyId, fullSpriteID = emptyId + 1 });
        }
        // The idol quest screen holds every idol's sub-mission rows in idol order; a row's title is its objective's text
        IdolQuestPopUp idolPopUp = MonoSingleton<PopUpManager>.Instance.idolQuestPopUp;
        MissionManager.Objective[] idolObjectives = MonoSingleton<MissionManager>.Instance.idolSubMissionObjectives;
        // MiniCrabIdol's value times the objectives per idol, e.g. 5 × 3 = 15 rows; row i has
        // objective i % 3.
        idolPopUp.subMissionItems = Resize(idolPopUp.subMissionItems, (int)IdolQuestManager.IdolQuests.MiniCrabIdol * idolObjectives.Length, idolPopUp.transform, "subMissionItems");
        for (int i = 0; i < idolPopUp.subMissionItems.Length; i++)
        {
            IdolSubMissionUI row = idolPopUp.subMissionItems[i];
            row.objective = idolObjectives[i % idolObjectives.Length];
            // The key ends with the objective's name in lower case, so renaming an objective
            // changes its text key.
            row.titleLocalizedText.gameObject.AddComponent<tk2dTextMesh>().text = Evmevan.Language.Get("ui_idol_mission_" + row.objective.ToString().ToLowerInvariant(), "Game");
        }
        ui.dailyDungeonButton = AsButton<DailyDungeonSideButton>(ui.dailyDungeonButton);
        // The gold boost button follows the power-up of PowerUpManager: set before its Awake, which the inactive object defers
        ui.monsterGoldBoostButton.gameObject.SetActive(false);
        MonsterGoldBoostButton boostButton = AsButton<MonsterGoldBoostButton>(ui.monsterGoldBoostButton);
        if (boostButton.powerUp != MonoSingleton<PowerUpManager>.Instance.monsterGoldBoostSpecialPowerUp)
        {
            // A power-up the scene gave the button is removed so the button uses the manager's
            // one.
            Destroy(boostButton.powerUp.gameObject);
            boostButton.powerUp = MonoSingleton<PowerUpManager>.Instance.monsterGoldBoostSpecialPowerUp;
        }
        boostButton.gameObject.SetActive(true);
        ui.monsterGoldBoostButton = boostButton;
        ui.garnetGemsPackOfferButton = AsButton<RotateLoopParticleButton>(ui.garnetGemsPackOfferButton);
        ui.gemsPackOfferButton = AsButton<RotateLoopParticleButton>(ui.gemsPackOfferButton);
        ui.superBundleOfferButton = AsButton<RotateLoopParticleButton>(ui.superBundleOfferButton);
        // The limited offer buttons start hidden: their promotions show them; the offer's skin thumbnails are sprites
        ui.evmevanCrabOfferButton.gameObject.SetActive(false);
        ui.pearlValuePackOfferButton.gameObject.SetActive(false);
        // The four limited offers: hidden buttons; each screen sells the first of its packs whose promotion runs
        foreach (SpriteButton button in new SpriteButton[] { ui.garnetGemsPackOfferButton, ui.gemsPackOfferButton, ui.superBundleOfferButton, ui.vipSubscriptionOfferButton })
        {
            button.gameObject.SetActive(false);
        }
        PopUpManager popUps = MonoSingleton<PopUpManager>.Instance;
        popUps.garnetGemsPackOfferPopUp.productIds = new[] { "com.evmevan.crabwar.bundle.garnetgemspack" };
        popUps.gemsPackOfferPopUp.productIds = new[] { "com.evmevan.crabwar.amethystgemset", "com.evmevan.crabwar.emeraldgemset", "com.evmevan.crabwar.garnetgemset" };
        popUps.superBundleOfferPopUp.productIds = new[] { "com.evmevan.crabwar.bundle.xmas", "com.evmevan.crabwar.bundle.cny" };
        popUps.vipPackOfferPopUp.productIds = new[] { "com.evmevan.crabwar.subscription.vip" };
        // The gold boost's time shows only while it runs: the button's and the screen's time texts sit in their active groups
        boostButton.timeText.transform.SetParent(boostButton.activeGroup.transform, false);
        popUps.monsterGoldBoostPopUp.timeText.transform.SetParent(popUps.monsterGoldBoostPopUp.activeGroup.transform, false);
        AddMissing<tk2dSprite>(MonoSingleton<PopUpManager>.Instance.evmevanCrabOfferPopUp.skinSpritePrefab);

        ui.playerGemTextShowDuration = 3f;
        ui.showFloatingText = true;
        ui.progressRuler.numberOfMetrics = 5;
        ui.progressRuler.normalColor = Color.white;
        ui.progressRuler.miniBossColor = Color.yellow;
        ui.progressRuler.bossColor = Color.red;
        // The HUD banners (prefab UI/DisplayText) fade out over a second
        Resources.Load<GameObject>("UI/DisplayText").GetComponent<DisplayTextWithTimer>().fadeOutTime = 1f;

        // The skill bar's button per power-up; the bosses' tongue; the floating dodge and block texts (prefabs UI/DodgeText, UI/BlockText)
        foreach (PowerUp powerUp in MonoSingleton<PowerUpManager>.Instance.powerUps)
        {
            SkillBarButton skillButton = new GameObject(powerUp.name, typeof(SkillBarButton)).GetComponent<SkillBarButton>();
            skillButton.transform.SetParent(ui.layoutSkillBarTransform, false);
            skillButton.Init(powerUp);
        }
        // A parentless object at the scene root.
        new GameObject("Tongue", typeof(Tongue));
        // The prefabs' texts are set here, in Awake, before Start's pools copy them.
        Resources.Load<GameObject>("UI/DodgeText").GetComponent<tk2dTextMesh>().text = Evmevan.Language.Get("ui_text_dodge", "Game");
        Resources.Load<GameObject>("UI/BlockText").GetComponent<tk2dTextMesh>().text = Evmevan.Language.Get("ui_text_block", "Game");

        // The name entry shows the typed name, and its warning for a name that is not allowed
        WelcomeMessagePopUp welcome = MonoSingleton<PopUpManager>.Instance.welcomeMessagePopUp;
        welcome.nameInputField.textComponent = welcome.nameInputField.gameObject.AddComponent<UnityEngine.UI.Text>();
        welcome.messageTextObj.AddComponent<UnityEngine.UI.Text>().text = Evmevan.Language.Get("ui_popup_welcome_text_profanity", "Game");

        // The custom crab screen: each tab's content sits in its container, the avatar has a button per part slot, and
        // every crab portrait is built
        CustomCreatureDetailsPopUp custom = MonoSingleton<PopUpManager>.Instance.customCreatureDetailsPopUp;
        custom.avatarTabUI.partButtons = Resize(custom.avatarTabUI.partButtons, 4, custom.avatarTabUI.transform, "partButtons");
        // The event chest packs are tiers of one promotion, each with its skill point bonus
        for (int i = 0; i < custom.avatarTabUI.eventChestIAPItems.Length; i++)
        {
            custom.avatarTabUI.eventChestIAPItems[i].promoIndex = i;
            // Tier i gives 5·(i+1) skill points: 5, 10, 15 and so on.
            custom.avatarTabUI.eventChestIAPItems[i].skillPointBonus = 5 * (i + 1);
        }
        custom.avatarTabUI.transform.SetParent(custom.avatarCointainer.transform, false);
        custom.collectionTabUI.transform.SetParent(custom.collectionCointainer.transform, false);
        BuildCustomCreatureUI(ui.playerCustomCreatureUI);
        BuildCustomCreatureUI(custom.avatarTabUI.customCreatureUI);
        foreach (CollectionItemUI item in custom.collectionTabUI.items)
        {
            BuildCustomCreatureUI(item.creatureUI);
        }

        ui.uiMenuTabButtons = Resize(ui.uiMenuTabButtons, 5, ui.transform, "uiMenuTabButtons");

        // The Ancient Scarab board: a rune per place of the board and a glow per line, the Memory skill's own tooltip;
        // the HUD button's King Mount message
        AncientScarabPopUp board = MonoSingleton<PopUpManager>.Instance.ancientScarabPopUp;
        int boardSize = MonoSingleton<MonthlySkillManager>.Instance.settings.boardSize;
        // A square board: size 4 gives 16 runes and 2 × 4 = 8 line glows.
        board.runeButtons = Resize(board.runeButtons, boardSize * boardSize, board.transform, "runeButtons");
        board.lineGlowEffects = Resize(board.lineGlowEffects, 2 * boardSize, board.transform, "lineGlowEffects");
        // The Memory tooltip's own mini popup goes; the board's memory popup takes its place.
        Destroy(board.memoryTooltips.miniPopup.gameObject);
        board.memoryTooltips.miniPopup = board.memoryPopup;
        ui.ancientScarabButton.awakenText.SetText(Evmevan.Language.Get("ui_ancientscarab_kingmount_awaken", "Game"));
        ui.ancientScarabButton.awakenText.transform.SetParent(ui.ancientScarabButton.awakenMsgContainer.transform, false);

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
        // Filled only while the content is empty, so the rows are not added twice; order: header
        // at 0, the perks, then the pearl pack.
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
        // A layout on any other object is destroyed; the row's own layout, added when missing, is
        // returned.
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
        // Loops over the longer of the two: count 3 from 5 items destroys items 3 and 4; count 5
        // from 3 keeps 0–2 and makes name3 and name4.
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

    // A crab portrait: each part's sprite sits on the part's transform (placed at the family's anchor), inside the parts container
    private static void BuildCustomCreatureUI(CustomCreatureUI crab)
    {
        Transform[] parts = { crab.bodyTransform, crab.leftClawTransform, crab.rightClawTransform, crab.leftLegTransform, crab.rightLegTransform };
        tk2dBaseSprite[] sprites = { crab.bodySprite, crab.leftClawSprite, crab.rightClawSprite, crab.leftLegSprite, crab.rightLegSprite };
        for (int i = 0; i < parts.Length; i++)
        {
            // Each sprite goes inside its part, each part inside the container, keeping local
            // placement.
            sprites[i].transform.SetParent(parts[i], false);
            parts[i].SetParent(crab.partsContainerObject.transform, false);
        }
    }

    // A row's upgrade button takes the long press and double click itself: its one item is the tk2dUIItemEx
    internal static tk2dUIItemEx ItemEx(SpriteButton button, tk2dUIItemEx blank)
    {
        Destroy(blank.gameObject);
        // Removed at once, not at frame end, so the object never holds both the old item and the
        // new one.
        DestroyImmediate(button.GetComponent<tk2dUIItem>());
        return button.gameObject.AddComponent<tk2dUIItemEx>();
    }

    // A side button is its own kind of SpriteButton: it takes the blank button's place
    private static T AsButton<T>(SpriteButton button) where T : SpriteButton
    {
        // A button that already has the wanted type is returned as it is.
        T typed = button as T;
        if (typed == null)
        {
            typed = button.gameObject.AddComponent<T>();
            // The blank component goes at frame end; the caller stores the returned component in
            // place of it.
            Destroy(button);
        }
        return typed;
    }

    // The scene's audio: the mapper lists every sound, music and loop with its file under StreamingAssets; the manager,
    // set to stream its clips from there before it wakes, has a looping music source
    private static void CreateAudio()
    {
        AudioMapper mapper = FindObjectOfType<AudioMapper>() ?? new GameObject("AudioMapper", typeof(AudioMapper)).GetComponent<AudioMapper>();
        mapper.m_audioIds = (Audio[])Enum.GetValues(typeof(Audio));
        // The path follows the enum name, e.g. Music.MAIN_THEME → Music/MAIN_THEME.ogg.
        mapper.m_audioPaths = Array.ConvertAll(mapper.m_audioIds, id => "Audio/" + id + ".ogg");
        mapper.m_musicIds = (Music[])Enum.GetValues(typeof(Music));
        mapper.m_musicPaths = Array.ConvertAll(mapper.m_musicIds, id => "Music/" + id + ".ogg");
        mapper.m_loopAudioIds = (LoopAudio[])Enum.GetValues(typeof(LoopAudio));
        mapper.m_loopAudioPaths = Array.ConvertAll(mapper.m_loopAudioIds, id => "Audio/" + id + ".ogg");
        // An AudioManager that is already up or placed in the scene is kept; only the mapper has
        // been filled.
        if (MonoSingleton<AudioManager>.isInstanceReady || FindObjectOfType<AudioManager>() != null)
        {
            return;
        }
        GameObject audio = new GameObject("AudioManager");
        // Built inactive so streaming and the looping music source are set before its Awake runs.
        audio.SetActive(false);
        AudioManager manager = audio.AddComponent<AudioManager>();
        manager.m_isStreamingAssets = true;
        manager.m_bgm.loop = true;
        audio.SetActive(true);
    }

    private static void Create<T>() where T : MonoSingleton<T>
    {
        // A type already up or placed in the scene is left alone, so no singleton is made twice.
        if (!MonoSingleton<T>.isInstanceReady && FindObjectOfType<T>() == null)
        {
            new GameObject(typeof(T).Name, typeof(T));
        }
    }

    // Every handler registers with SaveGameSystem (most in their init), then the file is read into them
    private void LoadSavedGame()
    {
        MonoSingleton<ShopManager>.Instance.Load();
        // A new game gets a new crab system and monster system (their static instances would keep the last game's)
        PlayerCreatureSystem.DestroyInstance();
        MonsterSystem.DestroyInstance();
        PlayerCreatureSystem.Init();
        // Read only after every handler has registered, including the crab and monster systems
        // just made.
        MonoSingleton<SaveGameSystem>.Instance.LoadGame();
        // A charge or a daily dungeon doesn't outlive the session
        GameMode savedMode = PlayerSystem.Instance.GameMode;
        // e.g. a saved Special_DailyDungeon starts as Normal; Prestige_NoReset and
        // Tournament_Disconnected carry over.
        CurrentGameMode = savedMode == GameMode.Special_Charge || savedMode == GameMode.Special_DailyDungeon ? GameMode.Normal : savedMode;
        PlayerSystem.Instance.CalculateOfflineGold();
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
            // The copy goes back to its pool lifeTime seconds after each time it is shown.
            onCreate = copy => copy.AddComponent<PooledObject>().autoReturnTime = lifeTime;
        }
        MonoSingleton<ObjectPoolManager>.Instance.CreatePool(name, Resources.Load<GameObject>("UI/" + name), parent, size, ObjectPool.GrowMode.AutoGrow, true, onCreate, false, true);
    }

    private IEnumerator Start()
    {
        UIManager uiManager = MonoSingleton<UIManager>.Instance;
        // The pools exist before the UI loads and uses them.
        CreateUIPools(uiManager);
        yield return StartCoroutine(uiManager.LoadAsyncCoroutine());
        uiManager.RefreshAllUI();
        // The HUD's total DPS: the queens' DPS plus the crabs' damage, kept as either is recalculated
        AutoCreatureSystem.Instance.OnTotalAutoCreatureDPSRecalculated += DamageRecalculatedHandler;
        PlayerCreatureSystem.Instance.OnAverageStatsRecalculated += DamageRecalculatedHandler;
        // Run once now, since both values may have been calculated before these subscriptions.
        DamageRecalculatedHandler();
        // Once the HUD is up, the King Mount's stat tells its Ancient Scarab button whether the mount can be awakened
        MonoSingleton<KingMountManager>.Instance.UpdateStat();
        uiManager.HideAllGameModeButton();
        ApplyPowerSaveMode();
        // The main theme starts only after the audio data has loaded.
        MonoSingleton<AudioManager>.Instance.startLoadData(() => MonoSingleton<AudioManager>.Instance.ChangeBGM(Music.MAIN_THEME));

        // Subscribed before the first spawn so its event is not missed.
        MonsterSystem.Instance.OnMonsterDied += MonsterDiedHandler;
        MonsterSystem.Instance.OnMonsterSpawned += MonsterSpawnedHandler;
        // The area's monsters are loaded before the first one is spawned.
        yield return StartCoroutine(LoadAreaCoroutine());
        SpawnNextMonster();

        MonoSingleton<PromotionManager>.Instance.Load();
        CheckEvmevanPackPromotion();
        CheckPearlValuePackPromotion();
        // Checked at once, then every 60 seconds.
        InvokeRepeating("CheckLimitedOfferPromotions", 0f, 60f);
        StartCoroutine(PlayerSystem.Instance.CheckGiftsCoroutine());
        StartCoroutine(MonoSingleton<TournamentManager>.Instance.LoadAsyncCoroutine());

        if (PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber() > BigNumber.ZERO)
        {
            MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.OFFLINE_GOLD);
        }
        // An empty name means no name was entered yet, so the welcome popup asks for one.
        if (PlayerSystem.Instance.Name.Length == 0)
        {
            MonoSingleton<PopUpManager>.Instance.welcomeMessagePopUp.ShowPopUp();
        }
        if (CurrentGameMode == GameMode.Tournament_Disconnected)
        {
            uiManager.ShowReconnectTournamentButton(true);
        }
        if (MonoSingleton<DailyDungeonManager>.Instance.Uncollected != null)
        {
            uiManager.ShowDailyDungeonRewardsPopUp();
        }
        TriggerTutorial();
    }

    #region Stages

    // Loads the monsters of the current stage's area (and preloads the next area's) when the area changes
    private IEnumerator LoadAreaCoroutine()
    {
        MonsterSettings settings = MonoSingleton<MonsterSettings>.Instance;
        int progress = PlayerSystem.Instance.Progress;
        AreaSetting areaSetting = settings.GetAreaSetting(progress);
        // currentAreaSetting starts null, so the first call always loads.
        if (areaSetting == currentAreaSetting)
        {
            yield break;
        }

        currentAreaSetting = areaSetting;
        // With 10 meters per area, progress 1–10 is area 0 and 11 is area 1; progress 0 also
        // counts as area 0.
        PlayerSystem.Instance.AreaIndex = Mathf.Max(0, progress - 1) / settings.progressPerArea;
        AreaSetting nextAreaSetting = settings.GetAreaSetting(progress + settings.progressPerArea);
        // The next area is preloaded only when it differs; otherwise null is passed.
        yield return StartCoroutine(MonsterSystem.Instance.LoadAreaMonsterAsyncCoroutine(this, areaSetting, nextAreaSetting != areaSetting ? nextAreaSetting : null));
    }

    private void SpawnNextMonster()
    {
        Vector3 position = monsterSpawnPoint != null ? monsterSpawnPoint.position : Vector3.zero;
        if (CurrentGameMode == GameMode.Special_DailyDungeon)
        {
            SpawnDailyBoss(position);
            return;
        }
        MonsterSystem.Instance.SpawnNextMonster(position);
    }

    // Today's boss, with the HP it has left; it drops no gold (its gold is the dungeon's reward)
    private void SpawnDailyBoss(Vector3 position)
    {
        if (!MonoSingleton<ObjectPoolManager>.Instance.HasPool(DAILY_BOSS))
        {
            MonoSingleton<ObjectPoolManager>.Instance.CreatePool(DAILY_BOSS, Resources.Load<GameObject>("Monsters/" + DAILY_BOSS), monstersContainer, 1, ObjectPool.GrowMode.AutoGrow, true);
        }
        Monster boss = MonsterSystem.Instance.SpawnNextMonster(position, Monster.Type.DailyBoss);
        boss.goldAmount = 0;
        boss.SetCurrentHealth(MonoSingleton<DailyDungeonManager>.Instance.BossHp);
    }

    private IEnumerator SpawnNextMonsterCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        yield return StartCoroutine(LoadAreaCoroutine());
        // The area loads even while paused; the spawn itself waits for the resume.
        while (IsGamePaused)
        {
            yield return null;
        }
        SpawnNextMonster();
        // Cleared once spawned, so a later stop doesn't hit a coroutine that is already over.
        spawnCoroutine = null;
    }

    private void RestartSpawn(float delay)
    {
        // Only one spawn waits at a time: a new one stops the old so two monsters are never
        // spawned.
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

    private void DamageRecalculatedHandler()
    {
        MonoSingleton<UIManager>.Instance.UpdateTotalDPS(AutoCreatureSystem.Instance.TotalAutoCreatureDPS + PlayerCreatureSystem.Instance.AverageDamage);
    }

    private void MonsterSpawnedHandler(Monster monster)
    {
        // The daily boss has the timer too, but not the leave-boss button: the dungeon has its own
        // leave button.
        MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(IsBoss(monster) || monster.type == Monster.Type.DailyBoss);
        if (IsBoss(monster))
        {
            MonoSingleton<UIManager>.Instance.ShowLeaveBossButton(true);
        }
    }

    // The monster drops its own gold; a kill moves the player one meter on, unless a failed boss is being farmed.
    // The daily boss's death ends the dungeon with its reward.
    private void MonsterDiedHandler(Monster monster)
    {
        if (CurrentGameMode == GameMode.Special_DailyDungeon)
        {
            LeaveDailyDungeon();
            MonoSingleton<UIManager>.Instance.ShowDailyDungeonRewardsPopUp();
            return;
        }
        if (CurrentGameMode == GameMode.Special_Charge)
        {
            // A charge counts its own meters; deaths during it change nothing here.
            return;
        }

        if (IsBoss(monster))
        {
            // A boss killed: the copy LeaveBoss saved is dropped.
            MonsterSystem.Instance.ClearSavedMonster();
            MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(false);
            MonoSingleton<UIManager>.Instance.HideLeaveBossButton(true);
        }

        // While a boss is failed, kills farm the meter before it: no progress, but spawning goes
        // on.
        if (!isBossFailed)
        {
            PlayerSystem.Instance.Progress++;
            MonoSingleton<UIManager>.Instance.MoveProgressRuler(1, NEXT_MONSTER_DELAY);
            UploadTournamentProgress();
        }
        RestartSpawn(NEXT_MONSTER_DELAY);
    }

    public void FightBoss()
    {
        // Only after a failed boss.
        if (!isBossFailed)
        {
            return;
        }

        isBossFailed = false;
        MonoSingleton<UIManager>.Instance.HideFightBossButton(true);
        MonoSingleton<UIManager>.Instance.HideBossObstacle(RETREAT_DURATION);
        // Gives back the meter LeaveBoss took away.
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
        // The boss is saved; a later boss kill clears it.
        MonsterSystem.Instance.SaveCurrentMonster();
        MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(false);
        MonoSingleton<UIManager>.Instance.HideLeaveBossButton(true);
        MonoSingleton<UIManager>.Instance.ShowFightBossButton(true);
        MonoSingleton<UIManager>.Instance.ShowBossObstacle(RETREAT_DURATION);
        // e.g. a boss at meter 50 sends the player back to 49 until FightBoss.
        PlayerSystem.Instance.Progress--;
        MonoSingleton<UIManager>.Instance.UpdateProgress(PlayerSystem.Instance.Progress);
        RetreatActiveMonsterAndSpawn();
        // Called after isBossFailed is set, so the boss-expired hint can show.
        TriggerTutorial();
    }

    private void RetreatActiveMonsterAndSpawn()
    {
        // A pending spawn is stopped so nothing spawns during the retreat.
        if (spawnCoroutine != null)
        {
            StopCoroutine(spawnCoroutine);
        }
        spawnCoroutine = StartCoroutine(RetreatAndSpawnCoroutine());
    }

    // The next monster comes once the retreat is over (the retreat hides whichever monster is active at its end)
    private IEnumerator RetreatAndSpawnCoroutine()
    {
        if (MonsterSystem.Instance.ActiveMonster != null)
        {
            yield return StartCoroutine(MonsterSystem.Instance.RetreatActiveMonsterCoroutine(RETREAT_TARGET_Y, RETREAT_DURATION));
        }
        // Run inside this coroutine, so stopping spawnCoroutine stops this spawn as well.
        yield return SpawnNextMonsterCoroutine(0f);
    }

    // The daily dungeon: the stage's monster retreats and today's boss comes; Leave, its timer or its death end it
    public void EnterDailyDungeon()
    {
        // Entered only from Normal or Prestige_NoReset and while the dungeon is available.
        if ((CurrentGameMode != GameMode.Normal && CurrentGameMode != GameMode.Prestige_NoReset) || !MonoSingleton<DailyDungeonManager>.Instance.IsAvailable)
        {
            return;
        }

        CurrentGameMode = GameMode.Special_DailyDungeon;
        MonoSingleton<UIManager>.Instance.HideAllGameModeButton();
        MonoSingleton<UIManager>.Instance.HideDailyDungeonButton(true);
        MonoSingleton<UIManager>.Instance.ShowLeaveDungeonButton(true);
        RetreatActiveMonsterAndSpawn();
    }

    public void LeaveDailyDungeon()
    {
        if (CurrentGameMode != GameMode.Special_DailyDungeon)
        {
            return;
        }

        Monster boss = MonsterSystem.Instance.ActiveMonster;
        if (boss != null && boss.type == Monster.Type.DailyBoss)
        {
            // On a kill, reached from MonsterDiedHandler, this is the dead boss's health.
            MonoSingleton<DailyDungeonManager>.Instance.EndFight(boss.CurrentHealth);
        }
        CurrentGameMode = GameMode.Normal;
        MonoSingleton<UIManager>.Instance.HideLeaveDungeonButton(true);
        MonoSingleton<UIManager>.Instance.ShowDailyDungeonButton(true);
        MonoSingleton<UIManager>.Instance.ToggleMonsterTimerUI(false);
        if (isBossFailed)
        {
            // The fight-boss button the dungeon hid comes back for a boss still failed.
            MonoSingleton<UIManager>.Instance.ShowFightBossButton(true);
        }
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
        // A failed boss is dropped: the charge runs past it.
        isBossFailed = false;
        MonoSingleton<UIManager>.Instance.HideFightBossButton(true);
        MonoSingleton<UIManager>.Instance.HideLeaveBossButton(true);
        MonoSingleton<UIManager>.Instance.HideBossObstacle(RETREAT_DURATION);
        // A pending spawn is stopped; the charge spawns its own monsters.
        if (spawnCoroutine != null)
        {
            StopCoroutine(spawnCoroutine);
            spawnCoroutine = null;
        }

        Vector3 position = monsterSpawnPoint != null ? monsterSpawnPoint.position : Vector3.zero;
        for (int i = 0; i < chargeDistance; i++)
        {
            Monster passed = MonsterSystem.Instance.ActiveMonster;
            // Its gold comes from the formula for its level and type.
            if (passed != null && passed.CurrentState == Monster.State.Alive)
            {
                BigNumber gold = FormulaCalculations.CalculateMonsterGoldAmount(passed.level, passed.type);
                PlayerSystem.Instance.AddGold(gold);
                MonoSingleton<CoinManager>.Instance.CreateCoinExplosion(gold, passed.transform.position);
                passed.Deactivate();
                passed.gameObject.SetActive(false);
            }

            // e.g. chargeDistance 50 from meter 20 ends at meter 70, one step each 0.2 s, about 10
            // s in all.
            PlayerSystem.Instance.Progress++;
            MonoSingleton<UIManager>.Instance.MoveProgressRuler(1, CHARGE_STEP_DURATION);
            yield return StartCoroutine(LoadAreaCoroutine());
            // Spawned as Normal at every meter, bosses' meters included.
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
        // The relics come from the progress before any reset.
        PlayerSystem.Instance.AddRelics(FormulaCalculations.CalculatePrestigeRelics(PlayerSystem.Instance.Progress));
        // The shown relics catch up with the real ones: e.g. 120 real and 100 shown adds 20.
        PlayerSystem.Instance.AddDisplayedRelics(PlayerSystem.Instance.Relics - PlayerSystem.Instance.DisplayedRelics);

        if (isReset)
        {
            // The dungeon is left first, so its boss's health goes to EndFight before the monsters
            // reset.
            LeaveDailyDungeon();
            CurrentGameMode = GameMode.Normal;
            isBossFailed = false;
            if (spawnCoroutine != null)
            {
                StopCoroutine(spawnCoroutine);
                spawnCoroutine = null;
            }
            MonsterSystem.Instance.PrestigeReset();
            PlayerSystem.Instance.PrestigeReset();
            PlayerCreatureSystem.Instance.PrestigeReset();
            AutoCreatureSystem.Instance.PrestigeReset();
            MonoSingleton<PowerUpManager>.Instance.PrestigeReset();
            // Run after the systems' resets, which it stacks the kept stats back on top of.
            KeepStatsAfterReset();
            MonoSingleton<UIManager>.Instance.PrestigeReset();
            MonoSingleton<PromotionManager>.Instance.CreateFirstPearlOfferPackPromotion();
            CheckPearlValuePackPromotion();
            RestartSpawn(NEXT_MONSTER_DELAY);
        }
        else if (CurrentGameMode == GameMode.Normal)
        {
            // A prestige without reset from Normal marks Prestige_NoReset; any other mode keeps
            // its own.
            CurrentGameMode = GameMode.Prestige_NoReset;
        }
        SaveGame(false);
    }

    // The scene's tier ladder, set before TournamentManager wakes (its init reads it): tier n (from 1) needs
    // 50·n·(n-1) trophies; its prizes go to ranks 1, 2-3, 4-10 and 11 on: trophies, and n times as many pearls.
    // All the tiers also hold the old ladder's tier 0 (tier 1's prizes), whose players claim theirs anew (TOURNAMENT_CLAIM_OLD)
    private static readonly int[] TournamentPrizeRanks = { 1, 2, 4, 11 };
    /// <summary>
    /// e.g. tier 3 needs 50·3·2 = 300 trophies; its rank 1 prize is 100 trophies and 3 × 50 = 150
    /// pearls.
    /// </summary>
    private static readonly int[] TournamentPrizeTrophies = { 100, 60, 30, 10 };
    private static readonly int[] TournamentPrizeGems = { 50, 30, 20, 10 };

    private static void CreateTournamentManager()
    {
        GameObject go = new GameObject(typeof(TournamentManager).Name);
        go.SetActive(false);
        TournamentManager tournament = go.AddComponent<TournamentManager>();
        // Both ladders keep the scene's lengths; only their contents are set here.
        foreach (TournamentTierSettings[] ladder in new[] { tournament.tiers, tournament.allTiers })
        {
            for (int n = 1; n <= ladder.Length; n++)
            {
                ladder[n - 1].tier = n;
                // Tier 1 needs 0, tier 2 100, tier 3 300.
                ladder[n - 1].minimumTrophies = 50 * n * (n - 1);
                ladder[n - 1].prizes = new TournamentPrizeSettings[TournamentPrizeRanks.Length];
                for (int i = 0; i < TournamentPrizeRanks.Length; i++)
                {
                    ladder[n - 1].prizes[i] = new TournamentPrizeSettings { rankLowerBound = TournamentPrizeRanks[i], trophies = TournamentPrizeTrophies[i], gems = n * TournamentPrizeGems[i] };
                }
            }
        }
        // The first entry, set above as tier 1, becomes tier 0; allTiers is rebuilt as it plus
        // every tier, so its length is tiers + 1.
        TournamentTierSettings oldTier = tournament.allTiers[0];
        oldTier.tier = 0;
        tournament.allTiers = new TournamentTierSettings[tournament.tiers.Length + 1];
        tournament.allTiers[0] = oldTier;
        tournament.tiers.CopyTo(tournament.allTiers, 1);
        go.SetActive(true);
    }

    // The side button follows the tournament, shown while it can be joined or is joined; when the player's time is up
    // the prize of the tier and rank is given and the player leaves the room (its final ranking stays for the screen)
    private void WatchTournament()
    {
        TournamentManager tournament = MonoSingleton<TournamentManager>.Instance;
        tournament.OnTournamentTimeUpdated += RefreshTournamentButton;
        tournament.OnJoinTournament += RefreshTournamentButton;
        tournament.OnLeaveTournament += RefreshTournamentButton;
        tournament.OnPlayerTournamentEnded += TournamentEndedHandler;
        tournament.OnTournamentEnded += TournamentEndedHandler;
        RefreshTournamentButton();
    }

    private void RefreshTournamentButton()
    {
        TournamentManager tournament = MonoSingleton<TournamentManager>.Instance;
        // A joined player always sees the in-progress button, even while joining is open.
        if (tournament.CurrentPlayerStatus == TournamentManager.PlayerStatus.Joined)
        {
            MonoSingleton<UIManager>.Instance.SetTournamentSideButtonInProgress();
            MonoSingleton<UIManager>.Instance.ShowTournamentButton(true);
        }
        else if (tournament.IsTournamentAvailableForJoin)
        {
            MonoSingleton<UIManager>.Instance.SetTournamentSideButtonAvailable();
            MonoSingleton<UIManager>.Instance.ShowTournamentButton(true);
        }
        else
        {
            MonoSingleton<UIManager>.Instance.SetTournamentSideButtonNotAvailable();
            MonoSingleton<UIManager>.Instance.HideTournamentButton(true);
        }
    }

    private void TournamentEndedHandler()
    {
        TournamentManager tournament = MonoSingleton<TournamentManager>.Instance;
        // Both end events come here; only a joined player is paid.
        if (tournament.CurrentPlayerStatus != TournamentManager.PlayerStatus.Joined)
        {
            return;
        }
        MonoSingleton<UIManager>.Instance.SetTournamentSideButtonEnded();
        tournament.RetrieveTournamentRoomPlayersRanking(tournament.TournamentRoomId, result =>
        {
            if (result != TournamentManager.ServerResult.SUCCESS)
            {
                return;
            }
            TournamentPrizeSettings prize = tournament.GetPrizeSetting(tournament.PlayerTier, tournament.RankingsList[tournament.PlayerCurrentRankingIndex].rank);
            PlayerSystem.Instance.AddGems(prize.gems);
            // When AddTrophy returns true the player also moves up a tier.
            if (tournament.AddTrophy(prize.trophies))
            {
                tournament.IncreaseTier();
            }
            tournament.LeaveTournament();
            MonoSingleton<UIManager>.Instance.ShowReceiveTournamentRewardEffect(prize.gems, 10, null, 0, prize.trophies);
            SaveGame(false);
        });
    }

    // Progress made in the tournament goes up to its room; with no connection it waits for Reconnect
    private void UploadTournamentProgress()
    {
        TournamentManager tournament = MonoSingleton<TournamentManager>.Instance;
        if (!tournament.IsPlayerTournamentActive)
        {
            return;
        }
        tournament.UpdateTournamentRoomPlayer(tournament.TournamentRoomId, PlayerSystem.Instance.Progress, PlayerSystem.Instance.Name, PlayerSystem.Instance.PrestigeCount, result =>
        {
            // Only a Normal game turns disconnected; other modes keep theirs.
            if (result == TournamentManager.ServerResult.NO_INTERNET && CurrentGameMode == GameMode.Normal)
            {
                CurrentGameMode = GameMode.Tournament_Disconnected;
                MonoSingleton<UIManager>.Instance.ShowReconnectTournamentButton(true);
            }
        });
    }

    // The stats start over; the mutations, crystals, custom crab and monthly board that the player keeps put theirs back
    // (the monthly board's, King Mount's and custom crab's come off first: the reset keeps some stats)
    private static void KeepStatsAfterReset()
    {
        // These stats come off before GlobalStatSystem resets and go back on at the end.
        MonoSingleton<MonthlySkillManager>.Instance.RemoveStats();
        MonoSingleton<KingMountManager>.Instance.RemoveStat();
        MonoSingleton<CustomCreatureManager>.Instance.RemoveStats();
        MonoSingleton<GlobalStatSystem>.Instance.PrestigeReset();
        foreach (Artifact artifact in MonoSingleton<ArtifactManager>.Instance.Artifacts)
        {
            // Setting each level to itself applies its stat again.
            artifact.SetLevel(artifact.Level);
        }
        CrystalManager crystals = MonoSingleton<CrystalManager>.Instance;
        // Reloading its own data applies the kept state again.
        crystals.LoadSaveGameData(0, crystals.GetSaveGameData());
        CustomCreatureManager custom = MonoSingleton<CustomCreatureManager>.Instance;
        custom.LoadSaveGameData(0, custom.GetSaveGameData());
        MonoSingleton<MonthlySkillManager>.Instance.UpdateStats();
        MonoSingleton<KingMountManager>.Instance.UpdateStat();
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
        // Cleared before the gold is added, so it can't be collected twice.
        PlayerSystem.Instance.UncollectedOfflineGold = ObscuredBigNumber.ZERO;
        if (gold > BigNumber.ZERO)
        {
            PlayerSystem.Instance.AddGold(gold);
            MonoSingleton<UIManager>.Instance.ShowOfflineGoldEffect(gold);
        }
        SaveGame(false);
    }

    // The Evmevan crab offer shows while its promotion or its 72 hours run and the crab isn't owned (e.g. after a restore or a restart)
    public void CheckEvmevanPackPromotion()
    {
        SpecialCreatureSlot slot = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab);
        // An owned crab hides the offer, whatever its promotion.
        if (slot != null && !slot.IsLocked)
        {
            MonoSingleton<UIManager>.Instance.HideEvmevanCrabOfferButton(true);
        }
        else if (MonoSingleton<PromotionManager>.Instance.GetIsEvmevanPackPromoActive() || PlayerSystem.Instance.EvmevanCrabOfferRemainingTime > 0f)
        {
            MonoSingleton<UIManager>.Instance.ShowEvmevanCrabOfferButton(true);
        }
    }

    // The pearl value pack offer, made after the first prestige, shows until bought or expired
    public void CheckPearlValuePackPromotion()
    {
        if (MonoSingleton<PromotionManager>.Instance.IsPromotionActive("PEARLOFFERPACK"))
        {
            MonoSingleton<UIManager>.Instance.ShowPearlValuePackOfferButton(true);
        }
    }

    // Each limited offer's HUD button shows while a promotion of its screen runs (checked every minute and on purchase)
    public void CheckLimitedOfferPromotions()
    {
        UIManager ui = MonoSingleton<UIManager>.Instance;
        PopUpManager popUps = MonoSingleton<PopUpManager>.Instance;
        ShowOfferButton(popUps.garnetGemsPackOfferPopUp, ui.garnetGemsPackOfferButton, ui.ShowGarnetGemsPackOfferButton, ui.HideGarnetGemsPackOfferButton);
        ShowOfferButton(popUps.gemsPackOfferPopUp, ui.gemsPackOfferButton, ui.ShowGemsPackOfferButton, ui.HideGemsPackOfferButton);
        ShowOfferButton(popUps.superBundleOfferPopUp, ui.superBundleOfferButton, ui.ShowSuperBundleOfferButton, ui.HideSuperBundleOfferButton);
        ShowOfferButton(popUps.vipPackOfferPopUp, ui.vipSubscriptionOfferButton, ui.ShowVipSubscriptionOfferButton, ui.HideVipSubscriptionOfferButton);
    }

    private static void ShowOfferButton(LimitedOfferPopUp offer, SpriteButton button, Action<bool> show, Action<bool> hide)
    {
        bool isActive = offer.ActivePromotion != null;
        // Called only when the state changes, so a button already shown or hidden is left as it
        // is.
        if (isActive != button.gameObject.activeSelf)
        {
            (isActive ? show : hide)(true);
        }
    }

    // One-shot hints, each shown once when its moment comes
    public void TriggerTutorial()
    {
        TutorialManagerSaveData flags = MonoSingleton<TutorialManager>.Instance.Flags;
        string key = null;
        // At most one hint per call, in this order; the others wait for a later call.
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
        // The monsters pause with the game.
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
        // 1 means on; anything else, a missing key included, means off.
        bool isPowerSave = PlayerPrefs.GetInt("PowerSaveMode", 0) == 1;
        Application.targetFrameRate = isPowerSave ? 30 : 60;
        QualitySettings.vSyncCount = isPowerSave ? 0 : 1;
        // The effects start on, and ToggleEffects switches the side buttons' glows over: only power save turns them off
        if (isPowerSave)
        {
            MonoSingleton<UIManager>.Instance.ToggleEffects(false);
        }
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

        // A charge still running is saved as Normal, so a reload never resumes it.
        PlayerSystem.Instance.GameMode = CurrentGameMode == GameMode.Special_Charge ? GameMode.Normal : CurrentGameMode;
        MonoSingleton<SaveGameSystem>.Instance.SaveGame();
        if (saveCoinsData)
        {
            // Writes the prefs to disk now rather than waiting for the app to quit.
            PlayerPrefs.Save();
        }
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Saved when the app goes to the background.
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
