/*
 * Tracks in-game sales promotions: which are active, which have been completed or expired, and
 * which promotion applies to a given product id. Load first adds the locally defined pearl offer
 * pack for players with at least one prestige. It then fetches live promotions from a Parse
 * "Promotions" query; if that fails, it rebuilds them from a JSON list kept in ObscuredPrefs and
 * retries the server every 120 seconds until a fetch succeeds. Active promotions live in a list
 * and an id-keyed dictionary that AddActivePromotion and RemoveActivePromotion keep in step.
 * Completion and expiry move ids into separate lists, which AddActivePromotion then refuses. The
 * save system, registered in init, persists those id lists and the active promotions that carry
 * local state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PromotionManager : MonoSingleton<PromotionManager>, ISaveGameDataHandler
{

	#region INNER-CLASSES
	public class Promotion
	{
		/// <summary>
		/// Expired is -1, so Active is 0, the default status of a new Promotion; nothing in this
		/// class sets a promotion back to Active.
		/// </summary>
		public enum Status
		{
			Expired = -1,
			Active,
			Completed
		}

		public string id;
		public string productId;
		public DateTime endDate;
		/// <summary>
		/// When set, expireDate replaces endDate as the effective end in IsPromotionActive,
		/// GetPromotionRemainingTime and the save checks; SetPromotionExpireDate sets it only once.
		/// </summary>
		public DateTime? expireDate;
		/// <summary>
		/// True for promotions that came from the server or its cache; locally created promotions
		/// stay false, which makes GetSaveGameData keep them.
		/// </summary>
		public bool isOnline;
		/// <summary>
		/// Number of CompletePromotion calls after which the promotion counts as completed; a value
		/// of 0 completes it on the first call.
		/// </summary>
		public int maxCompleteCount;
		public int completedCount;

		public Status status;
	}

	/// <summary>
	/// Subset of a Promotion written to ObscuredPrefs as JSON after a successful server fetch and
	/// read back when a later fetch fails; completion progress and status are not part of it.
	/// </summary>
	class CachedPromotion
	{
		public string id;
		public string productId;
		public DateTime endDate;
		public int maxCompleteCount;

		/// <summary>
		/// Parameterless constructor used when JsonConvert rebuilds the cached list.
		/// </summary>
		public CachedPromotion()
		{
		}

		public CachedPromotion( Promotion promo )
		{
			id = promo.id;
			productId = promo.productId;
			endDate = promo.endDate;
			maxCompleteCount = promo.maxCompleteCount;
		}
	}
	#endregion

	const string CACHE_KEY = "CACHE_PROMO";
	/// <summary>
	/// Set once LoadPromotionsAsync has finished its first server attempt and any cache read, even
	/// while background retries are still pending.
	/// </summary>
	bool isPromotionLoaded = false;
    /// <summary>
    /// Set only by a server fetch that returned a result; while false, the cache is used and
    /// CheckLoadFromServer keeps retrying.
    /// </summary>
    bool isPromotionLoadedFromServer = false;

	Dictionary< string, Promotion > activePromotionsByPromoId = new Dictionary<string, Promotion>();
	/// <summary>
	/// Maps a product id to the first promotion registered for it; entries are never removed here,
	/// so a mapped promotion may already be completed or expired.
	/// </summary>
	Dictionary< string, Promotion > currentPromotionsByProductId = new Dictionary<string, Promotion>();

	List< Promotion > activePromotionsList = new List<Promotion>();
	List< string > completedPromotionsIdList = new List<string>();
	List< string > expiredPromotionsIdList = new List<string>();

	public bool IsPromotionLoaded { get { return isPromotionLoaded; } }

	protected override void init()
	{
		base.init();
		SaveGameSystem.Instance.RegisterSaveGameData( "Promotions", this );
	}

	/// <summary>
	/// The pearl offer pack is added before any server or cache data, so it claims its product id
	/// in currentPromotionsByProductId first.
	/// </summary>
	public void Load()
	{
		if( PlayerSystem.Instance.PrestigeCount > 0 )
		{
			CreateFirstPearlOfferPackPromotion();
		}
		StartCoroutine( LoadPromotionsAsync() );
	}

	public IEnumerator LoadPromotionsAsync()
	{
		// Load from server
		yield return StartCoroutine( LoadPromotionsFromServerAsync() );

        // Check cache data
        if ( !isPromotionLoadedFromServer )
        {
            // Fallback for a failed, timed-out or offline fetch: promotions are rebuilt from the
            // last successful fetch's cache.
            if ( ObscuredPrefs.HasKey( CACHE_KEY ) )
            {
                string promotionCache = ObscuredPrefs.GetString( CACHE_KEY );
                List< CachedPromotion > cachedPromoList = JsonConvert.DeserializeObject< List< CachedPromotion > >( promotionCache );
                // Cached entries are checked against server time when it is synced, otherwise
                // against device UTC; an entry ending at 12:00 is dropped from 12:00 on, since
                // only a later endDate passes.
                DateTime now = DateTime.UtcNow;
                if ( MonoSingleton<TimeManager>.Instance.IsServerTimeSync )
                {
                    now = MonoSingleton<TimeManager>.Instance.ServerUtcTime;
                }
                for ( int i = 0; i < cachedPromoList.Count; ++i )
                {
                    CachedPromotion cachedPromo = cachedPromoList[ i ];
                    if ( cachedPromo.endDate.CompareTo( now ) > 0 )
                    {
                        string id = cachedPromo.id;
                        Promotion promo;
                        // An id already active keeps its object and progress, and only its server
                        // fields are refreshed. AddActivePromotion skips ids already completed or
                        // expired, yet the product map can still take the new object.
                        if ( !activePromotionsByPromoId.ContainsKey( id ) )
                        {
                            promo = new Promotion();
                            promo.id = id;
                            promo.productId = cachedPromo.productId;
                            AddActivePromotion( promo );
                        }
                        else
                        {
                            promo = activePromotionsByPromoId[ id ];
                        }
                        promo.endDate = cachedPromo.endDate;
                        promo.isOnline = true;
                        promo.maxCompleteCount = cachedPromo.maxCompleteCount;
                        // Re-marks promotions that the save data lists as completed.
                        if ( completedPromotionsIdList.Contains( promo.id ) )
                        {
                            promo.status = Promotion.Status.Completed;
                        }
                        if ( !currentPromotionsByProductId.ContainsKey( promo.productId ) )
                        {
                            currentPromotionsByProductId.Add( promo.productId, promo );
                        }
                    }
                }
            }

            // Runs in the background; isPromotionLoaded is set below without waiting for it.
            StartCoroutine( CheckLoadFromServer() );
        }

		isPromotionLoaded = true;
	}

    /// <summary>
    /// Queries rows that are active, have started and have not ended by server time, and whose
    /// minVersion is at most this build's version code. It merges them into the active maps the
    /// same way the cache path does, then rewrites the cache. With no connection it returns without
    /// changing state.
    /// </summary>
    IEnumerator LoadPromotionsFromServerAsync()
    {
        // Check if connection is reachable
        if ( NetworkUtils.IsConnectionReachable() )
        {
            ParseQuery<ParseObject> query = ParseObject.GetQuery( "Promotions" );
            var task = query.WhereEqualTo( "isActive", true )
                .WhereLessThanOrEqualTo( "startDate", MonoSingleton<TimeManager>.Instance.ServerUtcTime )
                .WhereGreaterThanOrEqualTo( "endDate", MonoSingleton<TimeManager>.Instance.ServerUtcTime )
                .WhereLessThanOrEqualTo( "minVersion", MonoSingleton<GameVersion>.Instance.GetVersionCode() )
                .FindAsync();

            // Polls once per frame for at most 10 seconds; after a timeout the result is not read.
            var timeout = TimeoutHelper.CreateTimeout( 10.0f );
            while ( !task.IsCompleted && !timeout.HasReached )
            {
                yield return null;
            }

            // A timeout or cancellation fails silently; only a faulted task logs its first inner
            // exception message.
            if ( task.IsFaulted || task.IsCanceled || timeout.HasReached )
            {
                // Catch list load fail
                if ( task.IsFaulted )
                {
                    Debug.LogWarningFormat( "GetPromotionsCoroutine Error {0}", task.Exception.InnerExceptions[ 0 ].Message );
                }
            }
            else
            {
                // An empty result still counts as a successful load and overwrites the cache with
                // an empty list; a null result leaves the flag false, so retries continue.
                if ( task.Result != null )
                {
                    var data = new List<ParseObject>( task.Result );
                    List< CachedPromotion > cachedPromotionList = new List< CachedPromotion >( data.Count );
                    for ( int i = 0; i < data.Count; ++i )
                    {
                        var obj = data[i];

                        string id = obj.ObjectId;
                        Promotion promo;
                        if ( !activePromotionsByPromoId.ContainsKey( id ) )
                        {
                            promo = new Promotion();
                            promo.id = id;
                            // A missing productId becomes an empty string, so such promotions
                            // share the empty key in currentPromotionsByProductId and only the
                            // first is mapped.
                            if ( !obj.TryGetValue< string >( "productId", out promo.productId ) )
                            {
                                promo.productId = string.Empty;
                            }
                            AddActivePromotion( promo );
                        }
                        else
                        {
                            promo = activePromotionsByPromoId[ id ];
                        }
                        promo.endDate = obj.Get<DateTime>( "endDate" );
                        promo.isOnline = true;
                        promo.maxCompleteCount = obj.Get< int >( "maxCompleteCount" );
                        if ( completedPromotionsIdList.Contains( promo.id ) )
                        {
                            promo.status = Promotion.Status.Completed;
                        }
                        if ( !currentPromotionsByProductId.ContainsKey( promo.productId ) )
                        {
                            currentPromotionsByProductId.Add( promo.productId, promo );
                        }

                        // Cache data for offline load
                        CachedPromotion cachedPromo = new CachedPromotion( promo );
                        cachedPromotionList.Add( cachedPromo );
                    }
                    isPromotionLoadedFromServer = true;

                    // Cache data for offline
                    string promoString = JsonConvert.SerializeObject( cachedPromotionList );
                    // The whole cache is replaced, so promotions the server no longer returns drop
                    // out of the offline fallback.
                    ObscuredPrefs.SetString( CACHE_KEY, promoString );
                }
            }
        }
        else
        {
            yield break;
        }
    }

    /// <summary>
    /// The wait comes before each attempt, so the first retry happens 120 seconds after the failed
    /// fetch; the loop ends once a fetch sets the flag.
    /// </summary>
    IEnumerator CheckLoadFromServer()
    {
        while ( !isPromotionLoadedFromServer )
        {
            yield return new WaitForSeconds( 120 );
            yield return StartCoroutine( LoadPromotionsFromServerAsync() );
        }
    }

    /// <summary>
    /// Looks only at active promotions, so completed or expired ids return null.
    /// </summary>
    public Promotion GetPromotionByPromotionId( string promotionId )
	{
		if ( activePromotionsByPromoId.ContainsKey( promotionId ) )
		{
			return activePromotionsByPromoId[ promotionId ];
		}
		return null;
	}

	/// <summary>
	/// Can return a promotion that has since completed or expired, because the product map is never
	/// pruned.
	/// </summary>
	public Promotion GetPromotionByProductId( string productId )
	{
		if ( currentPromotionsByProductId.ContainsKey( productId ) )
		{
			return currentPromotionsByProductId[ productId ];
		}
		return null;
	}

	public bool IsPromotionCompletedOrExpired( string promotionId )
	{
		if ( expiredPromotionsIdList.Contains( promotionId ) || completedPromotionsIdList.Contains( promotionId ) )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Uses expireDate if set, else endDate. With synced server time, a past end also expires the
	/// promotion and moves it out of the active maps. Without sync it only compares against device
	/// UTC and leaves state unchanged. Example: end 12:00 and synced time 12:01 gives an expired
	/// promotion and false.
	/// </summary>
	public bool IsPromotionActive( string promotionId )
	{
		if ( activePromotionsByPromoId.ContainsKey( promotionId ) )
		{
            DateTime endDate;
            if ( activePromotionsByPromoId[ promotionId ].expireDate.HasValue )
            {
                endDate = activePromotionsByPromoId[ promotionId ].expireDate.Value;
            }
            else
            {
                endDate = activePromotionsByPromoId[ promotionId ].endDate;
            }

			if ( MonoSingleton<TimeManager>.Instance.IsServerTimeSync )
			{
                // Exactly at the end time CompareTo returns 0, so the promotion still counts as
                // active.
                if ( endDate.CompareTo( MonoSingleton<TimeManager>.Instance.ServerUtcTime ) < 0 )
				{
					ExpirePromotion( activePromotionsByPromoId[ promotionId ] );
					return false;
				}
			}
            else
            {
                if ( endDate.CompareTo( DateTime.UtcNow ) < 0 )
                {
                    return false;
                }
            }
			return true;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// Seconds from server time to the effective end, as a float; 0 for unknown or ended
    /// promotions. Example: right after a 72-hour expireDate is set, this gives about 259200.
    /// IsPromotionActive runs first and may expire the promotion as a side effect.
    /// </summary>
    public float GetPromotionRemainingTime( string promotionId )
    {
        if ( IsPromotionActive( promotionId ) )
        {
            var promo = activePromotionsByPromoId[ promotionId ];
            DateTime endDate;
            if ( promo.expireDate.HasValue )
            {
                endDate = promo.expireDate.Value;
            }
            else
            {
                endDate = promo.endDate;
            }
            return Convert.ToSingle( endDate.Subtract( MonoSingleton<TimeManager>.Instance.ServerUtcTime ).TotalSeconds );
        }
        else
        {
            return 0.0f;
        }
    }

	/// <summary>
	/// Adds only if the promotion is not already active and its id is in neither the completed nor
	/// the expired list, so a finished promotion cannot return through the server, cache or save
	/// data. It leaves currentPromotionsByProductId to the callers.
	/// </summary>
	void AddActivePromotion( Promotion promo )
	{
		if ( !activePromotionsList.Contains( promo ) && !activePromotionsByPromoId.ContainsKey( promo.id ) && !IsPromotionCompletedOrExpired( promo.id ) )
		{
			activePromotionsList.Add( promo );
			if ( !activePromotionsByPromoId.ContainsKey( promo.id ) )
			{
				activePromotionsByPromoId.Add( promo.id, promo );
			}
		}
	}

	/// <summary>
	/// Removes from both the list and the id map, and does nothing unless the promotion is in both.
	/// </summary>
	void RemoveActivePromotion( Promotion promo )
	{
		if ( activePromotionsList.Contains( promo ) && activePromotionsByPromoId.ContainsKey( promo.id ) )
		{
			if ( activePromotionsList.Contains( promo ) )
			{
				activePromotionsList.Remove( promo );
			}
			if ( activePromotionsByPromoId.ContainsKey( promo.id ) )
			{
				activePromotionsByPromoId.Remove( promo.id );
			}
		}
	}

	/// <summary>
	/// Precondition: the id must be active; the Dictionary indexer throws KeyNotFoundException
	/// otherwise.
	/// </summary>
	public void CompletePromotion( string promotionId )
	{
		CompletePromotion( activePromotionsByPromoId[ promotionId ] );
	}

	/// <summary>
	/// Counts one completion, capped at maxCompleteCount, and finishes the promotion once the cap
	/// is reached. Example: max 2 needs two calls; max 0, as on the locally created pearl pack,
	/// finishes on the first call. Finishing only happens for an active or already expired
	/// promotion. It records the id as completed and drops it from active and expired state.
	/// </summary>
	public void CompletePromotion( Promotion promo )
	{
		if ( promo.completedCount < promo.maxCompleteCount )
		{
			++promo.completedCount;
		}
		if ( promo.completedCount >= promo.maxCompleteCount )
		{
			if ( activePromotionsByPromoId.ContainsKey( promo.id ) || expiredPromotionsIdList.Contains( promo.id ) )
			{
				promo.status = Promotion.Status.Completed;
				completedPromotionsIdList.Add( promo.id );
				RemoveActivePromotion( promo );
				RemoveExpiredPromotion( promo );
			}
		}
	}

	public void ExpirePromotion( string promotionId )
	{
		if ( activePromotionsByPromoId.ContainsKey( promotionId ) )
		{
			ExpirePromotion( activePromotionsByPromoId[ promotionId ] );
		}
	}

	/// <summary>
	/// Records the id in the expired list, which then keeps AddActivePromotion from re-adding it.
	/// </summary>
	public void ExpirePromotion( Promotion promo )
	{
		promo.status = Promotion.Status.Expired;
		expiredPromotionsIdList.Add( promo.id );
		RemoveActivePromotion( promo );
	}

	public void RemoveExpiredPromotion( Promotion promo )
	{
		if ( expiredPromotionsIdList.Contains( promo.id ) )
		{
			expiredPromotionsIdList.Remove( promo.id );
		}
	}

	/// <summary>
	/// Skipped if the id is already active, completed or expired. endDate is DateTime.MaxValue, so
	/// the promotion never ends until SetPearlOfferPackPromotionExpireDate gives it an expireDate.
	/// isOnline stays false, so GetSaveGameData always keeps it.
	/// </summary>
	public void CreateFirstPearlOfferPackPromotion()
	{
		if ( !IsPromotionCompletedOrExpired( "PEARLOFFERPACK" ) && !activePromotionsByPromoId.ContainsKey( "PEARLOFFERPACK" ) )
		{
			Promotion promo = new Promotion();
			promo.id = "PEARLOFFERPACK";
			promo.productId = "com.evmevan.crabwar.bundle.pearlvaluepack";
			promo.endDate = DateTime.MaxValue;
            promo.expireDate = null;
			AddActivePromotion( promo );
			if ( !currentPromotionsByProductId.ContainsKey( promo.productId ) )
			{
				currentPromotionsByProductId.Add( promo.productId, promo );
			}
		}
	}

    /// <summary>
    /// Only the first call sets the expiry; later calls leave it unchanged whatever date they pass.
    /// </summary>
    public void SetPromotionExpireDate( Promotion promo, DateTime expireDate )
    {
        if ( !promo.expireDate.HasValue )
        {
            promo.expireDate = expireDate;
        }
    }

    /// <summary>
    /// Starts a 72-hour window from current server time, once. Precondition: the pearl offer pack
    /// must be active, since GetPromotionByPromotionId returns null otherwise and reading
    /// expireDate would throw.
    /// </summary>
    public void SetPearlOfferPackPromotionExpireDate()
    {
        var promo = GetPromotionByPromotionId( "PEARLOFFERPACK" );
        if ( !promo.expireDate.HasValue )
        {
            SetPromotionExpireDate( promo, MonoSingleton<TimeManager>.Instance.ServerUtcTime.AddHours( 72 ) );
        }
    }

	/// <summary>
	/// The product map keeps promotions after they end, so the active-list check decides whether
	/// this product's promotion still runs. Unlike IsPromotionActive, it does not compare times.
	/// </summary>
	public bool GetIsEvmevanPackPromoActive()
	{
		var promo = GetPromotionByProductId( "com.evmevan.crabwar.bundle.evmevancrab" );
		if ( promo == null )
		{
			return false;
		}
		
		if ( activePromotionsList.Contains( promo ) )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Same check as GetIsEvmevanPackPromoActive, for its own product id.
	/// </summary>
	public bool GetIsVIPPackPromoActive()
	{
		var promo = GetPromotionByProductId( "com.evmevan.crabwar.subscription.vip" );
		if ( promo == null )
		{
			return false;
		}
		
		if ( activePromotionsList.Contains( promo ) )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Expires each active promotion whose effective end is before server time, then serializes the
	/// remaining ones with the completed and expired id lists.
	/// </summary>
	public string GetSaveGameData()
	{
		PromotionManagerSaveData saveData = new PromotionManagerSaveData();

		// Promotions to expire are gathered first because ExpirePromotion removes from
		// activePromotionsList, which would shift indexes during the loop.
		List< Promotion > expiringPromotions = null;
		for ( int i = 0; i < activePromotionsList.Count; ++i )
		{
            DateTime expireDate;
            if ( activePromotionsList[i].expireDate.HasValue )
            {
                expireDate = activePromotionsList[i].expireDate.Value;
            }
            else
            {
                expireDate = activePromotionsList[i].endDate;
            }
			if ( expireDate.CompareTo( MonoSingleton<TimeManager>.Instance.ServerUtcTime ) < 0 )
			{
				if ( expiringPromotions == null )
				{
					expiringPromotions = new List<Promotion>();
				}
				expiringPromotions.Add( activePromotionsList[i] );
			}
		}
		if ( expiringPromotions != null )
		{
			for ( int i = 0; i < expiringPromotions.Count; ++i )
			{
				ExpirePromotion( expiringPromotions[i] );
			}
		}

		saveData.activePromotions = new List< Promotion >();
		for ( int i = 0; i < activePromotionsList.Count; ++i )
		{
			// Only promotions with local state are saved: those with an expireDate, those created
			// locally, or those with at least one completion. Plain server promotions are left
			// out, and the server fetch or its cache brings them back.
			if ( activePromotionsList[i].expireDate.HasValue || !activePromotionsList[i].isOnline || activePromotionsList[i].completedCount > 0 )
			{
				saveData.activePromotions.Add( activePromotionsList[i] );
			}
		}
		saveData.completedPromotions = new List< string >( completedPromotionsIdList );
		saveData.expiredPromotions = new List< string >( expiredPromotionsIdList );

		return JsonConvert.SerializeObject( saveData );
	}

	/// <summary>
	/// Replaces active, completed and expired state with the saved data. The id lists are restored
	/// first, so AddActivePromotion rejects saved promotions that are already completed or expired.
	/// A saved promotion whose effective end is before server time goes to the expired list
	/// instead. currentPromotionsByProductId is not cleared, so mappings made before this call stay
	/// and take precedence.
	/// </summary>
	public void LoadSaveGameData( int versionNumber, string dataString  )
	{
		PromotionManagerSaveData saveData = JsonConvert.DeserializeObject< PromotionManagerSaveData >( dataString );

		activePromotionsList = new List< Promotion >();
		completedPromotionsIdList = new List< string >( saveData.completedPromotions );
		expiredPromotionsIdList = new List< string >( saveData.expiredPromotions );
		activePromotionsByPromoId = new Dictionary<string, Promotion>();
		for ( int i = 0; i < saveData.activePromotions.Count; ++i )
		{
            DateTime expireDate = DateTime.UtcNow;
            if ( saveData.activePromotions[i].expireDate.HasValue )
            {
                expireDate = saveData.activePromotions[i].expireDate.Value;
            }
            else
            {
                expireDate = saveData.activePromotions[i].endDate;
            }
			if ( expireDate.CompareTo( MonoSingleton<TimeManager>.Instance.ServerUtcTime ) < 0 )
			{
				expiredPromotionsIdList.Add( saveData.activePromotions[i].id );
			}
			else
			{
				AddActivePromotion( saveData.activePromotions[i] );
				if ( !currentPromotionsByProductId.ContainsKey( saveData.activePromotions[i].productId ) )
				{
					currentPromotionsByProductId.Add( saveData.activePromotions[i].productId, saveData.activePromotions[i] );
				}
			}
		}
	}
}
