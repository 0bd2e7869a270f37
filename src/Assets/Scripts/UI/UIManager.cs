/*
 * Runs the game's on-screen interface from one singleton. Start wires button clicks and system
 * events to handlers, and LoadAsyncCoroutine then fetches object pools and initialises the upgrade
 * lists over several frames. After that, the class mostly reacts to calls from other systems: it
 * fills a pop-up, effect or text element and then shows it. The bottom menu is either open, with
 * one of five tab lists visible, or closed, and isMenuOpen and lastOpenedMenuIndex carry that
 * state between calls. Left-side offer and event buttons sit in two ordered lists whose indexes
 * decide each button's vertical slot, and CheckToHideSideButtons pushes buttons past the fourth
 * slot back in z.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Other code reaches the one instance through MonoSingleton&lt;UIManager&gt;.Instance, as this
/// class does for PopUpManager.
/// </summary>
public class UIManager : MonoSingleton<UIManager> {
	public Camera uiCamera;
	public ObjectLayer uiLayer;
	public GameObject uiContainer;

	[Header("HUD")]
	public IconText playerGoldText;
	public IconText playerGemText;
	public IconText playerRelicText;
	/// <summary>
	/// Number of seconds the gem or relic counter stays up after ShowPlayerGemText or
	/// ShowPlayerRelicText. Update hides both counters once Time.time passes
	/// playerGemTextLastShowTime plus this value.
	/// </summary>
	public float playerGemTextShowDuration;

	public tk2dUIProgressBar monsterHealthBar;
	public tk2dTextMesh monsterHealthText;
	public tk2dUIMultipleProgressBar monsterCooldownBar;
	public tk2dTextMesh monsterTimerText;
	public Transform bossObstacle;
	public ProgressRuler progressRuler;
	public tk2dSprite goldIcon;

	public tk2dTextMesh prestigeText;

	public SpriteButton leaveBossButton;
	public SpriteButton fightBossButton;
	public SpriteButton leaveDungeonButton;
	public SpriteButton reconnectTournamentButton;

	public BurrowCrabLaunchButton launchBurrowCrabButton;
	public AncientScarabButton ancientScarabButton;

	[Header("Menu")]
	public Transform uiMenu;
	public Transform uiMenuButtonIcon;
	public SpriteButton settingsMenuButton;
	public tk2dSprite settingsMenuButtonIconSprite;
	public SpriteButton upgradeMenuButton;
	public tk2dUILayout uiLayoutMenuBar;
	public Transform layoutSkillBarTransform;
	public tk2dUILayout layoutMenuContent;
	public GameObject menuContentObject;

	public MenuTabButton[] uiMenuTabButtons;

	public GameObject uiOuter;
	public GameObject uiPlayerCreatureList;
	public GameObject uiAutoCreatureList;
	public GameObject uiPowerUpList;
	public GameObject uiArtifactList;
	public GameObject uiShop;
	public GameObject uiGemMask;
	public IconText playerGemText2;
	public IconText playerRelicsText2;
	public BuyArtifactButton buyArtifactButton;

	public tk2dTextMesh queenDpsText;
	public tk2dTextMesh crabDamageText;
	public tk2dTextMesh totalDpsText;

	/// <summary>
	/// Local Y that ShowMenu moves uiMenu to when the menu opens. Start also uses it as the base
	/// height of the menu content area.
	/// </summary>
	public float menuHeight;
	public Text playerNameText;
	public CustomCreatureUI playerCustomCreatureUI;

	public SpriteButton skillTreeButton;
	public SkillTreeManager skillTreeManager;

	[Header("Side Buttons")]
	public SpriteButton dailyDungeonButton;
	public SpriteButton monsterGoldBoostButton;
	public EvmevanCrabOfferButton evmevanCrabOfferButton;
	public PearlValuePackOfferButton pearlValuePackOfferButton;
	public TournamentSideButton joinTournamentButton;
	public SpriteButton garnetGemsPackOfferButton;
	public VipSubscriptionOfferButton vipSubscriptionOfferButton;
	public ButterflyEventButton butterflyEventButton;
	public SpriteButton coopButton;
	public SpriteButton gemsPackOfferButton;
	public SpriteButton idolQuestButton;
	public SpriteButton superBundleOfferButton;

	public Transform rightSideButtonContainer;
	/// <summary>
	/// Ordered slots for the left-side offer buttons. A button at index i rests at local Y -171 -
	/// 200*i, so index 0 sits at -171 and index 2 at -571.
	/// </summary>
	List<Transform> leftSideOfferButtonsList = new List<Transform>();
	/// <summary>
	/// Event buttons are stacked below all offers: event index j rests at -171 - 200*(j + offer
	/// count). With 3 offers, event 0 lands at -771.
	/// </summary>
	List<Transform> leftSideEventButtonsList = new List<Transform>();

	[Header("Camera Anchors")]
	public tk2dCameraAnchor topCameraAnchor;
	public tk2dCameraAnchor bottomCameraAnchor;
	public tk2dCameraAnchor leftCameraAnchor;
	public tk2dCameraAnchor rightCameraAnchor;
	public tk2dCameraAnchor progressRulerCameraAnchor;
	/// <summary>
	/// Anchor offsets captured in Awake. ToggleUI tweens toward these or toward these plus a fixed
	/// push, so showing always returns to the starting layout and repeated toggles do not drift.
	/// </summary>
	private Vector2 topCameraInitialOffset;
	private Vector2 bottomCameraInitialOffset;
	private Vector2 leftCameraInitialOffset;
	private Vector2 rightCameraInitialOffset;
	private Vector2 progressRulerCameraInitialOffset;

	[Header("Alert Icons")]
	public AlertIcon menuButtonAlertIcon;
	public AlertIcon crabTabAlertIcon;
	public AlertIcon queenTabAlertIcon;
	public AlertIcon powerupTabAlertIcon;
	public AlertIcon settingsButtonAlertIcon;
	public AlertIcon skillTreeAlertIcon;
	public AlertIcon vipSubscriptionAlertIcon;
	public AlertIcon newCreaturePartAlertIcon;
	public AlertIcon[] menuTabButtonAlertIcons;

	[Header("Others")]
	public tk2dBaseSprite whiteOverlay;
	public tk2dBaseSprite blackOverlay;
	public CrabUnlockedMessage crabUnlockedMessage;
	public BossMessage bossMessage;
	public GameObject processingOverlay;
	public SlidingMessage slidingMessage;
	public NewArtifactEffect newArtifactEffect;
	public ClaimAchievementGemEffect gemExplosionEffect;
	public OfflineGoldEffect offlineGoldEffect;
	public ReceiveGemEffect receiveGemEffect;
	public ReceiveRewardEffect receiveRewardEffect;
	public ReceiveTournamentRewardEffect receiveTournamentRewardEffect;
	public CrystalExplosionEffect crystalExplosionEffect;
	public SkillPointExplosionEffect skillPointExplosionEffect;
	public ReceiveTournamentRewardEffect receiveRewardGravityEffect;
	public ConchExplosionEffect conchExplosionEffect;
	public Transform displayTextContainerWhenMenuClosed;
	public Transform displayTextContainerWhenMenuOpened;
	public Transform displayTextContainer;

	/// <summary>
	/// Gates the Escape handling in Update. ShowProcessingOverlay turns it off and
	/// HideProcessingOverlay turns it back on.
	/// </summary>
	public bool IsBackButtonEnabled {
		get; set;
	}

	/// <summary>
	/// True between ShowMenu and HideMenu. Each tab Show method calls ShowMenu first when this is
	/// false.
	/// </summary>
	bool isMenuOpen = false;
	/// <summary>
	/// Index into uiMenuTabButtons of the last tab shown. ShowMenu re-clicks that tab, so reopening
	/// the menu restores it; it starts at the first tab.
	/// </summary>
	int lastOpenedMenuIndex = 0;
	ObjectPool displayTextObjectPool;
	/// <summary>
	/// Time.time of the last gem or relic counter show. Both counters share it, so showing one
	/// restarts the timeout for whichever is visible.
	/// </summary>
	float playerGemTextLastShowTime = 0;
	/// <summary>
	/// Pooled display texts that are on screen, stacked 75 units apart by list index.
	/// CheckDisplayText drops entries whose object has gone inactive, and PrestigeReset clears the
	/// whole list.
	/// </summary>
	List<DisplayTextWithTimer> displayTextList = new List<DisplayTextWithTimer>();
	ObjectPool damageTextPool;
	ObjectPool criticalDamageTextPool;
	ObjectPool dodgeTextPool;
	ObjectPool blockTextPool;
	ObjectPool coinAmountPool;
	/// <summary>
	/// When false, the damage, dodge, block and gold number methods return before requesting
	/// anything from a pool. ToggleEffects sets it.
	/// </summary>
	public bool showFloatingText;

	/// <summary>
	/// Records each camera anchor's starting pixel offset after the base singleton Awake. This has
	/// to happen before any ToggleUI tween moves an anchor, because those tweens are computed from
	/// these values.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		topCameraInitialOffset = topCameraAnchor.AnchorOffsetPixels;
		bottomCameraInitialOffset = bottomCameraAnchor.AnchorOffsetPixels;
		leftCameraInitialOffset = leftCameraAnchor.AnchorOffsetPixels;
		rightCameraInitialOffset = rightCameraAnchor.AnchorOffsetPixels;
		progressRulerCameraInitialOffset = progressRulerCameraAnchor.AnchorOffsetPixels;
	}

	/// <summary>
	/// Start indexes uiMenuTabButtons 0 to 4, so it needs at least five tabs. It subscribes
	/// directly to the other singletons, so they must already exist when it runs. The order of tabs
	/// here must match the index each Show method writes to lastOpenedMenuIndex.
	/// </summary>
	void Start ()
	{
		IsBackButtonEnabled = true;

		uiMenuTabButtons[0].OnClick += ShowPlayerCreatureUpgradeList;
		uiMenuTabButtons[1].OnClick += ShowAutoCreatureUpgradeList;
		uiMenuTabButtons[2].OnClick += ShowPowerUpUpgradeList;
		uiMenuTabButtons[3].OnClick += ShowArtifactUpgradeList;
		uiMenuTabButtons[4].OnClick += ShowShopList;
		settingsMenuButton.OnClick += ShowMenuPopUp;
		upgradeMenuButton.OnClick += ToggleMenu;
		skillTreeButton.OnClick += SkillTreeButtonClickHandler;
		ancientScarabButton.OnClick += AncientScarabButtonClickHandler;

		// Each of these handlers re-reads the current value from the system that raised the event
		// instead of taking it from the event.
		PlayerSystem.Instance.OnDisplayedGoldUpdated += GoldUpdatedHandler;
		PlayerSystem.Instance.OnDisplayedGemsUpdated += GemUpdatedHandler;
		PlayerSystem.Instance.OnDisplayedRelicsUpdated += RelicsUpdatedHandler;
		PlayerSystem.Instance.OnNameChanged += PlayerNameChangedHandler;
		CustomCreatureManager.Instance.PlayerCustomCreatureUpdated += PlayerCustomCreatureUpdatedHandler;
		PlayerCreatureSystem.Instance.OnAverageStatsRecalculated += CrabDamageRecalculatedHandler;
		AutoCreatureSystem.Instance.OnTotalAutoCreatureDPSRecalculated += QueenDPSRecalculatedHandler;
		GameManager.Instance.OnGamePaused += GameManagerGamePausedHandler;
		GameManager.Instance.OnGameResumed += GameManagerResumedHandler;
		skillTreeManager.OnShown += SkillTreeManagerShownHandler;
		skillTreeManager.OnHidden += SkillTreeManagerHiddenHandler;
		// While EventBugManager runs a premium spawn, the right-side button column slides aside
		// with animation, and it slides back when the spawn ends.
		EventBugManager.Instance.OnPremiumSpawnBegin += () => { MinimizeRightSideIcons(true); };
		EventBugManager.Instance.OnPremiumSpawnEnded += () => { MaximizeRightSideIcons(true); };

		leaveBossButton.OnClick += LeaveBossButtonClickHandler;
		fightBossButton.OnClick += FightBossButtonClickHandler;
		leaveDungeonButton.OnClick += LeaveDungeonButtonClickHandler;
		reconnectTournamentButton.OnClick += ReconnectTournamentButton_OnClick;
		dailyDungeonButton.OnClick += DailyDungeonButtonClickHandler;
		evmevanCrabOfferButton.OnClick += EvmevanCrabOfferButtonClickHandler;
		vipSubscriptionOfferButton.OnClick += VipSubscriptionOfferButtonClickHandler;
		joinTournamentButton.OnClick += TournamentButtonClickHandler;
		coopButton.OnClick += CoopButtonClickHandler;
		// These offer and event buttons open their pop-up straight from a lambda with the same two
		// false arguments. The other buttons go through named handlers that add checks first.
		monsterGoldBoostButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.MONSTER_GOLD_BOOST, false, false); };
		pearlValuePackOfferButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.PEARL_VALUE_PACK_LIMITED_OFFER, false, false); };
		garnetGemsPackOfferButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.GARNET_GEMS_PACK_LIMITED_OFFER, false, false); };
		gemsPackOfferButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.GEMS_PACK_LIMITED_OFFER, false, false); };
		idolQuestButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.IDOLQUEST, false, false); };
		superBundleOfferButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.SUPER_BUNDLE_OFFER, false, false); };

		// Both bars stretch to the UI camera width. The content area's bottom is then set so its
		// height is menuHeight plus the gap between its top and orthoRect.yMin, clamped to 0..110.
		// With menuHeight 600, a gap of 40 gives 640, a gap of 180 clamps to 710, and a negative
		// gap gives 600.
		Rect orthoRect = uiCamera.GetViewportRect2D();
		uiLayoutMenuBar.FitToCamera(uiCamera, Tk2dExtensions.CameraFitMode.StretchHorizontal);
		layoutMenuContent.FitToCamera(uiCamera, Tk2dExtensions.CameraFitMode.StretchHorizontal);
		float targetHeight = menuHeight + Mathf.Clamp(layoutMenuContent.GetBoundsTop() - orthoRect.yMin, 0, 110);
		layoutMenuContent.SetBoundsBottom(layoutMenuContent.GetBoundsTop() - targetHeight);

		whiteOverlay.gameObject.SetActive(false);
		blackOverlay.gameObject.SetActive(false);

		// Both alert icons start hidden, and other calls turn them on.
		crabTabAlertIcon.SetActive(false);
		vipSubscriptionAlertIcon.SetActive(false);

		// CheckDisplayText is polled every half second, starting 0.5 s after Start. Apart from
		// PrestigeReset, this polling is the only place where finished display texts leave
		// displayTextList and the rest close up.
		InvokeRepeating("CheckDisplayText", 0.5f, 0.5f);
	}

	/// <summary>
	/// Other systems run this during loading. The six pools must be fetched before ShowDisplayText
	/// or any floating-number method is called, since those use the pool fields directly. Each list
	/// Init is followed by yield return null, so the set-up spreads over several frames instead of
	/// one.
	/// </summary>
	public IEnumerator LoadAsyncCoroutine()
	{
		displayTextObjectPool = ObjectPoolManager.Instance.GetPool("DisplayText");
		damageTextPool = ObjectPoolManager.Instance.GetPool("DamageNumber");
		criticalDamageTextPool = ObjectPoolManager.Instance.GetPool("CriticalDamageNumber");
		dodgeTextPool = ObjectPoolManager.Instance.GetPool("DodgeText");
		blockTextPool = ObjectPoolManager.Instance.GetPool("BlockText");
		coinAmountPool = ObjectPoolManager.Instance.GetPool("CoinAmount");
		yield return null;

		uiPlayerCreatureList.GetComponent<PlayerCreatureUpgradeList>().Init();
		yield return null;
		uiAutoCreatureList.GetComponent<AutoCreatureUpgradeList>().Init();
		yield return null;
		uiPowerUpList.GetComponent<PowerUpUpgradeList>().Init();
		yield return null;
		uiArtifactList.GetComponent<ArtifactUpgradeList>().Init();
		yield return null;
		uiShop.GetComponent<ShopMenuList>().Init();
		yield return null;
		idolQuestButton.GetComponent<IdolQuestSpriteButton>().Init();
		yield return null;
		ancientScarabButton.GetComponent<AncientScarabButton>().Init();
		yield return null;
		butterflyEventButton.Init();
		yield return null;
		skillTreeManager.Load();

		// The menu is closed here, so ShowPlayerCreatureUpgradeList opens it, shows the first tab
		// and sets lastOpenedMenuIndex to 0. HideMenu then closes it again, so the first later
		// open comes back on that tab. The right-side column is put at rest without animation.
		ShowPlayerCreatureUpgradeList();
		HideMenu();
		MaximizeRightSideIcons(false);
	}

	/// <summary>
	/// Does two jobs each frame: it times out the gem and relic counter, and it handles the Escape
	/// key.
	/// </summary>
	void Update()
	{
		// Example: a counter shown at 10.0 s with a duration of 3 is hidden on the first frame
		// where Time.time exceeds 13.0. The mask goes with it.
		if (playerGemTextLastShowTime + playerGemTextShowDuration < Time.time)
		{
			playerGemText.gameObject.SetActiveWithCheck(false);
			playerRelicText.gameObject.SetActiveWithCheck(false);
			uiGemMask.SetActiveWithCheck(false);
		}

		// Escape closes only the top layer. The skill tree goes first, then the top pop-up if it
		// is cancellable (a non-cancellable pop-up swallows the key), then the open menu. Only
		// when none of these is present does it ask to quit.
		if (IsBackButtonEnabled && Input.GetKeyDown(KeyCode.Escape))
		{
			if (SkillTreeManager.Instance.IsSkillTreeActive)
			{
				SkillTreeManager.Instance.Hide();
			}
			else if (PopUpManager.Instance.StackCount > 0)
			{
				PopUp currentPopUp = PopUpManager.Instance.PeekStack();
				if (currentPopUp.isCancellable)
				{
					currentPopUp.CancelPopUp();
				}
			}
			else if (CheckIsMenuOpen())
			{
				HideMenu();
			}
			else
			{
                // The dialog reports the player's choice to onQuitReturned, which acts only on a
                // yes.
                PluginAgent.Instance.callDialogBox(string.Empty,
                    Evmevan.Language.Get("ui_text_quitmessage", "Game"),
                    Evmevan.Language.Get("ui_text_ok", "Game"),
                    Evmevan.Language.Get("ui_text_cancel", "Game"),
                    onQuitReturned, true);
			}
		}
	}

    /// <summary>
    /// On confirm it calls SaveGame(false) before Application.Quit, so the save runs while the app
    /// is still alive. Cancel does nothing.
    /// </summary>
    private void onQuitReturned(bool _yes)
    {
        if(_yes)
        {
            GameManager.Instance.SaveGame(false);
            Application.Quit();
        }
    }

    /// <summary>
    /// Adds a click handler to the butterfly event button. For a future event it opens the notice
    /// pop-up; otherwise it opens the milestone event pop-up. Both pass true as the third ShowPopUp
    /// argument, unlike the side buttons wired in Start.
    /// </summary>
    public void SetEventButtonHandler(bool isFutureEvent = false)
    {
        if (isFutureEvent) {
            butterflyEventButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.EVENTNOTICE, false, true); };
        }
        else{
            butterflyEventButton.OnClick += () => { MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.MILESTONEEVENT, false, true); };
        }
    }

	/// <summary>
	/// Pulls current values from PlayerSystem and the creature systems into every HUD element. The
	/// gem and relic updates each pop up their counter, so the counters and mask are hidden again
	/// afterwards and a full refresh does not flash them.
	/// </summary>
	public void RefreshAllUI()
	{
		UpdateProgress(PlayerSystem.Instance.Progress);
		UpdatePlayerGoldText(PlayerSystem.Instance.DisplayedGold);
		UpdatePlayerGemText(PlayerSystem.Instance.DisplayedGems);
		UpdatePlayerRelicsText(PlayerSystem.Instance.DisplayedRelics);

		UpdateBuyArtifactButton();
		UpdatePlayerCreatureAverageDamage();
		UpdateAutoCreatureTotalDPS();
		UpdatePlayerName(PlayerSystem.Instance.Name);
		UpdatePrestigeText(PlayerSystem.Instance.PrestigeCount);
		UpdatePlayerCustomCreatureUI();

		playerGemText.gameObject.SetActiveWithCheck(false);
		playerRelicText.gameObject.SetActiveWithCheck(false);
		uiGemMask.SetActiveWithCheck(false);

		UpdateLaunchBurrowCrabButton();
	}

	public void UpdateProgress(int progress)
	{
		progressRuler.SetProgress(progress);
	}

	public void MoveProgressRuler(int moveProgress = 1, float tweenDuration = 1f)
	{
		progressRuler.MoveRulerForward(moveProgress, tweenDuration);
	}

	public void UpdatePlayerGoldText(BigNumber gold)
	{
		playerGoldText.SetText(gold.ToGameDisplayString(), false, false);
	}

	/// <summary>
	/// Sets both the HUD counter and the in-menu copy. It also shows the temporary counter, which
	/// hides the relic counter because the two share one slot and mask.
	/// </summary>
	public void UpdatePlayerGemText(int gem)
	{
		playerGemText.SetText(gem.ToString(), false, false);
		ShowPlayerGemText ();
		playerGemText2.SetText(gem.ToString(), false, false);
	}

	/// <summary>
	/// The gem and relic counters take turns in one masked slot. Showing one hides the other and
	/// restarts the shared timer that Update checks.
	/// </summary>
	public void ShowPlayerGemText()
	{
		uiGemMask.SetActiveWithCheck (true);
		playerRelicText.gameObject.SetActiveWithCheck(false);
		playerGemText.gameObject.SetActiveWithCheck(true);
		playerGemTextLastShowTime = Time.time;
	}

	public void UpdatePlayerRelicsText(BigNumber relic)
	{
		playerRelicText.SetText(relic.ToGameDisplayString(), false, false);
		ShowPlayerRelicText ();
		playerRelicsText2.SetText(relic.ToGameDisplayString(), false, false);
	}

	public void ShowPlayerRelicText()
	{
		uiGemMask.SetActiveWithCheck (true);
		playerGemText.gameObject.SetActiveWithCheck(false);
		playerRelicText.gameObject.SetActiveWithCheck(true);
		playerGemTextLastShowTime = Time.time;
	}

	/// <summary>
	/// The tween uses goldIcon as its id, so a call made while a pulse is still running is ignored
	/// instead of stacking. The scale goes to 1.2 over 0.2 s and yoyos back, 0.4 s in total.
	/// </summary>
	public void PlayGoldReceivedAnimation()
	{
		if(!DOTween.IsTweening(goldIcon))
		{
			DOTweenUtils.DOToScale(goldIcon, new Vector3(1.2f, 1.2f, 1f), 0.2f)
				.SetLoops(2, LoopType.Yoyo).SetRecyclable(true).SetId(goldIcon);
		}
	}

	void GoldUpdatedHandler()
	{
		UpdatePlayerGoldText(PlayerSystem.Instance.DisplayedGold);
	}

	void GemUpdatedHandler()
	{
		UpdatePlayerGemText(PlayerSystem.Instance.DisplayedGems);
	}

	void RelicsUpdatedHandler()
	{
		UpdatePlayerRelicsText(PlayerSystem.Instance.DisplayedRelics);
	}

	void CrabDamageRecalculatedHandler()
	{
		UpdatePlayerCreatureAverageDamage();
	}

	void QueenDPSRecalculatedHandler()
	{
		UpdateAutoCreatureTotalDPS();
	}

	/// <summary>
	/// The localised template receives the formatted average damage as its only argument. The queen
	/// DPS text below follows the same pattern.
	/// </summary>
	public void UpdatePlayerCreatureAverageDamage()
	{
		string crabDamageString = string.Format(Evmevan.Language.Get("ui_textformat_crabdamage", "Game"), 
			PlayerCreatureSystem.Instance.AverageDamage.ToGameDisplayString());
		crabDamageText.SetText(crabDamageString, true);
	}

	public void UpdateAutoCreatureTotalDPS()
	{
		string queenDPSString = string.Format(Evmevan.Language.Get("ui_textformat_queendps", "Game"), 
			AutoCreatureSystem.Instance.TotalAutoCreatureDPS.ToGameDisplayString());
		queenDpsText.SetText(queenDPSString, true); 
	}

	/// <summary>
	/// Rounds the value before formatting, so the shown DPS comes from a whole number.
	/// </summary>
	public void UpdateTotalDPS(BigNumber dps)
	{
		totalDpsText.SetText(BigNumber.Round(dps).ToGameDisplayString(), false);
	}

	public void UpdateMonsterHealthUI(Monster monster)
	{
		// The bar takes the monster's health ratio. The text puts current health into the
		// localised HP template.
		monsterHealthBar.Value = monster.GetHealthRatio();
		monsterHealthText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_hp", "Game"), monster.CurrentHealth.ToGameDisplayString()), false);
	}

	/// <summary>
	/// The bar is filled to 1 - ratio, clamped to 0..1. A ratio of 0.25 shows 0.75, and any ratio
	/// at or above 1 shows an empty bar.
	/// </summary>
	public void UpdateMonsterTimerBar(float ratio)
	{
		monsterCooldownBar.Value = Mathf.Clamp01(1 - ratio);
	}

	public void UpdateMonsterTimerText(float seconds)
	{
		// Uses a fixed one-decimal format, so 12.345 seconds shows as 12.3.
		monsterTimerText.SetText(seconds.ToString("0.0"), false);
	}

	public void ToggleMonsterTimerUI(bool isVisible)
	{
		monsterCooldownBar.gameObject.SetActiveWithCheck(isVisible);
		monsterTimerText.gameObject.SetActiveWithCheck(isVisible);
	}

	public bool CheckIsMenuOpen()
	{
		return isMenuOpen;
	}

	/// <summary>
	/// Hides the outer HUD piece, lifts uiMenu to menuHeight, turns the toggle icon to 0 degrees,
	/// shows the per-tab alerts, and sends the skill bar to z 0 before deactivating it. isMenuOpen
	/// is set true before the last tab is re-clicked, so a tab handler reached from here sees the
	/// menu as open and does not call ShowMenu again.
	/// </summary>
	public void ShowMenu()
	{
		uiOuter.SetActiveWithCheck (false);
		menuContentObject.SetActiveWithCheck (true);
		uiMenu.SetLocalPositionY(menuHeight);
		uiMenuButtonIcon.eulerAngles = new Vector3(0f, 0f, 0f);

		for (int i = 0; i < menuTabButtonAlertIcons.Length; i++)
		{
			menuTabButtonAlertIcons[i].Show();
		}

		isMenuOpen = true;
		layoutSkillBarTransform.SetLocalPositionZ(0f);
		layoutSkillBarTransform.gameObject.SetActiveWithCheck(false);

		menuButtonAlertIcon.SetActive(false);

		// SetParent with false keeps local positions, so each display text's stacked local Y
		// carries over to the open-menu container.
		displayTextContainer.SetParent(displayTextContainerWhenMenuOpened, false);

		if (uiMenuTabButtons.HasIndex(lastOpenedMenuIndex))
		{
			uiMenuTabButtons[lastOpenedMenuIndex].TriggerClick();
		}

		CheckToHideSideButtons();
	}

	/// <summary>
	/// Reverses ShowMenu. HideAllMenuList switches uiOuter off, so uiOuter is switched on only
	/// after that call. The skill bar returns to z -2 and becomes active again, and display texts
	/// move to the closed-menu container.
	/// </summary>
	public void HideMenu()
	{
		HideAllMenuList();

		uiOuter.SetActiveWithCheck (true);
		uiMenu.SetLocalPositionY(0f);
		uiMenuButtonIcon.eulerAngles = new Vector3(0f, 0f, 180f);

		for (int i = 0; i < menuTabButtonAlertIcons.Length; i++)
		{
			menuTabButtonAlertIcons[i].Hide();
		}

		isMenuOpen = false;
		layoutSkillBarTransform.SetLocalPositionZ(-2f);
		layoutSkillBarTransform.gameObject.SetActiveWithCheck(true);
		menuContentObject.SetActiveWithCheck (false);

		menuButtonAlertIcon.SetActive(true);

		displayTextContainer.SetParent(displayTextContainerWhenMenuClosed, false);

		CheckToHideSideButtons();
	}

	public void ToggleMenu()
	{
		if (isMenuOpen)
		{
			HideMenu();
		}
		else
		{
			ShowMenu();
		}
	}

	/// <summary>
	/// Keeps at most four left-side buttons at the resting z of -2, offers first, and sends the
	/// extras to z 20. A button already at z -110 is skipped. Example: 3 offers and 2 events make
	/// 5, so the offers stay at -2, overNumber becomes 1, event 0 stays at -2 and event 1 goes to
	/// 20. With 6 offers, offers 4 and 5 go to 20, and overNumber 0 pushes every event to 20.
	/// </summary>
	void CheckToHideSideButtons()
	{
		int offersCount = leftSideOfferButtonsList.Count;
		int eventsCount = leftSideEventButtonsList.Count;
		int totalCount = offersCount + eventsCount;

		float defaultPosition = -2f;
		float temporaryHidePosition = 20f;
		float permanentHidePosition = -110f;
		// Only above four buttons in total is any button pushed back. At four or fewer, every
		// button not at -110 is reset to -2.
		if (totalCount > 4)
		{
			int overNumber = 0;
			for (int i = 0; i < offersCount; i++)
			{
				float curPosition = leftSideOfferButtonsList[i].transform.position.z;
				if (curPosition.Equals(permanentHidePosition))
				{
					continue;
				}
				if (i < 4)
				{
					leftSideOfferButtonsList[i].transform.SetLocalPositionZ(defaultPosition);
				}
				else
				{
					leftSideOfferButtonsList[i].transform.SetLocalPositionZ(temporaryHidePosition);
				}
			}
			// overNumber is the number of event slots left after the offers: 4 minus the offer
			// count, floored at 0. Exactly four offers also leave 0.
			if (offersCount > 4)
			{
				overNumber = 0;
			}
			else
			{
				overNumber = 4 - offersCount;
			}
			for (int i = 0; i < eventsCount; i++)
			{
				float curPosition = leftSideEventButtonsList[i].transform.position.z;
				if (curPosition.Equals(permanentHidePosition))
				{
					continue;
				}
				if (i >= overNumber)
				{
					leftSideEventButtonsList[i].transform.SetLocalPositionZ(temporaryHidePosition);
				}
				else
				{
					leftSideEventButtonsList[i].transform.SetLocalPositionZ(defaultPosition);
				}
			}
		}
		else
		{
			for (int i = 0; i < offersCount; i++)
			{
				float curPosition = leftSideOfferButtonsList[i].transform.position.z;
				if (curPosition.Equals(permanentHidePosition))
				{
					continue;
				}
				leftSideOfferButtonsList[i].transform.SetLocalPositionZ(defaultPosition);
			}
			for (int i = 0; i < eventsCount; i++)
			{
				float curPosition = leftSideEventButtonsList[i].transform.position.z;
				if (curPosition.Equals(permanentHidePosition))
				{
					continue;
				}
				leftSideEventButtonsList[i].transform.SetLocalPositionZ(defaultPosition);
			}
		}
	}

	/// <summary>
	/// Each tab follows the same steps. It opens the menu if needed, hides every list (which
	/// re-enables all tab buttons), and shows its own list. It then disables its own tab button so
	/// clicking the current tab does nothing, and records its index for ShowMenu.
	/// </summary>
	public void ShowPlayerCreatureUpgradeList()
	{
		if (!isMenuOpen)
		{
			ShowMenu();
		}
		HideAllMenuList();
		uiPlayerCreatureList.SetActiveWithCheck(true);

		uiMenuTabButtons[0].IsEnabled = false;

		lastOpenedMenuIndex = 0;
	}

	public void ShowAutoCreatureUpgradeList()
	{
		if (!isMenuOpen)
		{
			ShowMenu();
		}
		HideAllMenuList();
		uiAutoCreatureList.SetActiveWithCheck(true);

		uiMenuTabButtons[1].IsEnabled = false;

		lastOpenedMenuIndex = 1;
	}

	public void ShowPowerUpUpgradeList()
	{
		if (!isMenuOpen)
		{
			ShowMenu();
		}
		HideAllMenuList();
		uiPowerUpList.SetActiveWithCheck(true);

		uiMenuTabButtons[2].IsEnabled = false;

		lastOpenedMenuIndex = 2;
	}

	public void ShowArtifactUpgradeList()
	{
		if (!isMenuOpen)
		{
			ShowMenu();
		}
		HideAllMenuList();
		uiArtifactList.SetActiveWithCheck(true);

		uiMenuTabButtons[3].IsEnabled = false;

		lastOpenedMenuIndex = 3;
	}

	public void ShowShopList()
	{
		if (!isMenuOpen)
		{
			ShowMenu();
		}
		HideAllMenuList();
		uiShop.SetActiveWithCheck(true);

		uiMenuTabButtons[4].IsEnabled = false;

		lastOpenedMenuIndex = 4;
	}

	/// <summary>
	/// Besides hiding the five lists, this re-enables every tab button, undoing the disable done by
	/// whichever tab was shown last.
	/// </summary>
	void HideAllMenuList()
	{
		uiOuter.SetActiveWithCheck (false);
		uiPlayerCreatureList.SetActiveWithCheck(false);
		uiAutoCreatureList.SetActiveWithCheck(false);
		uiPowerUpList.SetActiveWithCheck(false);
		uiArtifactList.SetActiveWithCheck(false);
		uiShop.SetActiveWithCheck(false);

		for (int i = 0; i < uiMenuTabButtons.Length; i++)
		{
			uiMenuTabButtons[i].IsEnabled = true;
		}
	}

	/// <summary>
	/// The button is disabled before GameManager is asked to leave, and it stays disabled until
	/// ShowLeaveBossButton enables it again. The fight-boss and leave-dungeon handlers below do the
	/// same.
	/// </summary>
	void LeaveBossButtonClickHandler()
	{
		leaveBossButton.IsEnabled = false;
		GameManager.Instance.LeaveBoss();
	}

	void FightBossButtonClickHandler()
	{
		fightBossButton.IsEnabled = false;
		GameManager.Instance.FightBoss();
	}

	void LeaveDungeonButtonClickHandler()
	{
		leaveDungeonButton.IsEnabled = false;
		GameManager.Instance.LeaveDailyDungeon();
	}

	void ReconnectTournamentButton_OnClick()
	{
		GameManager.Instance.ReconnectTournament();
	}

	/// <summary>
	/// Hides all four game-mode buttons instantly, without animation.
	/// </summary>
	public void HideAllGameModeButton()
	{
		HideLeaveBossButton();
		HideFightBossButton();
		HideLeaveDungeonButton();
		HideReconnectTournamentButton();
	}

	/// <summary>
	/// The four game-mode buttons share two resting Y values: -30 when shown and 478 when hidden.
	/// DOComplete first jumps any running tween to its end, so an earlier move cannot finish after
	/// this one and undo it.
	/// </summary>
	public void ShowLeaveBossButton(bool showAnimation = false)
	{
		leaveBossButton.IsEnabled = true;
		leaveBossButton.transform.DOComplete();
		if (showAnimation)
		{
			leaveBossButton.transform.DOLocalMoveY(-30f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			leaveBossButton.transform.SetLocalPositionY(-30f);
		}
	}

	public void HideLeaveBossButton(bool showAnimation = false)
	{
		leaveBossButton.IsEnabled = false;
		leaveBossButton.transform.DOComplete();
		if (showAnimation)
		{
			leaveBossButton.transform.DOLocalMoveY(478f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			leaveBossButton.transform.SetLocalPositionY(478f);
		}
	}

	public void ShowFightBossButton(bool showAnimation = false)
	{
		fightBossButton.IsEnabled = true;
		fightBossButton.transform.DOComplete();
		if (showAnimation)
		{
			fightBossButton.transform.DOLocalMoveY(-30f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			fightBossButton.transform.SetLocalPositionY(-30f);
		}
	}

	public void HideFightBossButton(bool showAnimation = false)
	{
		fightBossButton.IsEnabled = false;
		fightBossButton.transform.DOComplete();
		if (showAnimation)
		{
			fightBossButton.transform.DOLocalMoveY(478f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			fightBossButton.transform.SetLocalPositionY(478f);
		}
	}

	public void ShowLeaveDungeonButton(bool showAnimation = false)
	{
		leaveDungeonButton.IsEnabled = true;
		leaveDungeonButton.transform.DOComplete();
		if (showAnimation)
		{
			leaveDungeonButton.transform.DOLocalMoveY(-30f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			leaveDungeonButton.transform.SetLocalPositionY(-30f);
		}
	}

	public void HideLeaveDungeonButton(bool showAnimation = false)
	{
		leaveDungeonButton.IsEnabled = false;
		leaveDungeonButton.transform.DOComplete();
		if (showAnimation)
		{
			leaveDungeonButton.transform.DOLocalMoveY(478f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			leaveDungeonButton.transform.SetLocalPositionY(478f);
		}
	}

	public void ShowReconnectTournamentButton(bool showAnimation = false)
	{
		reconnectTournamentButton.IsEnabled = true;
		reconnectTournamentButton.transform.DOComplete();
		if (showAnimation)
		{
			reconnectTournamentButton.transform.DOLocalMoveY(-30f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			reconnectTournamentButton.transform.SetLocalPositionY(-30f);
		}
	}

	public void HideReconnectTournamentButton(bool showAnimation = false)
	{
		reconnectTournamentButton.IsEnabled = false;
		reconnectTournamentButton.transform.DOComplete();
		if (showAnimation)
		{
			reconnectTournamentButton.transform.DOLocalMoveY(478f, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			reconnectTournamentButton.transform.SetLocalPositionY(478f);
		}
	}

	/// <summary>
	/// Needs displayTextObjectPool from LoadAsyncCoroutine. It takes a pooled entry, resets and
	/// fills it, and places it at 75 times the current count, so a third entry sits at 150. It then
	/// passes timerDelegate to Show and appends the entry to the list.
	/// </summary>
	public void ShowDisplayText(string text, tk2dSpriteData iconSpriteData, Func<float> timerDelegate = null)
	{
		GameObject displayText = displayTextObjectPool.RequestObject();
		DisplayTextWithTimer displayTextWithTimer = displayText.GetComponent<DisplayTextWithTimer>();
		displayTextWithTimer.Init();
		displayTextWithTimer.UpdateDisplayText(text);
		displayTextWithTimer.UpdateIconSprite(iconSpriteData);
		displayTextWithTimer.transform.SetLocalPositionY(displayTextList.Count * 75);
		displayTextWithTimer.Show(timerDelegate);
		displayTextList.Add(displayTextWithTimer);
	}

	/// <summary>
	/// Uses a manual index because Remove shifts the next entry into slot i, so i advances only
	/// when the entry is kept. Kept entries are re-placed at i*75 to close gaps. Example: with
	/// three entries and the middle one inactive, the first stays at 0 and the third moves to index
	/// 1 at 75.
	/// </summary>
	public void CheckDisplayText()
	{
		int i = 0;
		while (i < displayTextList.Count) 
		{
			displayTextList [i].transform.SetLocalPositionY (i * 75);
			if (!displayTextList [i].gameObject.activeSelf)
			{
				displayTextList.Remove (displayTextList [i]);
			} else {
				i++;
			}
		}
	}

	/// <summary>
	/// Shows the black overlay at half alpha immediately. FadeInBlackOverlay reaches the same alpha
	/// by starting from 0.
	/// </summary>
	public void ShowBlackOverlay()
	{
		blackOverlay.SetAlpha(0.5f);
		blackOverlay.gameObject.SetActiveWithCheck(true);
	}

	public void HideBlackOverlay()
	{
		blackOverlay.gameObject.SetActiveWithCheck(false);
	}

	/// <summary>
	/// Alpha is set to 0 before activation, so the overlay does not flash at its old alpha on the
	/// first frame.
	/// </summary>
	public Tween FadeInBlackOverlay(float duration)
	{
		blackOverlay.SetAlpha(0);
		blackOverlay.gameObject.SetActiveWithCheck(true);
		return blackOverlay.DOToAlpha(0.5f, duration);
	}

	/// <summary>
	/// The overlay is deactivated only in OnComplete, so it stays visible for the whole fade. The
	/// returned tween lets callers chain or wait on it.
	/// </summary>
	public Tween FadeOutBlackOverlay(float duration)
	{
		return blackOverlay.DOToAlpha(0, duration).OnComplete(
			() => { blackOverlay.gameObject.SetActiveWithCheck(false); }
		);
	}

	/// <summary>
	/// Unlike the black overlay, the white one fades in to full alpha.
	/// </summary>
	public Tween FadeInWhiteOverlay(float duration)
	{
		whiteOverlay.SetAlpha(0);
		whiteOverlay.gameObject.SetActiveWithCheck(true);
		return whiteOverlay.DOToAlpha(1, duration);
	}

	public Tween FadeOutWhiteOverlay(float duration)
	{
		return whiteOverlay.DOToAlpha(0, duration).OnComplete(
			() => { whiteOverlay.gameObject.SetActiveWithCheck(false); }
		);
	}

	/// <summary>
	/// Closes the menu and game-mode buttons, resets the three upgrade lists and hides the boss
	/// obstacle. It then deactivates and forgets every display text and closes five specific
	/// pop-ups. RefreshAllUI comes last, so the HUD reads the values PlayerSystem holds after the
	/// reset.
	/// </summary>
	public void PrestigeReset()
	{
		HideMenu();
		HideAllGameModeButton();
		uiPlayerCreatureList.GetComponent<PlayerCreatureUpgradeList>().PrestigeReset();
		uiAutoCreatureList.GetComponent<AutoCreatureUpgradeList>().PrestigeReset();
		uiPowerUpList.GetComponent<PowerUpUpgradeList>().PrestigeReset();
		HideBossObstacle(0.1f);

		for (int i = 0; i < displayTextList.Count; i++)
		{
			displayTextList[i].gameObject.SetActive(false);
		}
		displayTextList.Clear();

		MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.DAILY_DUNGEON, false);
        MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.OFFLINE_GOLD, false);
        MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.PRESTIGE, false);
		MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.MENU, false);
		MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.AUTO_CREATURE_DETAILS, false);
		RefreshAllUI();
	}

	public void UpdateBuyArtifactButton()
	{
		buyArtifactButton.UpdateArtifactCost();
	}

	/// <summary>
	/// Pop-ups are fetched by type, cast, configured and only then shown, so the data is in place
	/// when ShowPopUp runs. The cast throws InvalidCastException if the instance registered for
	/// that type is a different class.
	/// </summary>
	public void DisplayArtifact(Artifact artifact)
	{
		ArtifactPopUp artifactPopUp = (ArtifactPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.ARTIFACT_DETAILS);
		artifactPopUp.SetArtifact(artifact);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ARTIFACT_DETAILS);
	}

	public void ShowBossObstacle(float tweenDuration)
	{
        BackgroundManager.Instance.Obstacle.Show(tweenDuration);
	}

	public void HideBossObstacle(float tweenDuration)
	{
        BackgroundManager.Instance.Obstacle.Hide();
	}

	void DailyDungeonButtonClickHandler()
	{
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.DAILY_DUNGEON);
	}

	public void ShowDailyDungeonButton(bool showAnimation = false)
	{
		ShowRightSideButton(dailyDungeonButton, showAnimation);
	}

	public void HideDailyDungeonButton(bool showAnimation = false)
	{
		HideRightSideButton(dailyDungeonButton, showAnimation);
	}

	public void ShowTournamentButton(bool showAnimation = false)
	{
		ShowRightSideButton(joinTournamentButton, showAnimation);
	}

	public void HideTournamentButton(bool showAnimation = false)
	{
		HideRightSideButton(joinTournamentButton, showAnimation);
	}

	public void SetTournamentSideButtonAvailable()
	{
		joinTournamentButton.SetStatusAvailable();
	}

	public void SetTournamentSideButtonInProgress()
	{
		joinTournamentButton.SetStatusInProgress();
	}

	public void SetTournamentSideButtonEnded()
	{
		joinTournamentButton.SetStatusEnded();
	}

	public void SetTournamentSideButtonNotAvailable()
	{
		joinTournamentButton.SetStatusNotAvailable();
	}

	public void ShowDailyDungeonRewardsPopUp()
	{
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.DAILY_DUNGEON_REWARD);
	}

	public void DisplayGeneralMessagePopUp(string title, string message, tk2dSpriteData icon)
	{
		GeneralMessagePopUp genericMessagePopUp = (GeneralMessagePopUp) MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.GENERAL_MESSAGE);
		genericMessagePopUp.SetIcon(icon);
		genericMessagePopUp.SetTitle(title);
		genericMessagePopUp.SetMessage(message);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.GENERAL_MESSAGE);
	}

	public void DisplayAutoSizeMessagePopUp(string title, string message, string buttonText = "")
	{
		AutoSizeMessagePopUp autoSizeMessagePopUp = (AutoSizeMessagePopUp) MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.AUTOSIZE_MESSAGE);
		autoSizeMessagePopUp.SetMessage(title, message, buttonText);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.AUTOSIZE_MESSAGE);
	}

	public void ShowMenuPopUp()
	{
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.MENU);
	}

	/// <summary>
	/// The localised template gets three arguments: the creature name, its family colour as a tk2d
	/// colour code, and the message text's own current colour as a code.
	/// </summary>
	public void ShowCrabUnlockedMessage(CreatureSlot slot)
	{
		Color textColor = crabUnlockedMessage.messageText.color;
		string message = string.Format(Evmevan.Language.Get("ui_messageformat_crabunlocked", "Game"),
			slot.CreatureName, ColorSettingManager.Instance.GetUiTextCrabFamilyColor(slot.CreatureFamily).ToTk2dTextColorCode(),
			textColor.ToTk2dTextColorCode());
		crabUnlockedMessage.Show(message, slot.CreatureThumbnailSprite);
	}

	public void ShowBossMessage()
	{
		bossMessage.Show();
	}

	public void ShowAutoCreatureDetailsPopUp(AutoCreatureSlot slot)
	{
		AutoCreatureDetailsPopUp autoCreatureDetailsPopUp = (AutoCreatureDetailsPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.AUTO_CREATURE_DETAILS);
		autoCreatureDetailsPopUp.SetCreatureSlot(slot);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.AUTO_CREATURE_DETAILS);
	}

	public void ShowPlayerCreatureDetailsPopUp(PlayerCreatureSlot slot)
	{
		PlayerCreatureDetailsPopUp playerCreatureDetailsPopUp = (PlayerCreatureDetailsPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.PLAYER_CREATURE_DETAILS);
		playerCreatureDetailsPopUp.SetCreatureSlot(slot);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.PLAYER_CREATURE_DETAILS);
	}

	public void ShowSpecialCreatureDetailsPopUp(SpecialCreatureSlot slot)
	{
		SpecialCreatureDetailsPopUp specialCreatureDetailsPopUp = (SpecialCreatureDetailsPopUp) MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.SPECIAL_CREATURE_DETAILS);
		specialCreatureDetailsPopUp.SetCreatureSlot(slot);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.SPECIAL_CREATURE_DETAILS);
	}

	public void ShowPowerUpDetailsPopUp(PowerUp powerUp)
	{
		PowerUpDetailsPopUp powerUpDetailsPopUp = (PowerUpDetailsPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.POWERUP_DETAILS);
		powerUpDetailsPopUp.SetPowerUp(powerUp);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.POWERUP_DETAILS);
	}

    /// <summary>
    /// Only the yes callback is set, and null is passed for the second.
    /// </summary>
    public void ShowFairyAdPopUp(Fairy.Bonus bonus, Action onOptionYesCallback)
    {
        FairyAdPopUp fairyPopUp = (FairyAdPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.FAIRY_AD);
        fairyPopUp.SetFairyBonus(bonus);
        fairyPopUp.SetCallbacks(onOptionYesCallback, null);
        MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.FAIRY_AD);
    }

    /// <summary>
    /// Does not call ShowPopUp. It only calls ShowCollectButton on the FAIRY_AD instance.
    /// </summary>
    public void ShowFairyCollectPopUp(Action onCollectCallback)
    {
        FairyAdPopUp fairyPopUp = (FairyAdPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.FAIRY_AD);
        fairyPopUp.ShowCollectButton(onCollectCallback);
    }

    /// <summary>
    /// The caller picks the pop-up type, and the instance registered for it must be a
    /// FairyOfferPopUp or the cast throws.
    /// </summary>
    public void ShowFairyOfferPopUp(Fairy.Offer offer, PopUpManager.PopUpType popUpType)
    {
        FairyOfferPopUp fairyPopUp = (FairyOfferPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(popUpType);
        fairyPopUp.SetFairyOffer(offer);
        MonoSingleton<PopUpManager>.Instance.ShowPopUp(popUpType);
    }

	/// <summary>
	/// While the processing overlay is up, Escape is ignored, because IsBackButtonEnabled is false.
	/// </summary>
	public void ShowProcessingOverlay()
	{
		processingOverlay.SetActiveWithCheck(true);
		IsBackButtonEnabled = false;
	}
	
	public void HideProcessingOverlay()
	{
		processingOverlay.SetActiveWithCheck(false);
		IsBackButtonEnabled = true;
	}

	public void ShowNotEnoughGemPopUp(int gemsNeeded)
	{
		NotEnoughGemPopUp notEnoughGemPopUp = (NotEnoughGemPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.NOT_ENOUGH_GEM);
		notEnoughGemPopUp.UpdateListItems(gemsNeeded);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.NOT_ENOUGH_GEM);
	}

	public void ShowNewArtifact(Artifact newArtifact)
	{
		newArtifactEffect.AssignArtifact(newArtifact);
		newArtifactEffect.gameObject.SetActiveWithCheck(true);
	}

	public void UpdatePlayerName(string name)
	{
		playerNameText.text = name;
	}

	/// <summary>
	/// The custom creature UI is assembled and shown only when the creature is unlocked and its
	/// data is non-null. Otherwise it is hidden.
	/// </summary>
	public void UpdatePlayerCustomCreatureUI()
	{
		if (CustomCreatureManager.Instance.HasUnlockedCustomCreature && CustomCreatureManager.Instance.PlayerCustomCreatureData != null)
		{
			playerCustomCreatureUI.SetActive(true);
			playerCustomCreatureUI.AssembleCustomCreatureUI(CustomCreatureManager.Instance.PlayerCustomCreatureData);
		}
		else
		{
			playerCustomCreatureUI.SetActive(false);
		}
	}

	/// <summary>
	/// autoHide true passes 10 to ShowMessage and false passes 0. The shared instance is returned
	/// so the caller can keep hold of it.
	/// </summary>
	public SlidingMessage ShowSlidingMessage(string message, tk2dSpriteData iconSpriteData, bool autoHide = true)
	{
		slidingMessage.SetMessage(message, iconSpriteData);
		slidingMessage.ShowMessage(autoHide ? 10f : 0);
		return slidingMessage;
	}

	public void HideSlidingMessage()
	{
		slidingMessage.HideMessage();
	}

	public void ShowMonsterGoldBoostButton(bool showAnimation = false)
	{
		ShowRightSideButton(monsterGoldBoostButton, showAnimation);
	}

	public void HideMonsterGoldBoostButton(bool showAnimation = false)
	{
		HideRightSideButton(monsterGoldBoostButton, showAnimation);
	}

	/// <summary>
	/// Opens the promo variant of the offer pop-up while that promotion is active, and the normal
	/// offer otherwise.
	/// </summary>
	void EvmevanCrabOfferButtonClickHandler()
	{
		if (PromotionManager.Instance.GetIsEvmevanPackPromoActive())
		{
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.EVMEVAN_CRAB_LIMITED_OFFER_PROMO, false, false);
		}
		else {
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.EVMEVAN_CRAB_LIMITED_OFFER, false, false);
		}
	}

	/// <summary>
	/// Left-side offer buttons follow one pattern: take or keep a slot, then enable the button.
	/// This one also runs CheckRemainingTime.
	/// </summary>
	public void ShowEvmevanCrabOfferButton(bool showAnimation = false)
	{
		var buttonTransform = evmevanCrabOfferButton.transform;
		ShowLeftSideOfferButton (buttonTransform, showAnimation);
		evmevanCrabOfferButton.IsEnabled = true;
		evmevanCrabOfferButton.CheckRemainingTime();
	}

	public void HideEvmevanCrabOfferButton(bool showAnimation = false)
	{
		var buttonTransform = evmevanCrabOfferButton.transform;
		HideLeftSideOfferButton (buttonTransform, showAnimation);
		evmevanCrabOfferButton.IsEnabled = false;
	}

	/// <summary>
	/// Appends the button as the last offer, using the count before the add as its index, and
	/// shifts events one slot down. It starts at (540, -110) with scale 0 and disabled. It then
	/// drops to Y -500 while growing over 0.5 s, waits 0.5 s and glides 1 s to (80, -171 -
	/// 200*index). It is enabled only once the 2 s sequence completes.
	/// </summary>
	public void ShowEvmevanCrabOfferButtonDrop()
	{
		var buttonTransform = evmevanCrabOfferButton.transform;
		int index = leftSideOfferButtonsList.Count;
		leftSideOfferButtonsList.Add(buttonTransform);
		ShiftLeftSideEventButtons (true);
		Vector3 targetPos = new Vector3 (80f, -171f - 200f * index, buttonTransform.localPosition.z);
		buttonTransform.DOKill ();
		buttonTransform.localPosition = new Vector3 (540f, -110f, targetPos.z);
		buttonTransform.localScale = Vector3.zero;
		evmevanCrabOfferButton.IsEnabled = false;
		evmevanCrabOfferButton.gameObject.SetActiveWithCheck (true);
		DOTween.Sequence ()
				//drop down from the point
				.Append (buttonTransform.DOLocalMove (new Vector3 (540f, -500f, targetPos.z), 0.5f).SetEase (Ease.InOutQuad)).Join(buttonTransform.DOScale(1f, 0.5f).SetEase (Ease.InOutQuad))
				.AppendInterval (0.5f)
				//moving from drop point to default point
				.Append ( buttonTransform.DOLocalMove (targetPos, 1f).SetEase (Ease.InOutQuad))
				.OnComplete(()=>{
			evmevanCrabOfferButton.IsEnabled = true;
			evmevanCrabOfferButton.CheckRemainingTime();
		}).SetId(buttonTransform);
	}

	public void ShowPearlValuePackOfferButton(bool showAnimation = false)
	{
		var buttonTransform = pearlValuePackOfferButton.transform;
		ShowLeftSideOfferButton (buttonTransform, showAnimation);
		pearlValuePackOfferButton.IsEnabled = true;
		pearlValuePackOfferButton.CheckRemainingTime();
	}

	public void HidePearlValuePackOfferButton(bool showAnimation = false)
	{
		var buttonTransform = pearlValuePackOfferButton.transform;
		HideLeftSideOfferButton (buttonTransform, showAnimation);
		pearlValuePackOfferButton.IsEnabled = false;
	}

	public void ShowGarnetGemsPackOfferButton(bool showAnimation = false)
	{
		var buttonTransform = garnetGemsPackOfferButton.transform;
		ShowLeftSideOfferButton (buttonTransform, showAnimation);
		garnetGemsPackOfferButton.IsEnabled = true;
	}

	public void HideGarnetGemsPackOfferButton(bool showAnimation = false)
	{
		var buttonTransform = garnetGemsPackOfferButton.transform;
		HideLeftSideOfferButton (buttonTransform, showAnimation);
		garnetGemsPackOfferButton.IsEnabled = false;
	}

	public void ShowVipSubscriptionOfferButton(bool showAnimation = false)
	{
		// The sprite is refreshed before the button moves into view.
		vipSubscriptionOfferButton.RefreshSprite();

		var buttonTransform = vipSubscriptionOfferButton.transform;
		ShowLeftSideOfferButton (buttonTransform, showAnimation);
		vipSubscriptionOfferButton.IsEnabled = true;
	}

	public void HideVipSubscriptionOfferButton(bool showAnimation = false)
	{
		var buttonTransform = vipSubscriptionOfferButton.transform;
		HideLeftSideOfferButton (buttonTransform, showAnimation);
		vipSubscriptionOfferButton.IsEnabled = false;
	}

	void VipSubscriptionOfferButtonClickHandler()
	{
		ShowVipSubscriptionOfferPopUp ();
	}

	/// <summary>
	/// Event buttons use the event list and its slots below the offers, and are enabled after being
	/// placed.
	/// </summary>
	public void ShowButterflyEventButton(bool showAnimation = false)
	{
		var buttonTransform = butterflyEventButton.transform;
		ShowLeftSideEventButton (buttonTransform, showAnimation);
		butterflyEventButton.IsEnabled = true;
	}

	public void HideButterflyEventButton(bool showAnimation = false)
	{
		var buttonTransform = butterflyEventButton.transform;
		HideLeftSideEventButton (buttonTransform, showAnimation);
		butterflyEventButton.IsEnabled = false;
	}

	public void ShowGemsPackOfferButton(bool showAnimation = false)
	{
		var buttonTransform = gemsPackOfferButton.transform;
		ShowLeftSideOfferButton (buttonTransform, showAnimation);
		gemsPackOfferButton.IsEnabled = true;
	}

	public void HideGemsPackOfferButton(bool showAnimation = false)
	{
		var buttonTransform = gemsPackOfferButton.transform;
		HideLeftSideOfferButton (buttonTransform, showAnimation);
		gemsPackOfferButton.IsEnabled = false;
	}

	public void ShowIdolQuestButton(bool showAnimation = false)
	{
		var buttonTransform = idolQuestButton.transform;
		ShowLeftSideEventButton (buttonTransform, showAnimation);
		idolQuestButton.IsEnabled = true;
	}

	public void HideIdolQuestButton(bool showAnimation = false)
	{
		var buttonTransform = idolQuestButton.transform;
		HideLeftSideEventButton (buttonTransform, showAnimation);
		idolQuestButton.IsEnabled = false;
	}

	public void ShowJadeButton(bool showAnimation = false)
	{
		// Inserts the ancient scarab button at offer index 0, the top slot, and pushes the
		// existing offers down. Hiding it goes through the normal offer removal.
		var buttonTransform = ancientScarabButton.transform;
		InsertLeftSideOfferButton (buttonTransform, 0, showAnimation);
		ancientScarabButton.IsEnabled = true;
	}

	public void HideJadeButton(bool showAnimation = false)
	{
		var buttonTransform = ancientScarabButton.transform;
		HideLeftSideOfferButton (buttonTransform, showAnimation);
		ancientScarabButton.IsEnabled = false;
	}

	public void ShowSuperBundleOfferButton(bool showAnimation = false)
	{
		var buttonTransform = superBundleOfferButton.transform;
		ShowLeftSideOfferButton (buttonTransform, showAnimation);
		superBundleOfferButton.IsEnabled = true;
	}

	public void HideSuperBundleOfferButton(bool showAnimation = false)
	{
		var buttonTransform = superBundleOfferButton.transform;
		HideLeftSideOfferButton (buttonTransform, showAnimation);
		superBundleOfferButton.IsEnabled = false;
	}

	public void ShowMoreGames()
	{
		AdManager.Instance.ShowMoreGames();
	}

	/// <summary>
	/// The pool depends on isCriticalHit. The pooled object is placed at the given world position,
	/// gets its text, and is then activated. Pools come from LoadAsyncCoroutine.
	/// </summary>
	public void DisplayDamageNumber(BigNumber damage, Vector3 position, bool isCriticalHit)
	{
		if (!showFloatingText)
		{
			return;
		}
		GameObject damageObject;
		if (isCriticalHit)
		{
			damageObject = criticalDamageTextPool.RequestObject();
		}
		else
		{
			damageObject = damageTextPool.RequestObject();
		}
		damageObject.transform.position = position;
		damageObject.GetComponent<tk2dTextMesh>().SetText(damage.ToGameDisplayString(), false);
		damageObject.SetActiveWithCheck(true);
	}

	public void DisplayDodgeText(Vector3 position)
	{
		if (!showFloatingText)
		{
			return;
		}
		GameObject dodgeObject = dodgeTextPool.RequestObject();
		dodgeObject.transform.position = position;
		dodgeObject.SetActiveWithCheck(true);
	}

	public void DisplayBlockText(Vector3 position)
	{
		if (!showFloatingText)
		{
			return;
		}
		GameObject blockObject = blockTextPool.RequestObject();
		blockObject.transform.position = position;
		blockObject.SetActiveWithCheck(true);
	}

	public void DisplayGoldText(Vector3 position, BigNumber amount)
	{
		if (!showFloatingText)
		{
			return;
		}
		GameObject goldObject = coinAmountPool.RequestObject();
		goldObject.transform.position = position;
		goldObject.GetComponent<tk2dTextMesh>().SetText(amount.ToGameDisplayString(), false);
		goldObject.SetActiveWithCheck(true);
	}

	public void UpdatePrestigeText(int level)
	{
		prestigeText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_prestigerank", "Game"), level.ToString()), true);
	}

	/// <summary>
	/// Each flagged anchor tweens its pixel offset from its current value to the Awake offset when
	/// showing, or to that offset plus a fixed push when hiding. The pushes are top +500 Y, bottom
	/// -1500 Y, left -300 X, right +300 X and ruler -200 X. ForceUpdateTransform on every step
	/// applies each value at once. Anchors whose flag is false are left alone.
	/// </summary>
	public void ToggleUI(bool show, float duration = 0.5f, bool top = false, bool bottom = false, bool left = false, bool right = false, bool progressRuler = false)
	{
		if (top) {
			DOTween.To (() => topCameraAnchor.AnchorOffsetPixels, x => {topCameraAnchor.AnchorOffsetPixels = x;topCameraAnchor.ForceUpdateTransform ();}, topCameraInitialOffset + (show ? new Vector2 (0, 0) : new Vector2 (0, 500)), duration);
		}
		if (bottom) {
			DOTween.To (() => bottomCameraAnchor.AnchorOffsetPixels, x => {bottomCameraAnchor.AnchorOffsetPixels = x;bottomCameraAnchor.ForceUpdateTransform ();}, bottomCameraInitialOffset + (show ? new Vector2 (0, 0) : new Vector2 (0, -1500)), duration);
		}
		if (left) {
			DOTween.To (() => leftCameraAnchor.AnchorOffsetPixels, x => {leftCameraAnchor.AnchorOffsetPixels = x;leftCameraAnchor.ForceUpdateTransform ();}, leftCameraInitialOffset + (show ? new Vector2 (0, 0) : new Vector2 (-300, 0)), duration);
		}
		if (right) {
			DOTween.To (() => rightCameraAnchor.AnchorOffsetPixels, x => {rightCameraAnchor.AnchorOffsetPixels = x;rightCameraAnchor.ForceUpdateTransform ();}, rightCameraInitialOffset + (show ? new Vector2 (0, 0) : new Vector2 (300, 0)), duration);
		}
		if (progressRuler) {
			DOTween.To (() => progressRulerCameraAnchor.AnchorOffsetPixels, x => {progressRulerCameraAnchor.AnchorOffsetPixels = x;progressRulerCameraAnchor.ForceUpdateTransform ();}, progressRulerCameraInitialOffset + (show ? new Vector2 (0, 0) : new Vector2 (-200, 0)), duration);
		}
	}

	/// <summary>
	/// The four right-side buttons get ToggleEffect with no argument. The particle containers of
	/// six offer buttons follow value, and so does the floating-number flag.
	/// </summary>
	public void ToggleEffects(bool value)
	{
		coopButton.gameObject.GetComponent<CoopSideButton> ().ToggleEffect ();
		dailyDungeonButton.gameObject.GetComponent<DailyDungeonSideButton> ().ToggleEffect ();
		joinTournamentButton.gameObject.GetComponent<TournamentSideButton> ().ToggleEffect ();
		monsterGoldBoostButton.gameObject.GetComponent<MonsterGoldBoostButton> ().ToggleEffect ();
		evmevanCrabOfferButton.particleSystemContainer.gameObject.SetActive (value);
		pearlValuePackOfferButton.particleSystemContainer.gameObject.SetActive (value);
		garnetGemsPackOfferButton.GetComponent<RotateLoopParticleButton> ().particleSystemContainer.gameObject.SetActive (value);
		vipSubscriptionOfferButton.particleSystemContainer.gameObject.SetActive (value);
		gemsPackOfferButton.GetComponent<RotateLoopParticleButton> ().particleSystemContainer.gameObject.SetActive (value);
		superBundleOfferButton.GetComponent<RotateLoopParticleButton> ().particleSystemContainer.gameObject.SetActive (value);

		showFloatingText = value;
	}

	public void OpenRateAppUrl() {
		Application.OpenURL ("migamecenter://details?gid=GAME_ID");
	}

	public void OpenFacebookUrl() {
		Application.OpenURL ("https://facebook.example/game");
	}

	public void OpenTwitterUrl() {
		Application.OpenURL ("https://twitter.example/studio");
	}

	public void OpenYoutubeUrl() {
		Application.OpenURL ("http://youtube.example/user/studio");
	}

	public void OpenInstagramUrl() {
		Application.OpenURL ("https://instagram.example/studio/");
	}

	public void OpenRedditUrl() {
		Application.OpenURL ("https://reddit.example/r/game");
	}

	public void OpenFacebookGroupUrl() {
		Application.OpenURL ("https://facebook.example/groups/GROUP_ID/about/");
	}

	public void OpenDiscordUrl() {
		Application.OpenURL ("https://discord.example/invite/INVITE_CODE");
	}

	public void ShowChangeAccountPopUp(Action onYesCallback, Action onNoCallback = null)
	{
		ChangeAccountPopUp changeAccountPopUp = (ChangeAccountPopUp) MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.CHANGE_ACCOUNT);
		changeAccountPopUp.SetCallbacks(onYesCallback, onNoCallback);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.CHANGE_ACCOUNT);
	}

	public void ShowGameServiceAchievementUI()
	{
		GameAgent.Instance.showAchievementUI();
	}

	/// <summary>
	/// The position defaults to the origin. origin replaces it, and zPosition overrides only z. For
	/// example, origin (1,2,3) with z 5 gives (1,2,5), and no origin with z 5 gives (0,0,5). The
	/// effect's fields are set for a full 0..360 spread before it is activated, and the gem counter
	/// is shown.
	/// </summary>
	public void ShowGemExplosionEffect(int gemAmount, int gemCount, Vector3? origin = null, float? zPosition = null)
	{
		Vector3 position = Vector3.zero;
		if (origin.HasValue)
		{
			position = origin.Value;
		}
		if (zPosition.HasValue)
		{
			position.z = zPosition.Value;
		}
		gemExplosionEffect.gemAmount = gemAmount;
		gemExplosionEffect.gemCount = gemCount;
		gemExplosionEffect.startAngle = 0;
		gemExplosionEffect.endAngle = 360;
		gemExplosionEffect.transform.position = position;
		gemExplosionEffect.gameObject.SetActive(true);
		UIManager.Instance.ShowPlayerGemText();
	}

	/// <summary>
	/// Same placement rule as the gem effect, carrying the crystal list instead of amounts.
	/// </summary>
	public void ShowCrystalExplosionEffect(List<CrystalData> crystalDataList, Vector3? origin = null, float? zPosition = null)
	{
		Vector3 position = Vector3.zero;
		if (origin.HasValue)
		{
			position = origin.Value;
		}
		if (zPosition.HasValue)
		{
			position.z = zPosition.Value;
		}
		crystalExplosionEffect.crystalDataList = crystalDataList;
		crystalExplosionEffect.startAngle = 0;
		crystalExplosionEffect.endAngle = 360;
		crystalExplosionEffect.transform.position = position;
		crystalExplosionEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// Same placement rule, carrying the skill point amount.
	/// </summary>
	public void ShowSkillPointExplosionEffect(int skillPointAmount, Vector3? origin = null, float? zPosition = null)
	{
		Vector3 position = Vector3.zero;
		if (origin.HasValue)
		{
			position = origin.Value;
		}
		if (zPosition.HasValue)
		{
			position.z = zPosition.Value;
		}
		skillPointExplosionEffect.skillPointAmount = skillPointAmount;
		skillPointExplosionEffect.startAngle = 0;
		skillPointExplosionEffect.endAngle = 360;
		skillPointExplosionEffect.transform.position = position;
		skillPointExplosionEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// Same placement rule, also passing whether the conch is legendary.
	/// </summary>
	public void ShowConchExplosionEffect(int conchAmount, bool isLegendary, Vector3? origin = null, float? zPosition = null)
	{
		Vector3 position = Vector3.zero;
		if (origin.HasValue)
		{
			position = origin.Value;
		}
		if (zPosition.HasValue)
		{
			position.z = zPosition.Value;
		}
		conchExplosionEffect.conchAmount = conchAmount;
		conchExplosionEffect.isLegendary = isLegendary;
		conchExplosionEffect.startAngle = 0;
		conchExplosionEffect.endAngle = 360;
		conchExplosionEffect.transform.position = position;
		conchExplosionEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// The total is stored on the effect before EffectsManager plays it.
	/// </summary>
	public void ShowOfflineGoldEffect(BigNumber offlineGoldAmount)
	{
		offlineGoldEffect.totalAmount = offlineGoldAmount;
		MonoSingleton<EffectsManager>.Instance.PlayEffect(EffectsManager.Effects.Offline_Gold);
	}

	public void ShowReceiveGemEffect(int gemAmount, int gemCount)
	{
		receiveGemEffect.gemAmount = gemAmount;
		receiveGemEffect.gemCount = gemCount;
		receiveGemEffect.PlayEffect();
	}

	public void ShowReceiveRewardEffect(RewardData rewardData, Action onTriggerCallback = null, Action onCompleteCallback = null)
	{
		receiveRewardEffect.rewardData = rewardData;
		receiveRewardEffect.PlayEffect(onCompleteCallback, onTriggerCallback);
	}

	/// <summary>
	/// StopEffect always runs. With hasAnimation false, the object is also deactivated at once.
	/// </summary>
	public void HideReceiveRewardEffect(bool hasAnimation = true)
	{
		receiveRewardEffect.StopEffect();
		if (!hasAnimation)
		{
			receiveRewardEffect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Split into set and play so a caller can fill the values now and call
	/// PlayReceiveTournamentRewardEffect later.
	/// </summary>
	public void ShowReceiveTournamentRewardEffect(int gemAmount, int gemCount, List<CrystalData> crystalDataList, int skillPointAmount = 0, int trophies = 0, Action onCompleteCallback = null)
	{
		SetReceiveTournamentRewardEffect(gemAmount, gemCount, crystalDataList, skillPointAmount, trophies);
		PlayReceiveTournamentRewardEffect(onCompleteCallback);
	}

	public void SetReceiveTournamentRewardEffect(int gemAmount, int gemCount, List<CrystalData> crystalDataList, int skillPointAmount, int trophies)
	{
		receiveTournamentRewardEffect.gemAmount = gemAmount;
		receiveTournamentRewardEffect.gemCount = gemCount;
		receiveTournamentRewardEffect.crystalDataList = crystalDataList;
		receiveTournamentRewardEffect.skillPointAmount = skillPointAmount;
		receiveTournamentRewardEffect.trophyAmount = trophies;
	}

	public void PlayReceiveTournamentRewardEffect(Action onCompleteCallback = null)
	{
		receiveTournamentRewardEffect.PlayEffect(onCompleteCallback, null);
	}

	/// <summary>
	/// pos defaults to (0,0,0), which means no position. Zero uses PlayEffect, and any other point
	/// uses PlayEffectWithNoSprite at that point with -1. As a result, a caller cannot ask for the
	/// exact world origin.
	/// </summary>
	public void ShowReceiveRewardGravityEffect(int gemAmount, int gemCount, List<CrystalData> crystalDataList, int skillPointAmount, int trophies, int chestAmount, Action onCompleteCallback = null, Vector3 pos = default(Vector3), int eventChest = 0)
	{
		receiveRewardGravityEffect.gemAmount = gemAmount;
		receiveRewardGravityEffect.gemCount = gemCount;
		receiveRewardGravityEffect.crystalDataList = crystalDataList;
		receiveRewardGravityEffect.skillPointAmount = skillPointAmount;
		receiveRewardGravityEffect.trophyAmount = trophies;
		receiveRewardGravityEffect.chestAmount = chestAmount;
		receiveRewardGravityEffect.eventChestAmount = eventChest;
		if (pos != Vector3.zero)
		{
			receiveRewardGravityEffect.PlayEffectWithNoSprite(onCompleteCallback, null, pos, -1f);
		}
		else
		{
			receiveRewardGravityEffect.PlayEffect(onCompleteCallback, null);
		}
	}

	void PlayerNameChangedHandler()
	{
		UpdatePlayerName(PlayerSystem.Instance.Name);
	}

	void PlayerCustomCreatureUpdatedHandler()
	{
		UpdatePlayerCustomCreatureUI();
	}

	void SkillTreeButtonClickHandler()
	{
		skillTreeManager.Show();
	}

	/// <summary>
	/// Reverses SkillTreeManagerShownHandler: it turns both cameras back on and resumes the game.
	/// GameManagerResumedHandler reacts to OnGameResumed.
	/// </summary>
	void SkillTreeManagerHiddenHandler()
	{
		uiCamera.gameObject.SetActive(true);
		GameManager.Instance.gameCamera.gameObject.SetActive(true);
		GameManager.Instance.ResumeGame();
	}
	/// <summary>
	/// While the skill tree is shown, both cameras are off and the game is paused.
	/// GameManagerGamePausedHandler hides uiContainer on OnGamePaused.
	/// </summary>
	void SkillTreeManagerShownHandler()
	{
		uiCamera.gameObject.SetActive(false);
		GameManager.Instance.gameCamera.gameObject.SetActive(false);
		GameManager.Instance.PauseGame();
	}

	void AncientScarabButtonClickHandler()
	{
		// Shows the pop-up only when it is not already active, so repeated taps do not show it
		// again.
		if(!MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.ANCIENT_SCARAB_POPUP).gameObject.activeSelf)
		{
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ANCIENT_SCARAB_POPUP);
		}
	}

    /// <summary>
    /// Same camera and pause handling as the skill tree handlers.
    /// </summary>
    void MonthlyTreeManagerHiddenHandler()
    {
        uiCamera.gameObject.SetActive(true);
        GameManager.Instance.gameCamera.gameObject.SetActive(true);
        GameManager.Instance.ResumeGame();
    }

    void MonthlyTreeManagerShowHandler()
    {
        uiCamera.gameObject.SetActive(false);
        GameManager.Instance.gameCamera.gameObject.SetActive(false);
        GameManager.Instance.PauseGame();
    }

	void GameManagerResumedHandler()
	{
		uiContainer.SetActive(true);
	}

	void GameManagerGamePausedHandler()
	{
		uiContainer.SetActive(false);
	}

	/// <summary>
	/// Checks run in order. Without a connection, it shows the internet-required pop-up. A player
	/// below the default tier who has joined or left gets the claim-old pop-up. Everyone else gets
	/// the tournament pop-up.
	/// </summary>
	void TournamentButtonClickHandler()
	{
		if (!TournamentManager.Instance.IsConnectionReachable)
		{
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.TOURNAMENT_INTERNET_REQUIRED);
			return;
		}
		if (TournamentManager.Instance.PlayerTier < TournamentManager.Instance.GetDefaultTierSettings().tier && (TournamentManager.Instance.CurrentPlayerStatus == TournamentManager.PlayerStatus.Joined || TournamentManager.Instance.CurrentPlayerStatus == TournamentManager.PlayerStatus.Left))
		{
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.TOURNAMENT_CLAIM_OLD);
			return;
		}
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.TOURNAMENT);
	}

    /// <summary>
    /// A null or empty title or message falls back to the generic localised error text. The code,
    /// default -1, is passed through unchanged.
    /// </summary>
    public void DisplayErrorCodePopUp(string title = "", string message = "", int code = -1)
    {
        if (string.IsNullOrEmpty(title)) {
            title = Evmevan.Language.Get("ui_text_genericerror_title", "Game");
        }
        if (string.IsNullOrEmpty(message)) {
            message = Evmevan.Language.Get("ui_text_genericerror_desc", "Game");
        }

        ErrorCodePopUp errorCodePopUp = (ErrorCodePopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.ERROR_CODE);
        errorCodePopUp.SetTitle(title);
        errorCodePopUp.SetMessage(message, code);
        MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR_CODE);
    }

	/// <summary>
	/// A button not yet in the list is appended, parked at Y 350 and shifts events one slot down. A
	/// button already in the list keeps its index. Either way it goes to X 80, loses its running
	/// tweens and moves to its slot, so index 1 ends at -371. CheckToHideSideButtons then sets the
	/// z order.
	/// </summary>
	void ShowLeftSideOfferButton(Transform buttonTransform, bool showAnimation)
	{
		int index = leftSideOfferButtonsList.IndexOf (buttonTransform);
		if(index < 0)
		{
			index = leftSideOfferButtonsList.Count;
			leftSideOfferButtonsList.Add(buttonTransform);
			buttonTransform.SetLocalPositionY(350f);
			ShiftLeftSideEventButtons(showAnimation);
		}
		buttonTransform.SetLocalPositionX(80f);
		buttonTransform.DOKill ();
		if (showAnimation)
		{
			buttonTransform.gameObject.SetActiveWithCheck (true);
			buttonTransform.DOLocalMoveY (-171f - 200f * index, 0.5f).SetEase (Ease.InOutCirc);
		}
		else
		{
			buttonTransform.gameObject.SetActiveWithCheck (true);
			buttonTransform.SetLocalPositionY (-171f - 200f * index);
		}
		CheckToHideSideButtons();
	}

	/// <summary>
	/// The index is read before removal. The button moves up to 1500 - 200*index and is deactivated
	/// on completion, or at once when not animated. A button not in the list gets index -1, goes to
	/// 1700 and returns without reflow. Otherwise, offers below move up one slot before removal.
	/// Example: hiding A from [A,B,C] moves B to -171 and C to -371.
	/// </summary>
	void HideLeftSideOfferButton(Transform buttonTransform, bool showAnimation)
	{
		int index = leftSideOfferButtonsList.IndexOf (buttonTransform);
		buttonTransform.DOKill ();
		if (showAnimation)
		{
			buttonTransform.DOLocalMoveY (1500f - 200f * index, 0.5f).SetEase (Ease.InOutCirc).OnComplete(() => {
				buttonTransform.gameObject.SetActiveWithCheck (false);
			});
		}
		else
		{
			buttonTransform.SetLocalPositionY (1500f - 200f * index);
			buttonTransform.gameObject.SetActiveWithCheck (false);
		}
		if (index < 0)
		{
			return;
		}
		for (int i = index + 1; i < leftSideOfferButtonsList.Count; i++)
		{
			if (showAnimation)
			{
				leftSideOfferButtonsList [i].DOKill ();
				leftSideOfferButtonsList [i].DOLocalMoveY (-171f - 200f * (i - 1), 0.5f).SetEase (Ease.InOutCirc);
			}
			else
			{
				leftSideOfferButtonsList [i].DOKill ();
				leftSideOfferButtonsList [i].SetLocalPositionY (-171f - 200f * (i - 1));
			}
		}
		leftSideOfferButtonsList.Remove (buttonTransform);
		ShiftLeftSideEventButtons(showAnimation);
	}

	/// <summary>
	/// Same as the offer version, but the slot counts past all offers and events are not shifted.
	/// It does not call SetActive, so the object keeps its current active state.
	/// </summary>
	void ShowLeftSideEventButton(Transform buttonTransform, bool showAnimation)
	{
		int index = leftSideEventButtonsList.IndexOf (buttonTransform);
		if(index < 0)
		{
			index = leftSideEventButtonsList.Count;
			leftSideEventButtonsList.Add(buttonTransform);
			buttonTransform.SetLocalPositionY(350f);
		}
		buttonTransform.SetLocalPositionX(80f);
		buttonTransform.DOKill ();
		if (showAnimation) {
			buttonTransform.DOLocalMoveY(-171f - 200f * (index + leftSideOfferButtonsList.Count), 0.5f).SetEase(Ease.InOutCirc);
		} else {
			buttonTransform.SetLocalPositionY(-171f - 200f * (index + leftSideOfferButtonsList.Count));
		}
		CheckToHideSideButtons();
	}

	/// <summary>
	/// Unlike the offer version, the object stays active and is only moved up. Events below close
	/// the gap at slot i + offers - 1 before this one is removed.
	/// </summary>
	void HideLeftSideEventButton(Transform buttonTransform, bool showAnimation)
	{
		int index = leftSideEventButtonsList.IndexOf (buttonTransform);
		buttonTransform.DOKill ();
		if (showAnimation)
		{
			buttonTransform.DOLocalMoveY(1500f - 200f * index, 0.5f).SetEase(Ease.InOutCirc);
		}
		else
		{
			buttonTransform.SetLocalPositionY(1500f - 200f * index);
		}
		if (index < 0)
		{
			return;
		}
		for(int i = index + 1; i < leftSideEventButtonsList.Count; i++)
		{
			if (showAnimation)
			{
				leftSideEventButtonsList [i].DOKill ();
				leftSideEventButtonsList [i].DOLocalMoveY (-171f - 200f * (i + leftSideOfferButtonsList.Count - 1), 0.5f).SetEase (Ease.InOutCirc);
			}
			else
			{
				leftSideEventButtonsList [i].DOKill ();
				leftSideEventButtonsList [i].SetLocalPositionY (-171f - 200f * (i + leftSideOfferButtonsList.Count - 1));
			}
		}
		leftSideEventButtonsList.Remove (buttonTransform);
		CheckToHideSideButtons();
	}

	/// <summary>
	/// Applies only when index already exists in the list; otherwise it falls back to appending. If
	/// the button is not at index, the buttons from index down move one slot lower, and the button
	/// is inserted, parked at 350 and events are shifted. Example: inserting J at 0 into [A,B]
	/// moves A to -371 and B to -571 while J goes to -171.
	/// </summary>
	void InsertLeftSideOfferButton(Transform buttonTransform, int index, bool showAnimation)
	{
		if (leftSideOfferButtonsList.HasIndex(index)) {
			var i = leftSideOfferButtonsList.IndexOf (buttonTransform);
			if (i < 0 || i != index) {
				for (int i2 = index; i2 < leftSideOfferButtonsList.Count; i2++) {
					if (showAnimation) {
						leftSideOfferButtonsList [i2].DOKill ();
						leftSideOfferButtonsList [i2].DOLocalMoveY (-171f - 200f * (i2 + 1), 0.5f).SetEase (Ease.InOutCirc);
					} else {
						leftSideOfferButtonsList [i2].DOKill ();
						leftSideOfferButtonsList [i2].SetLocalPositionY (-171f - 200f * (i2 + 1));
					}
				}
				leftSideOfferButtonsList.Insert (index, buttonTransform);
				buttonTransform.SetLocalPositionY (350f);
				ShiftLeftSideEventButtons (showAnimation);
				i = index;
			}
			buttonTransform.SetLocalPositionX (80f);
			buttonTransform.DOKill ();
			if (showAnimation) {
				buttonTransform.gameObject.SetActiveWithCheck (true);
				buttonTransform.DOLocalMoveY (-171f - 200f * i, 0.5f).SetEase (Ease.InOutCirc);
			} else {
				buttonTransform.gameObject.SetActiveWithCheck (true);
				buttonTransform.SetLocalPositionY (-171f - 200f * i);
			}
		} else {
			ShowLeftSideOfferButton (buttonTransform, showAnimation);
		}
		CheckToHideSideButtons();
	}

	/// <summary>
	/// Re-places every offer at the slot for its current index.
	/// </summary>
	void ShiftLeftSideOfferButtons(bool showAnimation)
	{
		for (int i = 0; i < leftSideOfferButtonsList.Count; i++)
		{
			if (showAnimation)
			{
				leftSideOfferButtonsList [i].DOKill ();
				leftSideOfferButtonsList [i].DOLocalMoveY (-171f - 200f * i, 0.5f).SetEase (Ease.InOutCirc);
			}
			else
			{
				leftSideOfferButtonsList [i].DOKill ();
				leftSideOfferButtonsList [i].SetLocalPositionY (-171f - 200f * i);
			}
		}
	}

	/// <summary>
	/// Re-places every event below the offers. When animated, CheckToHideSideButtons runs as each
	/// tween completes, so the z order is applied after the moves settle. When instant, it runs
	/// after each button.
	/// </summary>
	void ShiftLeftSideEventButtons(bool showAnimation)
	{
		for (int i = 0; i < leftSideEventButtonsList.Count; i++)
		{
			if (showAnimation)
			{
				leftSideEventButtonsList [i].DOKill ();
				leftSideEventButtonsList [i].DOLocalMoveY (-171f - 200f * (i + leftSideOfferButtonsList.Count), 0.5f).SetEase (Ease.InOutCirc).OnComplete(() => {
					CheckToHideSideButtons();
				});
			}
			else
			{
				leftSideEventButtonsList [i].DOKill ();
				leftSideEventButtonsList [i].SetLocalPositionY (-171f - 200f * (i + leftSideOfferButtonsList.Count));
				CheckToHideSideButtons();
			}
		}
	}

	/// <summary>
	/// Converts through screen space: the game camera maps the point to screen pixels, and the UI
	/// camera maps them back. The screen point's z, its distance from the game camera, is used as
	/// the distance in front of the UI camera.
	/// </summary>
	public Vector3 GameWorldToUiPosition(Vector3 gameWorldPosition)
	{
		return uiCamera.ScreenToWorldPoint(GameManager.Instance.gameCamera.WorldToScreenPoint(gameWorldPosition));
	}

	public Vector3 UiToGameWorldPosition(Vector3 uiPosition)
	{
		return GameManager.Instance.gameCamera.ScreenToWorldPoint(uiCamera.WorldToScreenPoint(uiPosition));
	}

	/// <summary>
	/// The launch button is active only with a positive burrow crab count. The count text is
	/// refreshed either way.
	/// </summary>
	public void UpdateLaunchBurrowCrabButton()
	{
		if (PlayerSystem.Instance.BurrowCrabCount > 0)
		{
			launchBurrowCrabButton.gameObject.SetActiveWithCheck(true);
		}
		else
		{
			launchBurrowCrabButton.gameObject.SetActiveWithCheck(false);
		}
		launchBurrowCrabButton.UpdateCountText();
	}

	public void ShowVipSubscriptionOfferPopUp()
	{
		if (PromotionManager.Instance.GetIsVIPPackPromoActive())
		{
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.VIP_PACK_OFFER_PROMO, false, false);
		} else {
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.VIP_PACK_OFFER, false, false);
		}
	}

	public void ShowCoopButton(bool showAnimation = false)
	{
		ShowRightSideButton(coopButton, showAnimation);	
	}

	public void HideCoopButton(bool showAnimation = false)
	{
		HideRightSideButton(coopButton, showAnimation);
	}

	void CoopButtonClickHandler()
	{
		// The coop pop-up opens only when no tutorial is running.
		if (!TutorialManager.Instance.IsTutorialRunning)
		{
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.COOP_MAIN, false, false);
		}
	}

	/// <summary>
	/// Right-side buttons rest at local X -200 when shown and 50 when hidden. DOComplete first
	/// settles any move still running.
	/// </summary>
	void ShowRightSideButton(SpriteButton button, bool showAnimation)
	{
		button.transform.DOComplete ();
		if (showAnimation)
		{
			button.transform.DOLocalMoveX (-200f, 0.5f).SetEase (Ease.InOutCirc);
		}
		else
		{
			button.transform.SetLocalPositionX (-200f);
		}
		button.IsEnabled = true;
	}

	void HideRightSideButton(SpriteButton button, bool showAnimation)
	{
		button.transform.DOComplete ();
		if (showAnimation)
		{
			button.transform.DOLocalMoveX (50f, 0.5f).SetEase (Ease.InOutCirc);
		}
		else
		{
			button.transform.SetLocalPositionX (50f);
		}
		button.IsEnabled = false;
	}

	/// <summary>
	/// The pop-up is set up with the count, callback and reward index before it is shown.
	/// </summary>
	public void ShowEventInstantChestPopup(int chestCount, Action<int> completedCallback, int rewardIndex)
	{
		EventInstantChestPopUp chestPopUp = (EventInstantChestPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.EVENTINSTANTCHEST);
		chestPopUp.Setup(chestCount, completedCallback, rewardIndex);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.EVENTINSTANTCHEST, true, false);
	}

	public void ShowDynamicRewardPopup(SelectableRewardItemData rewardItemData, Action<int> completedCallback, int rewardIndex)
	{
		DynamicRewardPopUp dynamicRewardPopUp = (DynamicRewardPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.DYNAMIC_REWARD);
		dynamicRewardPopUp.Setup(rewardItemData, completedCallback, rewardIndex);
		MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.DYNAMIC_REWARD, true, false);
	}

	/// <summary>
	/// Moves the whole right-side column: X 150 when minimized and 0 when maximized. DOComplete
	/// first finishes any slide still running, so the two cannot overlap.
	/// </summary>
	public void MinimizeRightSideIcons(bool showAnimation)
	{
		rightSideButtonContainer.DOComplete ();
		if (showAnimation)
		{
			rightSideButtonContainer.DOLocalMoveX (150f, 0.5f).SetEase (Ease.InOutCirc);
		}
		else
		{
			rightSideButtonContainer.SetLocalPositionX (150f);
		}
	}

	public void MaximizeRightSideIcons(bool showAnimation)
	{
		rightSideButtonContainer.DOComplete ();
		if (showAnimation)
		{
			rightSideButtonContainer.DOLocalMoveX (0f, 0.5f).SetEase (Ease.InOutCirc);
		}
		else
		{
			rightSideButtonContainer.SetLocalPositionX (0f);
		}
	}
}
