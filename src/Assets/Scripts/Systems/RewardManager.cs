/*
 * Grants rewards described by RewardItemData to the player's systems and tracks the one-time
 * social follow rewards and the rating prompt. GiveReward reads the amount from the item, applies
 * it to the matching system, and returns a RewardData record. For gold and crystal rewards, the
 * record is a GoldRewardData or CrystalRewardData that carries what was actually granted. The
 * follow and rate methods call GiveReward with items from FormulaSettings, cached in init, and
 * send an analytics event. Follow flags and the rating flag are saved and restored under "Reward".
 */
using Newtonsoft.Json;

using UnityEngine;

public class RewardManager : MonoSingleton<RewardManager>, ISaveGameDataHandler
{
    /// <summary>
    /// In-memory rating flag; the HasAskedForRating getter may fill it from PlayerPrefs.
    /// </summary>
    bool _hasAskedForRating = false;

    FormulaSettings.RewardVariables rewardVars;

	public bool IsFollowFacebookRewarded { get; private set; }
	public bool IsFollowTwitterRewarded { get; private set; }
	public bool IsFollowYoutubeRewarded { get; private set; }
	public bool IsFollowInstagramRewarded { get; private set; }
    /// <summary>
    /// True once the tutorial's massive gold gift has happened and rating has not been asked for
    /// yet.
    /// </summary>
    public bool ShouldAskForRating
    {
        get
        {
            return MonoSingleton<TutorialManager>.Instance.HasGiftedMassiveGold && !HasAskedForRating;
        }
    }
    public bool HasAskedForRating
    {
        get
        {
            // PlayerPrefs is read only while the cached flag is false, so a stored 1 turns it true
            // but a stored 0 never turns a true flag false. The setter writes only memory, not
            // PlayerPrefs.
            if ( !_hasAskedForRating && PlayerPrefs.HasKey( "RATE_US_POPUP" ) )
            {
                _hasAskedForRating = PlayerPrefs.GetInt( "RATE_US_POPUP", 0 ) == 1;
            }

            return _hasAskedForRating;
        }
        set
        {
            _hasAskedForRating = value;
        }
    }

    public RewardItemData RateAppReward
    {
        get
        {
            return rewardVars.rateReward;
        }
    }
    public RewardItemData FollowReward
    {
        get
        {
            return rewardVars.followReward;
        }
    }

    protected override void init()
    {
        base.init();

        // Read once; the reward properties and the follow and rate methods use this cached copy.
        rewardVars = FormulaSettings.Instance.rewardVars;

        SaveGameSystem.Instance.RegisterSaveGameData( "Reward", this );
    }

    /// <summary>
    /// Each branch sets type and amount from one GetRewardAmount call. The branches differ in what
    /// they grant and in which RewardData subclass they return.
    /// </summary>
    public RewardData GiveReward( RewardItemData rewardItem )
    {
        RewardData outputReward = null;

        switch ( rewardItem.type )
        {
            case RewardItemData.RewardType.GoldByMonster:
                outputReward = new GoldRewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();

                // amount is a percentage of the current level's monster gold, rounded, with a
                // minimum of 1. Example: 250 gold at 20 gives 250 / 100 * 20 = 50; 3 gold at 10
                // gives 0.3, which rounds to 0 and is raised to 1.
                BigNumber goldAmount = PlayerSystem.Instance.GetCurrentLevelMonsterGold();
                goldAmount = goldAmount / 100.0f * outputReward.amount;
                goldAmount = BigNumber.Max( BigNumber.Round( goldAmount ), BigNumber.ONE );
                PlayerSystem.Instance.AddGold( goldAmount );

                ( outputReward as GoldRewardData ).goldAmount = goldAmount;
                break;
            case RewardItemData.RewardType.Gem:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                PlayerSystem.Instance.AddGems( outputReward.amount );
                break;
            case RewardItemData.RewardType.Relic:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                PlayerSystem.Instance.AddRelics( outputReward.amount);
                break;
            case RewardItemData.RewardType.Crystal:
                outputReward = new CrystalRewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();

                // One random new crystal per unit of amount, each acquired on its own.
                CrystalData[] crystalDataList = new CrystalData[ outputReward.amount ];
                for ( int i = 0; i < crystalDataList.Length; ++i )
                {
                    crystalDataList[ i ] = MonoSingleton<CrystalManager>.Instance.GetRandomNewCrystal();
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal( crystalDataList[ i ] );
                }
                ( outputReward as CrystalRewardData ).crystalDataList = crystalDataList;
                break;
            case RewardItemData.RewardType.SkillPoint:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                MonoSingleton<SkillManager>.Instance.AddSkillPoints( outputReward.amount );
                MonoSingleton<StatisticsManager>.Instance.UpdateStatistic( StatisticsManager.AllTimeStatisticsType.AccumulatedSkillPointsCollected, outputReward.amount );
                break;
            case RewardItemData.RewardType.Chest:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                MonoSingleton<CoopManager>.Instance.AddChest( outputReward.amount );
                MonoSingleton<StatisticsManager>.Instance.UpdateStatistic( StatisticsManager.AllTimeStatisticsType.AccumulatedChestsRewarded, outputReward.amount );
                break;
            case RewardItemData.RewardType.EventChest:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                MonoSingleton<CoopManager>.Instance.AddEventChest( outputReward.amount );
                MonoSingleton<StatisticsManager>.Instance.UpdateStatistic( StatisticsManager.AllTimeStatisticsType.AccumulatedEventChestsRewarded, outputReward.amount );
                break;
            // Only recorded; nothing is granted here.
            case RewardItemData.RewardType.EventInstantChest:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                break;
            // Braces give each set case its own scope, so the local names can repeat. A set holds
            // one of every crystal of this type, with count 1 each, and the sets for amount are
            // laid out one after another.
            case RewardItemData.RewardType.AmethystCrystalSet:
                {
                    outputReward = new CrystalRewardData();
                    outputReward.type = rewardItem.type;
                    outputReward.amount = rewardItem.GetRewardAmount();
                    CrystalData[] crystalList = MonoSingleton<CrystalManager>.Instance.GetCrystalDataByType( CrystalManager.CrystalType.Amethyst );
                    CrystalData[] setCrystalDataList = new CrystalData[ crystalList.Length * outputReward.amount ];
                    for ( int i = 1; i <= outputReward.amount; ++i )
                    {
                        for ( int j = 0; j < crystalList.Length; ++j )
                        {
                            // Example: with 4 crystals of the type and amount 2, the array has 8
                            // slots, and the second set's second crystal (i = 2, j = 1) lands at 1
                            // * 4 + 1 = 5.
                            int index = ( i - 1 ) * crystalList.Length + j;
                            setCrystalDataList[ index ] = new CrystalData();
                            setCrystalDataList[ index ].crystalIndex = crystalList[ j ].crystalIndex;
                            setCrystalDataList[ index ].crystalCount = 1;
                        }
                    }
                    ( outputReward as CrystalRewardData ).crystalDataList = setCrystalDataList;
                    // The whole array is acquired in one call, after the record is filled.
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal( setCrystalDataList );
                }
                break;
            // Same layout as the amethyst set, using emerald crystals.
            case RewardItemData.RewardType.EmeraldCrystalSet:
                {
                    outputReward = new CrystalRewardData();
                    outputReward.type = rewardItem.type;
                    outputReward.amount = rewardItem.GetRewardAmount();
                    CrystalData[] crystalList = MonoSingleton<CrystalManager>.Instance.GetCrystalDataByType( CrystalManager.CrystalType.Emerald );
                    CrystalData[] setCrystalDataList = new CrystalData[ crystalList.Length * outputReward.amount ];
                    for ( int i = 1; i <= outputReward.amount; ++i )
                    {
                        for ( int j = 0; j < crystalList.Length; ++j )
                        {
                            int index = ( i - 1 ) * crystalList.Length + j;
                            setCrystalDataList[ index ] = new CrystalData();
                            setCrystalDataList[ index ].crystalIndex = crystalList[ j ].crystalIndex;
                            setCrystalDataList[ index ].crystalCount = 1;
                        }
                    }
                    ( outputReward as CrystalRewardData ).crystalDataList = setCrystalDataList;
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal( setCrystalDataList );
                }
                break;
            // Same layout as the amethyst set, using garnet crystals.
            case RewardItemData.RewardType.GarnetCrystalSet:
                {
                    outputReward = new CrystalRewardData();
                    outputReward.type = rewardItem.type;
                    outputReward.amount = rewardItem.GetRewardAmount();
                    CrystalData[] crystalList = MonoSingleton<CrystalManager>.Instance.GetCrystalDataByType( CrystalManager.CrystalType.Garnet );
                    CrystalData[] setCrystalDataList = new CrystalData[ crystalList.Length * outputReward.amount ];
                    for ( int i = 1; i <= outputReward.amount; ++i )
                    {
                        for ( int j = 0; j < crystalList.Length; ++j )
                        {
                            int index = ( i - 1 ) * crystalList.Length + j;
                            setCrystalDataList[ index ] = new CrystalData();
                            setCrystalDataList[ index ].crystalIndex = crystalList[ j ].crystalIndex;
                            setCrystalDataList[ index ].crystalCount = 1;
                        }
                    }
                    ( outputReward as CrystalRewardData ).crystalDataList = setCrystalDataList;
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal( setCrystalDataList );
                }
                break;
            case RewardItemData.RewardType.BurrowerCrab:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                PlayerSystem.Instance.AddBurrowCrabCount( outputReward.amount );
                MonoSingleton<UIManager>.Instance.UpdateLaunchBurrowCrabButton();
                break;
            case RewardItemData.RewardType.SeasonSkin:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                // The slot is fetched before the skins are unlocked; if it is locked, the offer
                // date is reset and the offer button shown.
                SpecialCreatureSlot evmevanSlot = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType( SpecialCreatureSystem.CreatureType.EvmevanCrab );
                SpecialCreatureSystem.Instance.UnlockSpecialSkins( "CNY2019" );
                if ( evmevanSlot.IsLocked )
                {
                    PlayerSystem.Instance.ResetEvmevanCrabOfferDate();
                    MonoSingleton<UIManager>.Instance.ShowEvmevanCrabOfferButton( true );
                }
                break;
            case RewardItemData.RewardType.FortuneGem:
                outputReward = new CrystalRewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();

                // This reuses the crystalDataList declared in the Crystal case; switch sections
                // share one scope, so wrapping that case in braces would break this line.
                crystalDataList = new CrystalData[outputReward.amount];
                for ( int i = 0; i < crystalDataList.Length; ++i )
                {
                    // The minimum-crystal list is queried again on every pass, after the previous
                    // pick has been acquired.
                    CrystalData[] minCrystalList = MonoSingleton<CrystalManager>.Instance.GetMinCrystals();
                    crystalDataList[i] = minCrystalList.Choice().Clone();
                    MonoSingleton<CrystalManager>.Instance.AcquireCrystal( crystalDataList[i] );
                }
                ( outputReward as CrystalRewardData ).crystalDataList = crystalDataList;

                break;
            // Unlisted types are only recorded, with nothing granted.
            default:
                outputReward = new RewardData();
                outputReward.type = rewardItem.type;
                outputReward.amount = rewardItem.GetRewardAmount();
                break;
        }

        return outputReward;
    }

    /// <summary>
    /// One-time reward: once the flag is set, returns false and grants nothing. The flag is set
    /// after granting and is persisted by GetSaveGameData.
    /// </summary>
    public bool GiveFacebookReward()
    {
        if ( !IsFollowFacebookRewarded )
        {
            this.GiveReward( rewardVars.followReward );

            // The analytics amount comes from a second GetRewardAmount call, not from the
            // RewardData that GiveReward returned, and it is labelled Pearl whatever the reward
            // type.
            AnalyticsManager.SendResourceEvent( AnalyticsManager.ResourceFlowType.Source
                , "Pearl"
                , rewardVars.followReward.GetRewardAmount(), "PlayerReward", "FollowFacebook" );

            IsFollowFacebookRewarded = true;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Same once-only pattern as GiveFacebookReward, with its own flag.
    /// </summary>
    public bool GiveTwitterReward()
    {
        if ( !IsFollowTwitterRewarded )
        {
            this.GiveReward( rewardVars.followReward );

            AnalyticsManager.SendResourceEvent( AnalyticsManager.ResourceFlowType.Source
                , "Pearl"
                , rewardVars.followReward.GetRewardAmount(), "PlayerReward", "FollowTwitter" );

            IsFollowTwitterRewarded = true;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Same once-only pattern as GiveFacebookReward, with its own flag.
    /// </summary>
    public bool GiveInstagramReward()
    {
        if ( !IsFollowInstagramRewarded )
        {
            this.GiveReward( rewardVars.followReward );

            AnalyticsManager.SendResourceEvent( AnalyticsManager.ResourceFlowType.Source
                , "Pearl"
                , rewardVars.followReward.GetRewardAmount(), "PlayerReward", "FollowInstagram" );

            IsFollowInstagramRewarded = true;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Same once-only pattern as GiveFacebookReward, with its own flag.
    /// </summary>
    public bool GiveYoutubeReward()
    {
        if ( !IsFollowYoutubeRewarded )
        {
            this.GiveReward( rewardVars.followReward );

            AnalyticsManager.SendResourceEvent( AnalyticsManager.ResourceFlowType.Source
                , "Pearl"
                , rewardVars.followReward.GetRewardAmount(), "PlayerReward", "FollowYoutube" );

            IsFollowYoutubeRewarded = true;

            return true;
        }
        return false;
    }

    /// <summary>
    /// No once-only guard: each call grants the rate reward again.
    /// </summary>
    public void GiveRateAppReward()
    {
        this.GiveReward( rewardVars.rateReward );

        AnalyticsManager.SendResourceEvent( AnalyticsManager.ResourceFlowType.Source
            , "Pearl"
            , rewardVars.rateReward.GetRewardAmount(), "PlayerReward", "RateApp" );
    }

    public string GetSaveGameData()
    {
        RewardManagerSaveData saveData = new RewardManagerSaveData();

		saveData.Facebook = IsFollowFacebookRewarded;
		saveData.Twitter = IsFollowTwitterRewarded;
		saveData.Instagram = IsFollowInstagramRewarded;
		saveData.Youtube = IsFollowYoutubeRewarded;

        // Stored through the getter, so a value picked up from PlayerPrefs is saved as well.
        saveData.Rate = HasAskedForRating;

        return JsonConvert.SerializeObject( saveData );
    }

    public void LoadSaveGameData( int versionNumber, string dataString )
    {
        RewardManagerSaveData saveData = JsonConvert.DeserializeObject<RewardManagerSaveData>( dataString );

        IsFollowFacebookRewarded = saveData.Facebook;
        IsFollowTwitterRewarded = saveData.Twitter;
        IsFollowInstagramRewarded = saveData.Instagram;
        IsFollowYoutubeRewarded = saveData.Youtube;
        // Goes through the setter, which writes only the cached flag; if it restores false, the
        // getter can still turn it true from PlayerPrefs.
        HasAskedForRating = saveData.Rate;
    }
}


/// <summary>
/// Record returned by GiveReward, holding the item's type and the amount read from it.
/// </summary>
public class RewardData
{
    public RewardItemData.RewardType type;
    public int amount;
}

public class GoldRewardData : RewardData
{
    /// <summary>
    /// Gold actually added, after the percentage, rounding and minimum of 1.
    /// </summary>
    public BigNumber goldAmount;
}

public class CrystalRewardData : RewardData
{
    /// <summary>
    /// Crystals granted; for set rewards, one entry per crystal per set.
    /// </summary>
    public CrystalData[] crystalDataList;
}
