/*
 * Tracks the local player's part in a server-run tournament stored in Parse: it learns the join
 * window, joins a room through a cloud function, uploads progress, pulls the room's ranking and
 * keeps trophies and tier. Public entry points check connectivity, login and busy flags, then
 * start coroutines that poll a Parse task each frame against a timeout and report a ServerResult
 * through a callback. The fetched room and room-player rows supply the tournament and per-player
 * end times, which Update turns into a status each frame and raises events on change. Progress
 * that cannot be sent is held in PendingUploadProgress and resent later, and the id, held value,
 * status, tier and trophies travel through the save-game system as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Parse;
using UnityEngine;

/// <summary>
/// Singleton that also registers itself with SaveGameSystem in init, so its state is written and
/// restored under the "Tournament" key.
/// </summary>
public class TournamentManager : MonoSingleton<TournamentManager>, ISaveGameDataHandler
{
    public const int MAX_UPLOAD_GAP = 50;
    
    /// <summary>
    /// Number of attempts each join, room lookup, room-player lookup and room refresh makes before
    /// giving up.
    /// </summary>
    private const int AUTO_RETRY_COUNT = 3;

    public int defaultMaxPlayersPerRoom;

    /// <summary>
    /// Ordered tier progression: index 0 is the default tier, GetNextTierSettings steps to the
    /// following entry, and ConvertFromOldTier expects minimumTrophies to rise along the array.
    /// </summary>
    public TournamentTierSettings[] tiers;

    /// <summary>
    /// Every tier that can be looked up by number; init copies these into allTiersDictionary, so
    /// two entries with the same tier number make Dictionary.Add throw.
    /// </summary>
    public TournamentTierSettings[] allTiers;

    /// <summary>
    /// Parse row for the current user in the joined room; its joinRoomTime sets the player's end
    /// time and its ObjectId is what progress uploads target.
    /// </summary>
    private ParseObject tournamentRoomPlayer;

    /// <summary>
    /// Parse row for the joined room; the end time and date properties read it and fall back to
    /// DateTime.MaxValue while it is null.
    /// </summary>
    private ParseObject tournamentRoom;

    /// <summary>
    /// Empty string means no room; JoinTournamentCoroutine sets it and ResetTournament clears it.
    /// </summary>
    private string _tournamentId = string.Empty;

    /// <summary>
    /// Busy flags: each stops a second request of the same kind from starting while one runs, and
    /// is cleared when its coroutine finishes.
    /// </summary>
    private bool isUploadInProgress;

    private bool isRetrieveInProgress;

    private bool isCheckingTimeForTournament;

    private bool isGettingTournamentRoomPlayer;

    private bool isGettingTournamentRoom;

    private int playerTier;

    /// <summary>
    /// Counts trophy additions since the ObscuredInt key was last re-randomised; AddTrophy resets
    /// it on every fifth addition.
    /// </summary>
    private int trophiesSetCount;

    /// <summary>
    /// Held as an ObscuredInt so the value sits encrypted in memory; PlayerTrophies and the save
    /// data cast it back to int.
    /// </summary>
    private ObscuredInt trophies = 0;

    private Dictionary<int, TournamentTierSettings> allTiersDictionary = new Dictionary<int, TournamentTierSettings>();

    /// <summary>
    /// Latest room ranking, highest progress first, rebuilt on each successful retrieval.
    /// </summary>
    private List<TournamentRankingData> rankingDataList = new List<TournamentRankingData>();

    /// <summary>
    /// The player's ranking entry and its immediate neighbours, copied out of rankingDataList.
    /// </summary>
    private List<TournamentRankingData> adjacentRankingDataList = new List<TournamentRankingData>();

    /// <summary>
    /// Position of the current user's row in rankingDataList from the last retrieval.
    /// </summary>
    private int playerCurrentRankingIndex;

    /// <summary>
    /// Defaults put the end at MinValue and the start at MaxValue, so IsTournamentAvailableForJoin
    /// stays false until server times arrive.
    /// </summary>
    private DateTime tournamentJoinEndTime = DateTime.MinValue;

    private DateTime tournamentJoinStartTime = DateTime.MaxValue;

    /// <summary>
    /// Set to the user's room join time plus 24 hours; null until the room-player row is read or a
    /// save is loaded.
    /// </summary>
    private DateTime? _tournamentPlayerEndTime;

    public event Action OnJoinTournament;

    public event Action OnLeaveTournament;

    /// <summary>
    /// Raised after a successful join-window refresh, after that call's callback.
    /// </summary>
    public event Action OnTournamentTimeUpdated;

    /// <summary>
    /// Raised by Update once per transition into PlayerEnded; OnTournamentEnded likewise fires once
    /// per transition into TournamentEnded.
    /// </summary>
    public event Action OnPlayerTournamentEnded;

    public event Action OnTournamentEnded;

    /// <summary>
    /// Raised after each successful ranking retrieval, after the callback.
    /// </summary>
    public event Action OnRankingUpdated;

    /// <summary>
    /// True only when the user has joined and Update last judged the room InProgress; PlayerEnded
    /// and TournamentEnded both make it false.
    /// </summary>
    public bool IsPlayerTournamentActive
    {
        get
        {
            if ((CurrentPlayerStatus == PlayerStatus.Joined) && (CurrentTournamentStatus == TournamentStatus.InProgress))
            {
                return true;
            }
            
            return false;
        }
    }

    /// <summary>
    /// Also written by SetJoinedTournament, LeaveTournament, ResetTournament and save loading;
    /// joining a room on the server does not set it by itself.
    /// </summary>
    public PlayerStatus CurrentPlayerStatus { get; set; }

    /// <summary>
    /// Written only by Update, which derives it each frame from the room id and server time.
    /// </summary>
    public TournamentStatus CurrentTournamentStatus { get; private set; }

    public List<TournamentRankingData> RankingsList
    {
        get
        {
            return rankingDataList;
        }
    }

    public List<TournamentRankingData> AdjacentRankingList
    {
        get
        {
            return adjacentRankingDataList;
        }
    }

    public int PlayerCurrentRankingIndex
    {
        get
        {
            return playerCurrentRankingIndex;
        }
    }

    /// <summary>
    /// Server UTC time of the last successful ranking retrieval; null until one completes.
    /// </summary>
    public DateTime? LastRankingUpdateTime { get; private set; }

    public DateTime TournamentJoinEndTime
    {
        get
        {
            return tournamentJoinEndTime;
        }
    }

    public DateTime TournamentJoinStartTime
    {
        get
        {
            return tournamentJoinStartTime;
        }
    }

    /// <summary>
    /// Both ends are inclusive: with start 10:00 and end 12:00 server time, it is true at exactly
    /// 10:00 and at exactly 12:00.
    /// </summary>
    public bool IsTournamentAvailableForJoin
    {
        get
        {
            if ((tournamentJoinStartTime.CompareTo(TimeManager.Instance.ServerUtcTime) <= 0) &&
                (tournamentJoinEndTime.CompareTo(TimeManager.Instance.ServerUtcTime) >= 0))
            {
                return true;
            }

            return false;
        }
    }

    public bool HasTournamentRoomId
    {
        get
        {
            return _tournamentId != string.Empty;
        }
    }

    /// <summary>
    /// Strictly after the end time; with no end time known it compares with DateTime.MinValue,
    /// which is why Update and the upload methods check HasValueForTournamentPlayerEndTime first.
    /// </summary>
    public bool HasPlayerTournamentEnded
    {
        get
        {
            return TimeManager.Instance.ServerUtcTime.CompareTo(TournamentManager.Instance.TournamentPlayerEndTime) > 0;
        }
    }

    /// <summary>
    /// TournamentEndTime is DateTime.MaxValue while the room is not loaded, so this stays false
    /// until the room row arrives.
    /// </summary>
    public bool HasTournamentEnded
    {
        get
        {
            return TimeManager.Instance.ServerUtcTime.CompareTo(TournamentManager.Instance.TournamentEndTime) > 0;
        }
    }

    public string TournamentRoomId
    {
        get
        {
            return _tournamentId;
        }
    }

    /// <summary>
    /// DateTime.MinValue when no personal end time is known.
    /// </summary>
    public DateTime TournamentPlayerEndTime
    {
        get
        {
            if (_tournamentPlayerEndTime.HasValue)
            {
                return _tournamentPlayerEndTime.Value;
            }
            return DateTime.MinValue;
        }
    }

    public DateTime TournamentEndTime
    {
        get
        {
            if ((tournamentRoom != null) &&
                tournamentRoom.TryGetValue("tournamentEndTime", out DateTime endTime))
            {
                return endTime;
            }

            return DateTime.MaxValue;
        }
    }

    /// <summary>
    /// Reads the room's tournamentDate field; DateTime.MaxValue when the room or the field is
    /// missing.
    /// </summary>
    public DateTime TournamentDate
    {
        get
        {
            if ((tournamentRoom != null) &&
                        tournamentRoom.TryGetValue("tournamentDate", out DateTime date))
            {
                return date;
            }

            return DateTime.MaxValue;
        }
    }

    public bool HasValueForTournamentPlayerEndTime
    {
        get
        {
            return _tournamentPlayerEndTime != null;
        }
    }

    /// <summary>
    /// True once the room row is loaded, even if that row lacks a tournamentEndTime field; the same
    /// holds for the date check below.
    /// </summary>
    public bool HasValueForTournamentEndTime
    {
        get
        {
            return tournamentRoom != null;
        }
    }

    public bool HasValueForTournamentDate
    {
        get
        {
            return tournamentRoom != null;
        }
    }

    /// <summary>
    /// Reports only whether Unity sees a network route, not whether Parse answers.
    /// </summary>
    public bool IsConnectionReachable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public bool IsUserLoggedIn
    {
        get
        {
            return ParseUser.CurrentUser != null;
        }
    }

    /// <summary>
    /// Highest progress still waiting to be sent; only a null assignment lowers it.
    /// </summary>
    public ObscuredInt? PendingUploadProgress
    {
        get
        {
            return pendingUploadProgress;
        }
        
        // Keeps the larger of the held and new values: with 120 held, setting 100 keeps 120 and
        // setting 150 stores 150; assigning null clears it.
        private set
        {
            if (pendingUploadProgress != null && value != null)
            {
                if ((int)pendingUploadProgress.Value < (int)value.Value)
                {
                    pendingUploadProgress = value;
                }
            }
            else
            {
                pendingUploadProgress = value;
            }
        }
    }

    /// <summary>
    /// Backing field; ResetTournament and LoadSaveGameData write it directly, bypassing the
    /// larger-value rule.
    /// </summary>
    private ObscuredInt? pendingUploadProgress;

    public bool HasPendingUploadProgress
    {
        get
        {
            return pendingUploadProgress != null;
        }
    }

    /// <summary>
    /// Largest progress known to be on the server: set to the starting progress on join, raised
    /// after a successful upload and by the current user's ranking row.
    /// </summary>
    public int HighestUploadedProgress { get; private set; }

    public bool IsRetrieveInProgress
    {
        get
        {
            return isRetrieveInProgress;
        }
    }

    public bool IsUploadInProgress
    {
        get
        {
            return isUploadInProgress;
        }
    }

    public int PlayerTier
    {
        get
        {
            return playerTier;
        }
    }

    public int PlayerTrophies
    {
        get
        {
            return (int)trophies;
        }
    }

    /// <summary>
    /// Sets the default tier, which LoadSaveGameData may later overwrite, builds the tier lookup
    /// and then registers for save and load.
    /// </summary>
    protected override void init()
    {
        base.init();

        LastRankingUpdateTime = null;
        CurrentPlayerStatus = PlayerStatus.NotJoined;

        playerTier = GetDefaultTierSettings().tier;
        for (int i = 0; i < allTiers.Length; i++)
        {
            allTiersDictionary.Add(allTiers[i].tier, allTiers[i]);
        }

        SaveGameSystem.Instance.RegisterSaveGameData("Tournament", this);
    }

    /// <summary>
    /// Restores server state for a room id loaded from a save: the room-player row first, then the
    /// room, each only when not yet cached, and finally refreshes the join window. Offline it does
    /// nothing.
    /// </summary>
    public IEnumerator LoadAsyncCoroutine()
    {
        if (IsConnectionReachable)
        {
            if (HasTournamentRoomId)
            {
                if (tournamentRoomPlayer == null)
                {
                    yield return StartCoroutine(GetTournamentRoomPlayer(_tournamentId));
                }

                if (tournamentRoom == null)
                {
                    yield return StartCoroutine(GetTournamentRoom(_tournamentId));
                }
            }

            // Starts the coroutine directly rather than through CheckTimeLeftToJoinTournament, so
            // no callback is given and the busy-flag check is skipped.
            yield return StartCoroutine(CheckTimeLeftToJoinTournamentCoroutine());
        }
    }

    /// <summary>
    /// Derives CurrentTournamentStatus every frame in priority order: no room id gives NotStarted;
    /// otherwise a passed personal end time gives PlayerEnded, then a passed room end time gives
    /// TournamentEnded, else InProgress. Both end checks need synced server time, so before sync a
    /// joined room reads as InProgress.
    /// </summary>
    private void Update()
    {
        if (string.IsNullOrEmpty(TournamentRoomId))
        {
            if (CurrentTournamentStatus != TournamentStatus.NotStarted)
            {
                CurrentTournamentStatus = TournamentStatus.NotStarted;
            }
        }
        else
        {
            if ((MonoSingleton<TimeManager>.Instance.IsServerTimeSync) &&
                (HasValueForTournamentPlayerEndTime) && 
                (HasPlayerTournamentEnded))
            {
                // Comparing with the current status first makes the event fire once per change
                // rather than every frame.
                if (CurrentTournamentStatus != TournamentStatus.PlayerEnded)
                {
                    CurrentTournamentStatus = TournamentStatus.PlayerEnded;
                    
                    if (OnPlayerTournamentEnded != null)
                    {
                        OnPlayerTournamentEnded();
                    }
                }
            }
            else
            {
                if ((MonoSingleton<TimeManager>.Instance.IsServerTimeSync) &&
                    (HasTournamentEnded))
                {
                    if (CurrentTournamentStatus != TournamentStatus.TournamentEnded)
                    {
                        CurrentTournamentStatus = TournamentStatus.TournamentEnded;
                        
                        if (OnTournamentEnded != null)
                        {
                            OnTournamentEnded();
                        }
                    }
                }
                else
                {
                    if (CurrentTournamentStatus != TournamentStatus.InProgress)
                    {
                        CurrentTournamentStatus = TournamentStatus.InProgress;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Offline gives NO_INTERNET and a check already running gives FAILED, both without sending a
    /// request.
    /// </summary>
    public void CheckTimeLeftToJoinTournament(Action<ServerResult> callback)
    {
        if (!IsConnectionReachable)
        {
            if (callback != null)
            {
                callback(ServerResult.NO_INTERNET);
            }

            return;
        }

        if (isCheckingTimeForTournament)
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        isCheckingTimeForTournament = true;

        StartCoroutine(CheckTimeLeftToJoinTournamentCoroutine(callback));
    }

    /// <summary>
    /// Calls the getTournamentTime2 cloud function with the platform, waits up to 10 seconds,
    /// decrypts the reply into a dictionary and turns its second offsets into absolute join start
    /// and end times. Each exit clears isCheckingTimeForTournament, and the callback is called at
    /// most once because it is nulled after use.
    /// </summary>
    private IEnumerator CheckTimeLeftToJoinTournamentCoroutine(Action<ServerResult> callback = null)
    {
        isCheckingTimeForTournament = true;

        var requestParams = new Dictionary<string, object>();
        requestParams.Add("platform", MonoSingleton<GameSettings>.Instance.Platform); 

        var task = ParseCloud.CallFunctionAsync<string>("getTournamentTime2", requestParams);

        // Polled once per frame below; on timeout the task is left running and its result ignored.
        Timeout timeout = TimeoutHelper.CreateTimeout(10);

        while (task.IsCompleted == false && timeout.HasReached == false)
        {
            yield return null;
        }

        try
        {
            if ((task.IsFaulted == true) || (task.IsCanceled == true) || (timeout.HasReached == true))
            {
                if (callback != null)
                {
                    callback(ServerResult.FAILED);
                    callback = null;
                }

                if ((task.IsFaulted == true) || (task.IsCanceled == true))
                {
                    // Only the first inner exception's message is logged.
                    Debug.LogWarning("CheckTimeLeftToJoinTournamentCoroutine Error " + task.Exception.InnerExceptions[0].Message);
                }

                isCheckingTimeForTournament = false;
                yield break;
            }

            var result = SecureUtils.DecryptDictionary(task.Result);
            if (result.ContainsKey("statusCode"))
            {
                var statusCode = (ServerResult)Convert.ToInt64(result["statusCode"]);
                if (statusCode == ServerResult.SUCCESS)
                {
                    // Offsets are seconds from now on the server clock: 3600 puts the start one
                    // hour after the current ServerUtcTime. A missing key leaves the earlier time
                    // in place.
                    if (result.ContainsKey("tournamentJoinStartTimeInSeconds"))
                    {
                        tournamentJoinStartTime = MonoSingleton<TimeManager>.Instance.ServerUtcTime.AddSeconds(
                            Convert.ToDouble(result["tournamentJoinStartTimeInSeconds"]));
                    }
                    
                    if (result.ContainsKey("tournamentJoinEndTimeInSeconds"))
                    {
                        tournamentJoinEndTime = MonoSingleton<TimeManager>.Instance.ServerUtcTime.AddSeconds(
                            Convert.ToDouble(result["tournamentJoinEndTimeInSeconds"]));
                    }
                }
                else
                {
                    // Any other status code, such as FEATURE_NOT_AVAILABLE, goes straight to the
                    // caller and the times stay unchanged.
                    if (callback != null)
                    {
                        callback(statusCode);
                        callback = null;
                    }

                    isCheckingTimeForTournament = false;
                    yield break;
                }
            }
            else
            {
                // A reply without statusCode counts as FAILED.
                if (callback != null)
                {
                    callback(ServerResult.FAILED);
                    callback = null;
                }

                isCheckingTimeForTournament = false;
                yield break;
            }

            if (callback != null)
            {
                callback(ServerResult.SUCCESS);
                callback = null;
            }

            if (OnTournamentTimeUpdated != null)
            {
                OnTournamentTimeUpdated();
            }

            isCheckingTimeForTournament = false;
        }
        catch (Exception)
        {
            // Any exception while reading the reply, such as a value Convert cannot handle,
            // reports FAILED and clears the busy flag.
            if (callback != null)
            {
                callback(ServerResult.FAILED);
                callback = null;
            }

            isCheckingTimeForTournament = false;
        }
    }

    /// <summary>
    /// Values the cloud functions return as statusCode: by implicit numbering SERVER_ERROR is 0,
    /// SUCCESS 1, FAILED 2, NO_INTERNET 3 and UPLOAD_IN_PROGRESS 4; the negative and 4xx values are
    /// set explicitly.
    /// </summary>
    public enum ServerResult
    {
        NONE = -2,
        CHEATER = -1,
        /// <summary>
        /// JoinTournamentCoroutine treats this status as worth another try.
        /// </summary>
        SERVER_ERROR,
        SUCCESS,
        FAILED,
        NO_INTERNET,
        UPLOAD_IN_PROGRESS,
        FEATURE_NOT_AVAILABLE = 401,
        VERSION_MISMATCH = 402
    }

    /// <summary>
    /// Joins a room on the server. A user who is not logged in is first signed in anonymously, and
    /// a failed sign-in reports FAILED. It does not set CurrentPlayerStatus; SetJoinedTournament
    /// does that.
    /// </summary>
    public void JoinTournament(int prestigeLevel, string playerName, int startingProgress, List<string> cheatAttempts,
        Action<ServerResult> callback)
    {
        if (!IsConnectionReachable)
        {
            if (callback != null)
            {
                callback(ServerResult.NO_INTERNET);
            }

            return;
        }

        if (!IsUserLoggedIn)
        {
            MonoSingleton<CloudSaveManager>.Instance.SignInAsAnonymous((result) =>
            {
                if (result == CloudSaveManager.CloudResult.SUCCESS)
                {
                    StartCoroutine(JoinTournamentCoroutine(prestigeLevel, playerName, startingProgress, cheatAttempts, callback));
                }
                else
                {
                    if (callback != null)
                    {
                        callback(ServerResult.FAILED);
                        callback = null;
                    }
                }
            });
        }
        else
        {
            StartCoroutine(JoinTournamentCoroutine(prestigeLevel, playerName, startingProgress, cheatAttempts, callback));
        }
    }

    /// <summary>
    /// Sends the player's details, encrypted, to joinTournamentEnc2 up to three times with a
    /// 60-second limit each. An empty reply, a reply without statusCode, a SERVER_ERROR, or a
    /// success without tournamentRoomId uses up a try; a fault, timeout, exception or any other
    /// status ends the join at once. With a room id it switches to the new room, loads its rows,
    /// reports SUCCESS and then pulls rankings.
    /// </summary>
    private IEnumerator JoinTournamentCoroutine(int prestigeLevel, string playerName, int startingProgress,
        List<string> cheatAttempts, Action<ServerResult> callback)
    {
        var requestParams = new Dictionary<string, object>();
        requestParams.Add("prestigeLevel", prestigeLevel);
        requestParams.Add("playerName", playerName);
        requestParams.Add("startingProgress", startingProgress);
        requestParams.Add("cheatAttempts", cheatAttempts);
        requestParams.Add("platform", MonoSingleton<GameSettings>.Instance.Platform);
        requestParams.Add("currency", PlayerSystem.Instance.Gems);
        requestParams.Add("keyhash", PluginAgent.Instance.getAPKKeyHash().Trim());
        requestParams.Add("gameVersionCode", MonoSingleton<GameVersion>.Instance.GetVersionCode());
        requestParams.Add("trophies", (int)trophies);
        int tryCount = 0;
        var joinedTournamentId = string.Empty;
        while (tryCount < AUTO_RETRY_COUNT)
        {
            tryCount++;
            // Unlike the lookup retries, a timeout here ends the join instead of trying again.
            Timeout timeout = TimeoutHelper.CreateTimeout(60);
            var task = ParseCloud.CallFunctionAsync<string>("joinTournamentEnc2", SecureUtils.EncryptCloudCodeParams(requestParams));
            while (task.IsCompleted == false && timeout.HasReached == false)
            {
                yield return null;
            }

            try
            {
                if ((task.IsFaulted == true) || (task.IsCanceled == true) || (timeout.HasReached == true))
                {
                    if (callback != null)
                    {
                        callback(ServerResult.FAILED);
                        callback = null;
                    }

                    if ((task.IsFaulted == true) || (task.IsCanceled == true))
                    {
                        Debug.LogWarning("JoinTournamentCoroutine Error " + task.Exception.InnerExceptions[0].Message);
                    }

                    yield break;
                }

                if (String.IsNullOrEmpty(task.Result))
                {
                    continue;
                }

                var result = SecureUtils.DecryptDictionary(task.Result);
                if (result.ContainsKey("statusCode"))
                {
                    // The decoded value must be boxed as a long, or this unboxing throws and the
                    // catch reports FAILED.
                    var statusCode = (ServerResult)(long)result["statusCode"];
                    if (statusCode == ServerResult.SUCCESS)
                    {
                        if (result.ContainsKey("tournamentRoomId"))
                        {
                            joinedTournamentId = (string)result["tournamentRoomId"];
                            break;
                        }
                    }
                    else
                    {
                        if (statusCode == ServerResult.SERVER_ERROR)
                        {
                            continue;
                        }
                        
                        if (callback != null)
                        {
                            callback(statusCode);
                            callback = null;
                        }

                        yield break;
                    }
                }
            }
            catch (Exception)
            {
                if (callback != null)
                {
                    callback(ServerResult.FAILED);
                    callback = null;
                }
                yield break;
            }
        }

        if (joinedTournamentId != string.Empty)
        {
            // Drops cached rows and the end time from any earlier room so the lookups below fetch
            // the new room's data.
            tournamentRoomPlayer = null;
            tournamentRoom = null;
            _tournamentPlayerEndTime = null;

            _tournamentId = joinedTournamentId;
            // startingProgress was sent with the join request, so it counts as already uploaded.
            HighestUploadedProgress = startingProgress;

            // Room first, then room player; either lookup can come back empty and SUCCESS is still
            // reported.
            yield return StartCoroutine(GetTournamentRoom(joinedTournamentId));
            yield return StartCoroutine(GetTournamentRoomPlayer(joinedTournamentId));

            if (callback != null)
            {
                callback(ServerResult.SUCCESS);
                callback = null;
            }

            // Started without waiting; false skips the room refresh since the room was just
            // loaded, and no callback or busy flag is involved.
            StartCoroutine(RetrieveTournamentRoomPlayersRankingInternal(_tournamentId, false));
        }
        else
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
                callback = null;
            }
        }
    }

    /// <summary>
    /// Resends the held PendingUploadProgress after checks like UpdateTournamentRoomPlayer's, in a
    /// different order and without holding anything new. A missing end time or unsynced clock
    /// starts a fetch or sync and fails this call so it can be tried later; an ended player drops
    /// the held value; nothing held reports SUCCESS at once.
    /// </summary>
    public void RetryUpdateTournamentRoomPlayer(string tournamentRoomId, string playerName, int prestigeLevel, Action<ServerResult> callback)
    {
        if (!IsConnectionReachable)
        {
            if (callback != null)
            {
                callback(ServerResult.NO_INTERNET);
            }

            return;
        }

        if (CurrentPlayerStatus != PlayerStatus.Joined)
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (!HasValueForTournamentPlayerEndTime)
        {
            StartCoroutine(GetTournamentRoomPlayer(TournamentRoomId));

            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (!MonoSingleton<TimeManager>.Instance.IsServerTimeSync)
        {
            MonoSingleton<TimeManager>.Instance.SyncServerTime();

            if (callback != null)
            {
                callback(ServerResult.NO_INTERNET);
            }

            return;
        }

        if (HasPlayerTournamentEnded)
        {
            PendingUploadProgress = null;
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }
            return;
        }

        if (!IsUserLoggedIn)
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (isUploadInProgress)
        {
            if (callback != null)
            {
                callback(ServerResult.UPLOAD_IN_PROGRESS);
            }

            return;
        }

        var progress = PendingUploadProgress;
        if (progress == null)
        {
            if (callback != null)
            {
                callback(ServerResult.SUCCESS);
            }

            return;
        }

        isUploadInProgress = true;

        StartCoroutine(UpdateTournamentRoomPlayerInternal(tournamentRoomId, (int)PendingUploadProgress.Value, playerName, prestigeLevel, callback));
    }

    /// <summary>
    /// Uploads a new progress value for the joined room. Each check that stops the upload, except a
    /// non-joined status or an ended player, holds the value in PendingUploadProgress for a later
    /// retry. Connectivity is tested after the end-time checks, so an unknown end time starts a
    /// room-player fetch even offline.
    /// </summary>
    public void UpdateTournamentRoomPlayer(string tournamentRoomId, int progress, string playerName, int prestigeLevel, Action<ServerResult> callback)
    {
        if (CurrentPlayerStatus != PlayerStatus.Joined)
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (!HasValueForTournamentPlayerEndTime)
        {
            PendingUploadProgress = progress;
            StartCoroutine(GetTournamentRoomPlayer(TournamentRoomId));

            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (!MonoSingleton<TimeManager>.Instance.IsServerTimeSync)
        {
            PendingUploadProgress = progress;
            MonoSingleton<TimeManager>.Instance.SyncServerTime();

            if (callback != null)
            {
                callback(ServerResult.NO_INTERNET);
            }

            return;
        }

        // Progress after the player's end time is neither sent nor held.
        if (HasPlayerTournamentEnded)
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (!IsConnectionReachable)
        {
            PendingUploadProgress = progress;
            if (callback != null)
            {
                callback(ServerResult.NO_INTERNET);
            }

            return;
        }
        
        if (!IsUserLoggedIn)
        {
            PendingUploadProgress = progress;
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (isUploadInProgress)
        {
            PendingUploadProgress = progress;
            if (callback != null)
            {
                callback(ServerResult.UPLOAD_IN_PROGRESS);
            }

            return;
        }

        isUploadInProgress = true;

        StartCoroutine(UpdateTournamentRoomPlayerInternal(tournamentRoomId, progress, playerName, prestigeLevel, callback));
    }

    /// <summary>
    /// Makes sure the room-player row is loaded, then sends progress with the player's name,
    /// prestige and gems to updateTournamentRoomPlayerEnc with a 15-second limit. Any failure holds
    /// the value for a later retry.
    /// </summary>
    private IEnumerator UpdateTournamentRoomPlayerInternal(string tournamentRoomId, int progress, string playerName, int prestigeLevel, Action<ServerResult> callback)
    {
        if (tournamentRoomPlayer == null)
        {
            // If another lookup is already running this returns at once, so the row can still be
            // null afterwards and the upload fails with the value held.
            yield return StartCoroutine(GetTournamentRoomPlayer(tournamentRoomId));
            if(tournamentRoomPlayer == null)
            {
                isUploadInProgress = false;
                PendingUploadProgress = progress;

                if (callback != null)
                {
                    callback(ServerResult.FAILED);
                    callback = null;
                }

                yield break;
            }
        }

        if (tournamentRoomPlayer != null)
        {
            var requestParams = new Dictionary<string, object>();
            requestParams.Add("tournamentRoomPlayerId", tournamentRoomPlayer.ObjectId);
            requestParams.Add("playerName", playerName);
            requestParams.Add("prestigeLevel", prestigeLevel);
            requestParams.Add("currency", PlayerSystem.Instance.Gems);            
            requestParams.Add("progress", progress);

            var task = ParseCloud.CallFunctionAsync<bool>("updateTournamentRoomPlayerEnc", SecureUtils.EncryptCloudCodeParams(requestParams));

            Timeout timeout = TimeoutHelper.CreateTimeout(15);

            while (task.IsCompleted == false && timeout.HasReached == false)
            {
                yield return null;
            }

            // Cleared before the result is examined, so the Retry call below passes its busy
            // check.
            isUploadInProgress = false;

            if ((task.IsFaulted == true) || (task.IsCanceled == true) || (timeout.HasReached == true))
            {
                // Cache Progress if Failed
                PendingUploadProgress = progress;

                if (callback != null)
                {
                    callback(ServerResult.FAILED);
                    callback = null;
                }

                yield break;
            }

            // The returned bool is not inspected; any call that completes without fault counts as
            // uploaded.
            if (HighestUploadedProgress < progress)
            {
                HighestUploadedProgress = progress;
            }

            // A higher value held while this upload ran is sent next through Retry with the same
            // callback, so the caller hears only the outcome of the last upload. Example: sending
            // 100 while 130 was held leads to a second upload of 130; with 100 or less held the
            // value is cleared.
            if ((PendingUploadProgress != null) && (progress < (int)PendingUploadProgress.Value))
            {
                RetryUpdateTournamentRoomPlayer(tournamentRoomId, playerName, prestigeLevel, callback);
            }
            else
            {
                PendingUploadProgress = null;
                if (callback != null)
                {
                    callback(ServerResult.SUCCESS);
                    callback = null;
                }
            }
        }
        else
        {
            isUploadInProgress = false;
            PendingUploadProgress = progress;

            if (callback != null)
            {
                callback(ServerResult.FAILED);
                callback = null;
            }
        }
    }

    /// <summary>
    /// Looks up the current user's row in the room, up to three tries of 10 seconds each, stopping
    /// once the row is known. A second call while one runs returns at once without waiting. A fault
    /// or a missing row uses up a try; a found row also sets the personal end time, so a join at
    /// 08:00 UTC ends at 08:00 UTC the next day.
    /// </summary>
    private IEnumerator GetTournamentRoomPlayer(string tournamentRoomId)
    {
        if (isGettingTournamentRoomPlayer)
        {
            yield break;
        }

        isGettingTournamentRoomPlayer = true;
        int retryCount = 0;
        var query = ParseObject.GetQuery("TournamentRoomPlayers")
            .WhereEqualTo("tournamentRoom", ParseObject.CreateWithoutData("TournamentRooms", tournamentRoomId))
            .WhereEqualTo("user", ParseUser.CurrentUser);

        // Does nothing when the row is already cached.
        while (tournamentRoomPlayer == null && retryCount++ < AUTO_RETRY_COUNT)
        {
            var task = query.FirstOrDefaultAsync();

            var timeout = TimeoutHelper.CreateTimeout(10);

            while (task.IsCompleted == false && timeout.HasReached == false)
            {
                yield return null;
            }

            if ((task.IsFaulted == true) || (task.IsCanceled == true))
            {
                Debug.LogWarningFormat("GetTournamentRoomPlayer Error {0}", task.Exception.InnerExceptions[0].Message);
            }
            else if (timeout.HasReached)
            {
                continue;
            }
            else if (task.Result != null)
            {
                tournamentRoomPlayer = task.Result;
                if (tournamentRoomPlayer != null && tournamentRoomPlayer.TryGetValue("joinRoomTime", out DateTime joinTime))
                {
                    _tournamentPlayerEndTime = joinTime.AddHours(24);
                }
            }
        }

        isGettingTournamentRoomPlayer = false;
    }

    /// <summary>
    /// Loads the room row by object id under the same retry, timeout and single-runner rules as
    /// GetTournamentRoomPlayer; a cached room skips the request.
    /// </summary>
    private IEnumerator GetTournamentRoom(string tournamentRoomId)
    {
        if (isGettingTournamentRoom)
        {
            yield break;
        }

        isGettingTournamentRoom = true;
        int retryCount = 0;
        while (tournamentRoom == null && retryCount++ < AUTO_RETRY_COUNT)
        {
            var task = ParseObject.GetQuery("TournamentRooms").GetAsync(tournamentRoomId);
            var timeout = TimeoutHelper.CreateTimeout(10);

            while (task.IsCompleted == false && timeout.HasReached == false)
            {
                yield return null;
            }

            if ((task.IsFaulted == true) || (task.IsCanceled == true))
            {
                Debug.LogWarningFormat("GetTournamentRoom Error {0}", task.Exception.InnerExceptions[0].Message);
            }
            else if (timeout.HasReached)
            {
                continue;
            }
            else if (task.Result != null)
            {
                tournamentRoom = task.Result;
            }
        }

        isGettingTournamentRoom = false;
    }

    /// <summary>
    /// Refreshes an already loaded room in place so its end time and date are current; with no room
    /// yet it defers to GetTournamentRoom. A fault stops at once, while a timeout tries again, up
    /// to three attempts in all.
    /// </summary>
    private IEnumerator FetchTournamentRoom()
    {
        if (tournamentRoom == null)
        {
            yield return StartCoroutine(GetTournamentRoom(_tournamentId));
            yield break;
        }

        int retryCount = 0;
        bool isTaskSuccess = false;
        while (!isTaskSuccess && retryCount++ < AUTO_RETRY_COUNT)
        {
            var task = tournamentRoom.FetchAsync();
            var timeout = TimeoutHelper.CreateTimeout(10);

            while (task.IsCompleted == false && timeout.HasReached == false)
            {
                yield return null;
            }

            if ((task.IsFaulted == true) || (task.IsCanceled == true))
            {
                Debug.LogWarningFormat("FetchTournamentRoom Error {0}", task.Exception.InnerExceptions[0].Message);
                yield break;
            }
            else if (timeout.HasReached)
            {
                continue;
            }

            isTaskSuccess = true;
        }
    }

    /// <summary>
    /// Offline, signed out or already retrieving each fail without a request; otherwise it claims
    /// the busy flag and also refreshes the room afterwards.
    /// </summary>
    public void RetrieveTournamentRoomPlayersRanking(string tournamentRoomId, Action<ServerResult> callback)
    {
        if (!IsConnectionReachable)
        {
            if (callback != null)
            {
                callback(ServerResult.NO_INTERNET);
            }

            return;
        }

        if (!IsUserLoggedIn)
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        if (isRetrieveInProgress)
        {
            if (callback != null)
            {
                callback(ServerResult.FAILED);
            }

            return;
        }

        isRetrieveInProgress = true;

        StartCoroutine(RetrieveTournamentRoomPlayersRankingInternal(tournamentRoomId, true, callback));
    }

    /// <summary>
    /// Queries rows in the room that are either the current user's or not ghosts, highest progress
    /// first and at most 200, then rebuilds rankingDataList with shared ranks for ties. It records
    /// the user's position and raises HighestUploadedProgress from the server value, caches the
    /// neighbours, optionally refreshes the room, then reports SUCCESS and raises OnRankingUpdated.
    /// </summary>
    private IEnumerator RetrieveTournamentRoomPlayersRankingInternal(string tournamentRoomId, bool fetchRoom, Action<ServerResult> callback = null)
    {
        var subQuery1 = ParseObject.GetQuery("TournamentRoomPlayers")
                                            .WhereEqualTo("user", ParseUser.CurrentUser);

        var subQuery2 = ParseObject.GetQuery("TournamentRoomPlayers")
                                            .WhereEqualTo("isGhost", false);

        // The OR keeps the user's own row even when it is marked as a ghost.
        var query = subQuery1.Or(new[] { subQuery2 })
                            .WhereEqualTo("tournamentRoom", ParseObject.CreateWithoutData("TournamentRooms", tournamentRoomId))
                            .OrderByDescending("progress")
                            .Limit(200);

        var task = query.FindAsync();

        var timeout = TimeoutHelper.CreateTimeout(30);

        while (task.IsCompleted == false && timeout.HasReached == false)
        {
            yield return null;
        }

        if ((task.IsFaulted == true) || (task.IsCanceled == true) || (timeout.HasReached == true))
        {
            if ((task.IsFaulted == true) || (task.IsCanceled == true))
            {
                Debug.LogWarningFormat("RetrieveTournamentRoomPlayersRankingInternal Error {0}", task.Exception.InnerExceptions[0].Message);
            }

            if (callback != null)
            {
                callback(ServerResult.FAILED);
                callback = null;
            }

            isRetrieveInProgress = false;
            yield break;
        }

        var result = new List<ParseObject>(task.Result);

        // Cleared only after a successful query, so a failed retrieval keeps the previous ranking.
        rankingDataList.Clear();

        for (int i = 0; i < result.Count; i++)
        {
            ParseObject resultData = result[i];
            var rankingData = new TournamentRankingData();
            rankingData.playerName = resultData.Get<string>("playerName");
            rankingData.progress = resultData.Get<int>("progress");
            rankingData.prestigeLevel = resultData.Get<int>("prestigeLevel");
            // Competition-style ranks: progress 500, 400, 400, 300 gives ranks 1, 2, 2, 4, because
            // a tie copies the previous rank while the next row still counts its position.
            rankingData.rank = rankingDataList.Count + 1;            
            // Rows without a trophies field keep the default 0.
            if (resultData.ContainsKey("trophies"))
            {
                rankingData.trophies = resultData.Get<int>("trophies");
            }
            
            // Check if Has Same Progress as Previous Ranking
            if ((rankingDataList.Count > 0) &&
                (rankingDataList[rankingDataList.Count - 1].progress == rankingData.progress))
            {
                rankingData.rank = rankingDataList[rankingDataList.Count - 1].rank;
            }

            // A row missing its user field throws KeyNotFoundException from Get and is treated as
            // another player.
            try
            {
                if (resultData.Get<ParseObject>("user").HasSameId(ParseUser.CurrentUser))
                {
                    // Read before the Add below, so it equals this row's position in the list.
                    playerCurrentRankingIndex = rankingDataList.Count;
                    rankingData.isSamePlayer = true;

                    if (HighestUploadedProgress < rankingData.progress)
                    {
                        HighestUploadedProgress = rankingData.progress;
                    }
                }
                else
                {
                    rankingData.isSamePlayer = false;
                }
            }
            catch (KeyNotFoundException)
            {
                rankingData.isSamePlayer = false;
            }

            rankingDataList.Add(rankingData);
        }

        LastRankingUpdateTime = MonoSingleton<TimeManager>.Instance.ServerUtcTime;

        // Keeps one row on each side of the player.
        CachePlayerAdjacentRankingData(1);

        if (fetchRoom)
        {
            yield return StartCoroutine(FetchTournamentRoom());
        }

        if (callback != null)
        {
            callback(ServerResult.SUCCESS);
            callback = null;
        }

        if (OnRankingUpdated != null)
        {
            OnRankingUpdated();
        }

        // Cleared last, after the room refresh and the callbacks.
        isRetrieveInProgress = false;
    }

    /// <summary>
    /// Copies the rows from adjacentCount before to adjacentCount after the player's position,
    /// skipping positions HasIndex rejects; with a count of 1 and the player at position 0 the
    /// result holds rows 0 and 1 only.
    /// </summary>
    private void CachePlayerAdjacentRankingData(int adjacentCount)
    {
        adjacentRankingDataList.Clear();

        for (int i = -adjacentCount; i <= adjacentCount; i++)
        {
            if (rankingDataList.HasIndex(playerCurrentRankingIndex + i))
            {
                adjacentRankingDataList.Add(rankingDataList[playerCurrentRankingIndex + i]);
            }
        }
    }

    /// <summary>
    /// Marks the player as left and notifies listeners; the room id and cached rows stay, so Update
    /// keeps judging the room's status.
    /// </summary>
    public void LeaveTournament()
    {
        CurrentPlayerStatus = PlayerStatus.Left;

        if (OnLeaveTournament != null)
        {
            OnLeaveTournament();
        }
    }

    public TournamentTierSettings GetDefaultTierSettings()
    {
        return tiers[0];
    }

    public TournamentTierSettings GetCurrentTierSettings()
    {
        return GetTierSettings(playerTier);
    }

    /// <summary>
    /// Finds the player's tier in the ordered array and returns the entry after it; null when it is
    /// the last entry or when the tier appears only in allTiers.
    /// </summary>
    public TournamentTierSettings GetNextTierSettings()
    {
        for (int i = 0; i < tiers.Length; i++)
        {
            if (playerTier == tiers[i].tier && tiers.HasIndex(i + 1))
            {
                return tiers[i + 1];
            }
        }
        return null;
    }

    /// <summary>
    /// Unknown tier numbers log a warning and fall back to the first entry of tiers.
    /// </summary>
    public TournamentTierSettings GetTierSettings(int tier)
    {
        if (allTiersDictionary.ContainsKey(tier))
        {
            return allTiersDictionary[tier];
        }
        
        Debug.LogWarningFormat("Tier {0} Not Found!", tier);
        return GetDefaultTierSettings();
    }

    /// <summary>
    /// Picks the prize band for a rank, expecting at least one prize sorted by rising
    /// rankLowerBound. It returns the band before the first one whose lower bound exceeds the rank,
    /// or the last band: with bounds 1, 4 and 11, rank 5 stops at 11 and gives index 1, rank 20
    /// gives index 2. The first band's bound is never compared.
    /// </summary>
    public TournamentPrizeSettings GetPrizeSetting(int tier, int rank)
    {
        TournamentPrizeSettings[] settings = GetTierSettings(tier).prizes;

        int finalIndex = settings.Length - 1;
        for (int i = 1; i < settings.Length; i++)
        {
            TournamentPrizeSettings prize = settings[i];
            if (rank < prize.rankLowerBound)
            {
                finalIndex = i - 1;
                break;
            }
        }

        return settings[finalIndex];
    }

    /// <summary>
    /// Forgets the current room and raises OnLeaveTournament; with the id empty, Update then
    /// reports NotStarted.
    /// </summary>
    public void ResetTournament()
    {
        CurrentPlayerStatus = PlayerStatus.NotJoined;
        _tournamentId = string.Empty;
        tournamentRoomPlayer = null;
        tournamentRoom = null;
        pendingUploadProgress = null;
        HighestUploadedProgress = 0;
        rankingDataList.Clear();
        adjacentRankingDataList.Clear();

        if (OnLeaveTournament != null)
        {
            OnLeaveTournament();
        }
    }

    /// <summary>
    /// Called once a join has succeeded, since JoinTournament does not change the status itself.
    /// </summary>
    public void SetJoinedTournament()
    {
        CurrentPlayerStatus = PlayerStatus.Joined;

        if (OnJoinTournament != null)
        {
            OnJoinTournament();
        }
    }

    public void WaitForUploadInProgress(Action callback)
    {
        StartCoroutine(WaitForUploadInProgressInternal(callback));
    }

    /// <summary>
    /// Checks once per frame; when no upload is running the callback runs within the StartCoroutine
    /// call, before WaitForUploadInProgress returns.
    /// </summary>
    private IEnumerator WaitForUploadInProgressInternal(Action callback)
    {
        while (isUploadInProgress)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Adds a positive amount and reports whether the total now reaches the next tier's minimum;
    /// the tier itself changes only through IncreaseTier. Zero or negative amounts change nothing
    /// and return false.
    /// </summary>
    public bool AddTrophy(int amount)
    {
        if (amount <= 0)
        {
            return false;
        }
        
        trophies += amount;
        var nextTier = GetNextTierSettings();
        // Every fifth addition re-randomises the ObscuredInt key; the stored value stays the same.
        trophiesSetCount++;
        if (trophiesSetCount >= 5)
        {
            trophies.RandomizeCryptoKey();
            trophiesSetCount = 0;
        }
        if (nextTier != null && trophies >= nextTier.minimumTrophies)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves up one entry in the ordered array; at the top, or with a tier missing from tiers, it
    /// does nothing.
    /// </summary>
    public void IncreaseTier()
    {
        TournamentTierSettings tierSettings = GetNextTierSettings();
        if (tierSettings != null)
        {
            playerTier = tierSettings.tier;
        }
    }

    /// <summary>
    /// Runs only when the current tier number is below the default tier's: trophies are recomputed
    /// from the crystal count and accumulated skill points, and each tier whose minimum is met is
    /// taken in order. With minimums 0, 100 and 300, a total of 250 sets the second tier and stops
    /// at the third. If even the first minimum is unmet, the old tier stays. Returns whether
    /// conversion ran.
    /// </summary>
    public bool ConvertFromOldTier()
    {
        if (GetCurrentTierSettings().tier < GetDefaultTierSettings().tier)
        {
            int convertedTrophyAmount = FormulaCalculations.CalculateTrophiesConversion(
                MonoSingleton<CrystalManager>.Instance.TotalCrystalCount,
                Convert.ToInt32(MonoSingleton<StatisticsManager>.Instance.GetStatistic(StatisticsManager.AllTimeStatisticsType.AccumulatedSkillPointsCollected))
            );

            trophies = convertedTrophyAmount;
            // Check SO Tiers and update player tier to highest that is currently sustainable
            for (int i = 0; i < tiers.Length; i++)
            {
                if (trophies < tiers[i].minimumTrophies)
                {
                    break;
                }
                playerTier = tiers[i].tier;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Room rows and the join window are not saved; LoadAsyncCoroutine fetches them again, while
    /// rankings wait for the next retrieval.
    /// </summary>
    public string GetSaveGameData()
    {
        var data = new TournamentManagerSaveData()
        {
            Id = _tournamentId,
            Pending = (int?)pendingUploadProgress,
            CurrentStatus = CurrentPlayerStatus,
            Highest = HighestUploadedProgress,
            PlayerEnd = _tournamentPlayerEndTime,
            Tier = playerTier,
            Trophy = (int)trophies
        };
        return JsonConvert.SerializeObject(data);
    }

    /// <summary>
    /// versionNumber is not used, and the held upload is assigned directly, so a smaller saved
    /// value replaces a larger current one.
    /// </summary>
    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        var data = JsonConvert.DeserializeObject<TournamentManagerSaveData>(dataString);
        _tournamentId = data.Id;
        pendingUploadProgress = data.Pending;
        CurrentPlayerStatus = data.CurrentStatus;
        HighestUploadedProgress = data.Highest;
        _tournamentPlayerEndTime = data.PlayerEnd;
        playerTier = data.Tier;
        trophies = data.Trophy;
    }

    /// <summary>
    /// One ranking row; isSamePlayer marks the current user's row.
    /// </summary>
    public class TournamentRankingData
    {
        public int rank;
        public string playerName;
        public int progress;
        public int prestigeLevel;
        public bool isSamePlayer;
        public int trophies;
    }

    public enum PlayerStatus
    {
        NotJoined,
        Joined,
        Left
    }

    /// <summary>
    /// Update checks PlayerEnded before TournamentEnded, so a player whose own window has closed
    /// reports PlayerEnded even after the room ends.
    /// </summary>
    public enum TournamentStatus
    {
        NotStarted,
        InProgress,
        PlayerEnded,
        TournamentEnded
    }
}
