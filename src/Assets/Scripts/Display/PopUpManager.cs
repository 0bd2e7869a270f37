/*
 * Maps each PopUpType onto a popup placed in the scene and keeps the list of open popups that
 * PeekStack reads from. Callers open and close popups by type through ShowPopUp and HidePopUp,
 * while AddToStack and RemoveFromStack keep the list in order as popups come to the front or
 * leave. init does its setup once, filling the fixed-text message popups and the credits, and
 * Start initialises the menu popup. The prestige popup receives its confirm handler right before
 * each show through ShowPopUp; that handler closes the popup and starts a prestige.
 */
using System.Collections.Generic;

// Holds one popup per type (the scene's popups) and the stack of the popups on screen, the top one last.
public class PopUpManager : MonoSingleton<PopUpManager>
{
    /// <summary>
    /// Two pairs of values share one popup each: EVMEVAN_CRAB_LIMITED_OFFER with its _PROMO value,
    /// and VIP_PACK_OFFER with its _PROMO value. A value added here needs a case in GetPopUp, which
    /// otherwise returns null for it.
    /// </summary>
    public enum PopUpType
    {
        MENU,
        INTERNET_REQUIRED,
        CHEATER,
        PRESTIGE,
        NOT_ENOUGH_GEM,
        MONSTER_GOLD_BOOST,
        GARNET_GEMS_PACK_LIMITED_OFFER,
        GEMS_PACK_LIMITED_OFFER,
        IDOLQUEST,
        SUPER_BUNDLE_OFFER,
        EVENTNOTICE,
        MILESTONEEVENT,
        RESTORE_SUCCESSFUL,
        ERROR,
        DAILY_DUNGEON,
        OFFLINE_GOLD,
        AUTO_CREATURE_DETAILS,
        ARTIFACT_DETAILS,
        DAILY_DUNGEON_REWARD,
        GENERAL_MESSAGE,
        AUTOSIZE_MESSAGE,
        PLAYER_CREATURE_DETAILS,
        SPECIAL_CREATURE_DETAILS,
        POWERUP_DETAILS,
        FAIRY_AD,
        EVMEVAN_CRAB_LIMITED_OFFER_PROMO,
        EVMEVAN_CRAB_LIMITED_OFFER,
        CHANGE_ACCOUNT,
        ANCIENT_SCARAB_POPUP,
        TOURNAMENT_INTERNET_REQUIRED,
        TOURNAMENT_CLAIM_OLD,
        TOURNAMENT,
        ERROR_CODE,
        VIP_PACK_OFFER_PROMO,
        VIP_PACK_OFFER,
        COOP_MAIN,
        EVENTINSTANTCHEST,
        DYNAMIC_REWARD,
        PEARL_VALUE_PACK_LIMITED_OFFER,
    }

    /// <summary>
    /// These are scene-assigned popups, one field per PopUpType except where two types share a
    /// field. The GeneralMessagePopUp and LimitedOfferPopUp fields reuse one component class with
    /// different text or products.
    /// </summary>
    public MenuPopUp menuPopUp;
    public GeneralMessagePopUp internetRequiredPopUp;
    public GeneralMessagePopUp cheaterPopUp;
    public PrestigePopUp prestigePopUp;
    public NotEnoughGemPopUp notEnoughGemPopUp;
    public MonsterGoldBoostPopUp monsterGoldBoostPopUp;
    public LimitedOfferPopUp garnetGemsPackOfferPopUp;
    public LimitedOfferPopUp gemsPackOfferPopUp;
    public IdolQuestPopUp idolQuestPopUp;
    public LimitedOfferPopUp superBundleOfferPopUp;
    public EventNoticePopUp eventNoticePopUp;
    public MilestoneEventPopUp milestoneEventPopUp;
    public GeneralMessagePopUp restoreSuccessfulPopUp;
    public GeneralMessagePopUp errorPopUp;
    public DailyDungeonPopUp dailyDungeonPopUp;
    public OfflineGoldPopUp offlineGoldPopUp;
    public AutoCreatureDetailsPopUp autoCreatureDetailsPopUp;
    public ArtifactPopUp artifactPopUp;
    public DailyDungeonRewardPopUp dailyDungeonRewardPopUp;
    public GeneralMessagePopUp generalMessagePopUp;
    public AutoSizeMessagePopUp autoSizeMessagePopUp;
    public PlayerCreatureDetailsPopUp playerCreatureDetailsPopUp;
    public SpecialCreatureDetailsPopUp specialCreatureDetailsPopUp;
    public PowerUpDetailsPopUp powerUpDetailsPopUp;
    public FairyAdPopUp fairyAdPopUp;
    public EvmevanCrabOfferPopUp evmevanCrabOfferPopUp;
    public ChangeAccountPopUp changeAccountPopUp;
    public AncientScarabPopUp ancientScarabPopUp;
    public GeneralMessagePopUp tournamentInternetRequiredPopUp;
    public TournamentClaimOldPopUp tournamentClaimOldPopUp;
    public TournamentPopUp tournamentPopUp;
    public ErrorCodePopUp errorCodePopUp;
    public LimitedOfferPopUp vipPackOfferPopUp;
    public CoopReptilePopUp coopMainPopUp;
    public EventInstantChestPopUp eventInstantChestPopUp;
    public DynamicRewardPopUp dynamicRewardPopUp;
    public PearlValuePackOfferPopUp pearlValuePackOfferPopUp;

    // Screens without a type: the ones the settings menu opens, the first-run name entry and the offline progress
    // report, shown by the game directly.
    public CrystalsPopUp crystalsPopUp;
    public AchievementsPopUp achievementsPopUp;
    public BadgesPopUp badgesPopUp;
    public CustomCreatureDetailsPopUp customCreatureDetailsPopUp;
    public CreditsPopUp creditsPopUp;
    public WelcomeMessagePopUp welcomeMessagePopUp;
    public OfflineProgressPopUp offlineProgressPopUp;

    /// <summary>
    /// Holds the open popups in front-to-back order, with the last entry on top. Each popup appears
    /// at most once because AddToStack removes it before adding it.
    /// </summary>
    private readonly List<PopUp> stack = new List<PopUp>();

    public int StackCount
    {
        get { return stack.Count; }
    }

    protected override void init()
    {
        // Returns at once if init has already run, so the setup below happens only the first time.
        if (isInit)
        {
            return;
        }
        base.init();
        // Each fixed message popup takes its title and body from the Game sheet. Both
        // internet-required popups share the title but differ in body text.
        SetMessage(internetRequiredPopUp, "ui_text_internetrequired_title", "ui_text_internetrequired_desc");
        SetMessage(tournamentInternetRequiredPopUp, "ui_text_internetrequired_title", "ui_text_tournament_internetrequired_desc");
        SetMessage(cheaterPopUp, "ui_text_cheater_title", "ui_text_cheater_desc");
        SetMessage(restoreSuccessfulPopUp, "ui_text_restoresuccessful_title", "ui_text_restoresuccessful_desc");
        SetMessage(errorPopUp, "ui_text_genericerror_title", "ui_text_genericerror_desc");
        SetCredits();
    }

    // The credits' logos and the game's maker, under its localized title
    private void SetCredits()
    {
        // Sets the prefab paths the credits popup loads its logos from, and one credit entry whose
        // title is localized and whose name is shown as written.
        creditsPopUp.logoPrefabPath = "UI/CreditsLogo";
        creditsPopUp.endLogoPrefabPath = "UI/CreditsEndLogo";
        creditsPopUp.creditData = new[]
        {
            new CreditsPopUp.CreditData { titleLocalizedId = "ui_text_credits_producer", names = new[] { "Evmevan" } },
        };
    }

    private void Start()
    {
        // Only the menu popup's Init is called here; this class calls no other popup's Init.
        menuPopUp.Init();
    }

    private void SetMessage(GeneralMessagePopUp popUp, string titleId, string messageId)
    {
        // Both ids are looked up in the Game sheet once, when init runs.
        popUp.SetTitle(Evmevan.Language.Get(titleId, "Game"));
        popUp.SetMessage(Evmevan.Language.Get(messageId, "Game"));
    }

    public PopUp GetPopUp(PopUpType type)
    {
        // A plain switch from type to field. The shared pairs return the same object, so showing
        // either type of a pair shows the same popup.
        switch (type)
        {
            case PopUpType.MENU: return menuPopUp;
            case PopUpType.INTERNET_REQUIRED: return internetRequiredPopUp;
            case PopUpType.CHEATER: return cheaterPopUp;
            case PopUpType.PRESTIGE: return prestigePopUp;
            case PopUpType.NOT_ENOUGH_GEM: return notEnoughGemPopUp;
            case PopUpType.MONSTER_GOLD_BOOST: return monsterGoldBoostPopUp;
            case PopUpType.GARNET_GEMS_PACK_LIMITED_OFFER: return garnetGemsPackOfferPopUp;
            case PopUpType.GEMS_PACK_LIMITED_OFFER: return gemsPackOfferPopUp;
            case PopUpType.IDOLQUEST: return idolQuestPopUp;
            case PopUpType.SUPER_BUNDLE_OFFER: return superBundleOfferPopUp;
            case PopUpType.EVENTNOTICE: return eventNoticePopUp;
            case PopUpType.MILESTONEEVENT: return milestoneEventPopUp;
            case PopUpType.RESTORE_SUCCESSFUL: return restoreSuccessfulPopUp;
            case PopUpType.ERROR: return errorPopUp;
            case PopUpType.DAILY_DUNGEON: return dailyDungeonPopUp;
            case PopUpType.OFFLINE_GOLD: return offlineGoldPopUp;
            case PopUpType.AUTO_CREATURE_DETAILS: return autoCreatureDetailsPopUp;
            case PopUpType.ARTIFACT_DETAILS: return artifactPopUp;
            case PopUpType.DAILY_DUNGEON_REWARD: return dailyDungeonRewardPopUp;
            case PopUpType.GENERAL_MESSAGE: return generalMessagePopUp;
            case PopUpType.AUTOSIZE_MESSAGE: return autoSizeMessagePopUp;
            case PopUpType.PLAYER_CREATURE_DETAILS: return playerCreatureDetailsPopUp;
            case PopUpType.SPECIAL_CREATURE_DETAILS: return specialCreatureDetailsPopUp;
            case PopUpType.POWERUP_DETAILS: return powerUpDetailsPopUp;
            case PopUpType.FAIRY_AD: return fairyAdPopUp;
            case PopUpType.EVMEVAN_CRAB_LIMITED_OFFER_PROMO: return evmevanCrabOfferPopUp;
            case PopUpType.EVMEVAN_CRAB_LIMITED_OFFER: return evmevanCrabOfferPopUp;
            case PopUpType.CHANGE_ACCOUNT: return changeAccountPopUp;
            case PopUpType.ANCIENT_SCARAB_POPUP: return ancientScarabPopUp;
            case PopUpType.TOURNAMENT_INTERNET_REQUIRED: return tournamentInternetRequiredPopUp;
            case PopUpType.TOURNAMENT_CLAIM_OLD: return tournamentClaimOldPopUp;
            case PopUpType.TOURNAMENT: return tournamentPopUp;
            case PopUpType.ERROR_CODE: return errorCodePopUp;
            case PopUpType.VIP_PACK_OFFER_PROMO: return vipPackOfferPopUp;
            case PopUpType.VIP_PACK_OFFER: return vipPackOfferPopUp;
            case PopUpType.COOP_MAIN: return coopMainPopUp;
            case PopUpType.EVENTINSTANTCHEST: return eventInstantChestPopUp;
            case PopUpType.DYNAMIC_REWARD: return dynamicRewardPopUp;
            case PopUpType.PEARL_VALUE_PACK_LIMITED_OFFER: return pearlValuePackOfferPopUp;
        }
        return null;
    }

    public void ShowPopUp(PopUpType type, bool isSilent = false, bool hideOthers = false)
    {
        // With hideOthers set, every open popup is hidden silently before the requested one is
        // shown.
        if (hideOthers)
        {
            // Walks from the top down and rechecks the index on each pass, since hiding a popup
            // can take entries off the stack while the loop runs.
            for (int i = stack.Count - 1; i >= 0; i--)
            {
                if (i < stack.Count)
                {
                    stack[i].HidePopUp(true);
                }
            }
        }
        if (type == PopUpType.PRESTIGE)
        {
            // The confirm callback is set again on every show through this method, so Yes always
            // reaches PrestigeYesHandler.
            prestigePopUp.SetCallbacks(PrestigeYesHandler);
        }
        GetPopUp(type).ShowPopUp(isSilent);
    }

    public void HidePopUp(PopUpType type, bool isSilent)
    {
        // Looks the popup up by type, so either type of a shared pair hides the same popup.
        GetPopUp(type).HidePopUp(isSilent);
    }

    public PopUp PeekStack()
    {
        // Returns the top popup, or null when the stack is empty.
        return stack.Count > 0 ? stack[stack.Count - 1] : null;
    }

    // Called by PopUp.ShowPopUp: the popup goes on top.
    public void AddToStack(PopUp popUp)
    {
        // Remove followed by Add moves an already open popup to the top instead of listing it
        // twice: with [A, B], AddToStack(A) gives [B, A].
        stack.Remove(popUp);
        stack.Add(popUp);
    }

    // Called by PopUp.HidePopUp.
    public void RemoveFromStack(PopUp popUp)
    {
        // A popup that is not on the stack is simply not found, and the stack stays as it is.
        stack.Remove(popUp);
    }

    private void PrestigeYesHandler()
    {
        // The popup closes before GameManager.Prestige(true) runs.
        prestigePopUp.HidePopUp();
        GameManager.Instance.Prestige(true);
    }
}
