/*
 * Tests TournamentManager against a Parse backend. Tests write rooms and players as ParseObjects,
 * join through the tournament popup, and read the rankings back as screen text. Rows reopens the
 * popup so its list is read afresh, and Join uses it and then closes the popup. ClearStage taps
 * until progress changes, and ServerProgress reads the tester's own row from the server. Some
 * tests cut the connection through Application.internetReachability. Two restart with keepData:
 * true, one editing the save file and one passing edited save text, to check what tournament state
 * survives.
 */
using System;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class TournamentTests
{
    private static TournamentManager Tournament
    {
        get { return TournamentManager.Instance; }
    }

    // Opens the tournament screen from the HUD button (closing it first) and returns its ranking rows
    private static string[] Rows()
    {
        // Closing first makes the next click reopen the popup, so the rows are read fresh.
        Program.Execute("click PopUpManager/tournamentPopUp/closeButton");
        Program.Execute("click UIManager/joinTournamentButton");
        Program.Execute("wait 1");
        // Splits on '\n' and keeps the text after the first ": " of each rowText line, in screen
        // order.
        return Program.Execute("screen").Split('\n').Where(l => l.Contains("tournamentPopUp/rowText")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
    }

    // Joins through the screen's Join button and closes the screen
    private static void Join()
    {
        // Rows opens the popup so that the Join button is on screen.
        Rows();
        Program.Execute("click PopUpManager/tournamentPopUp/joinButton");
        Program.Execute("wait 1");
        Program.Execute("click PopUpManager/tournamentPopUp/closeButton");
    }

    // The server data a test puts in: a room of today and players in it
    private static ParseObject PutRoom(DateTime endTime)
    {
        // tournamentDate is today's UTC date so the game takes this as today's room; the end time
        // passed in decides whether the room has ended.
        ParseObject room = new ParseObject("TournamentRooms");
        room["tournamentDate"] = DateTime.UtcNow.Date;
        room["tournamentEndTime"] = endTime;
        // Uses the running game's platform so the room matches it.
        room["platform"] = GameSettings.Instance.Platform;
        // Wait blocks until the save finishes, so the room exists before the game queries it.
        room.SaveAsync().Wait();
        return room;
    }

    /// <summary>
    /// Adds a player row to the room: with no user it is another player, while with
    /// ParseUser.CurrentUser it is the tester's own row; joinTime defaults to now.
    /// </summary>
    private static void PutPlayer(ParseObject room, string name, int progress, ParseUser user = null, DateTime? joinTime = null)
    {
        ParseObject player = new ParseObject("TournamentRoomPlayers");
        player["tournamentRoom"] = room;
        player["playerName"] = name;
        player["progress"] = progress;
        player["prestigeLevel"] = 0;
        player["trophies"] = 0;
        player["isGhost"] = false;
        player["joinRoomTime"] = joinTime ?? DateTime.UtcNow;
        if (user != null)
        {
            player["user"] = user;
        }
        player.SaveAsync().Wait();
    }

    private static int ServerProgress()
    {
        // Reads the first row whose user is the current user, which is the tester's own row once
        // joined.
        ParseObject me = ParseObject.GetQuery("TournamentRoomPlayers").WhereEqualTo("user", ParseUser.CurrentUser).FirstOrDefaultAsync().Result;
        return me.Get<int>("progress");
    }

    private static void ClearStage()
    {
        int progress = PlayerSystem.Instance.Progress;
        // Taps and waits up to 10 rounds, stopping as soon as Progress changes; after 10 rounds it
        // returns even if nothing changed.
        for (int i = 0; i < 10 && PlayerSystem.Instance.Progress == progress; i++)
        {
            Program.Execute("tap 10");
            Program.Execute("wait 2");
        }
    }

    private static void Start()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
    }

    [Fact]
    public void SideButtonShowsJoinInsideTheWindowAndNotWithoutOne()
    {
        Start();
        // Online at the start, the server offers a join window, so the side button reads Join! and
        // is enabled.
        Assert.True(Tournament.IsTournamentAvailableForJoin);
        Assert.Contains("UIManager/joinTournamentButton/statusText: Join!", Program.Execute("screen"));
        Assert.True(UIManager.Instance.joinTournamentButton.IsEnabled);

        // Offline at the start, no join window comes from the server
        GameDriver.Start();
        // Set after Start but before the wait, so the loading that follows runs without a
        // connection.
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.Execute("wait 2");
        Assert.False(Tournament.IsTournamentAvailableForJoin);
        Assert.Contains("UIManager/joinTournamentButton/statusText: Tournament", Program.Execute("screen"));
        Assert.False(UIManager.Instance.joinTournamentButton.IsEnabled);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void JoinRanksThePlayerAmongTheRoomWithTiesAndNeighbours()
    {
        Start();
        Assert.Equal(TournamentManager.TournamentStatus.NotStarted, Tournament.CurrentTournamentStatus);
        Rows();
        Program.Execute("click PopUpManager/tournamentPopUp/joinButton");
        // A second click finds the Join button already hidden, so the join happens once.
        Assert.StartsWith("object not active", Program.Execute("click PopUpManager/tournamentPopUp/joinButton"));
        Program.Execute("wait 1");
        // Exactly one player row exists on the server after the double click.
        Assert.Single(ParseObject.GetQuery("TournamentRoomPlayers").FindAsync().Result);
        Assert.Equal(new[] { "1. Tester  1 m" }, Rows());
        Assert.Contains("UIManager/joinTournamentButton/statusText: In progress", Program.Execute("screen"));
        Assert.Equal(TournamentManager.TournamentStatus.InProgress, Tournament.CurrentTournamentStatus);
        Assert.True(Tournament.IsPlayerTournamentActive);
        // The player's own tournament lasts 24 hours from the join, measured against server time;
        // the range allows for the time spent since.
        TimeSpan left = Tournament.TournamentPlayerEndTime - TimeManager.Instance.ServerUtcTime;
        Assert.InRange(left.TotalHours, 23.9, 24);

        ParseObject room = ParseObject.CreateWithoutData("TournamentRooms", Tournament.TournamentRoomId);
        PutPlayer(room, "Pinchy", 30);
        // Shelly's progress equals the tester's, making a tie.
        PutPlayer(room, "Shelly", PlayerSystem.Instance.Progress);
        PutPlayer(room, "Krill", 0);

        // Tied players share rank 2 and the next rank is 4, not 3.
        Assert.Equal(new[] { "1. Pinchy  30 m", "2. Tester  1 m", "2. Shelly  1 m", "4. Krill  0 m" }, Rows());
        // The index is the 0-based place in RankingsList, here 1.
        Assert.Equal(1, Tournament.PlayerCurrentRankingIndex);
        Assert.True(Tournament.RankingsList[1].isSamePlayer);
        // The adjacent list holds the tester with the entries just above and below.
        Assert.Equal(new[] { "Pinchy", "Tester", "Shelly" }, Tournament.AdjacentRankingList.Select(r => r.playerName));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void ProgressIsUploadedAndKeptPendingWithoutConnection()
    {
        Start();
        Join();
        ClearStage();
        int progress = PlayerSystem.Instance.Progress;
        // The message prints the game state to help when no stage was cleared.
        Assert.True(progress > 1, "progress " + progress + " " + GameManager.Instance.CurrentGameMode + " " + Tournament.IsPlayerTournamentActive);
        // Online, the cleared stage is uploaded, so the server row and HighestUploadedProgress
        // both match local progress.
        Assert.Equal(progress, ServerProgress());
        Assert.Equal(progress, Tournament.HighestUploadedProgress);
        Assert.Equal(new[] { "1. Tester  " + progress + " m" }, Rows());
        Program.Execute("click PopUpManager/tournamentPopUp/closeButton");

        // Offline, the new progress is held as PendingUploadProgress, and the game switches to
        // Tournament_Disconnected with the reconnect button enabled.
        Application.internetReachability = NetworkReachability.NotReachable;
        ClearStage();
        Assert.True(PlayerSystem.Instance.Progress > progress);
        Assert.Equal(progress, ServerProgress());
        Assert.Equal(PlayerSystem.Instance.Progress, (int)Tournament.PendingUploadProgress.Value);
        Assert.Equal(GameManager.GameMode.Tournament_Disconnected, GameManager.Instance.CurrentGameMode);
        Assert.True(UIManager.Instance.reconnectTournamentButton.IsEnabled);

        // Reconnect while still offline: the internet-required popup
        Program.Execute("click UIManager/reconnectTournamentButton");
        Assert.Contains("The tournament needs an internet connection", Program.Execute("screen"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TournamentSurvivesARestartAndReconnectSendsThePendingProgress()
    {
        Start();
        Join();
        // Room id and end time are kept to compare after the restart.
        string roomId = Tournament.TournamentRoomId;
        DateTime endTime = Tournament.TournamentPlayerEndTime;
        Application.internetReachability = NetworkReachability.NotReachable;
        ClearStage();
        int progress = PlayerSystem.Instance.Progress;
        Driver.Quit();
        // The save of an older version, whose player is of the old tier 0
        string save = Path.Combine(Application.persistentDataPath, "savegame.txt");
        // Rewrites the save text so the escaped "Tier":1 becomes 0; the escaped quotes show that
        // the tournament data sits in the save as a JSON string inside it.
        File.WriteAllText(save, File.ReadAllText(save).Replace("\\\"Tier\\\":1", "\\\"Tier\\\":0"));

        // Room, joined status, end time and pending progress must all come back from the save.
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Assert.Equal(roomId, Tournament.TournamentRoomId);
        Assert.Equal(TournamentManager.PlayerStatus.Joined, Tournament.CurrentPlayerStatus);
        Assert.Equal(endTime, Tournament.TournamentPlayerEndTime);
        Assert.Equal(TournamentManager.TournamentStatus.InProgress, Tournament.CurrentTournamentStatus);
        Assert.Equal(progress, (int)Tournament.PendingUploadProgress.Value);
        Assert.Contains("UIManager/joinTournamentButton/statusText: In progress", Program.Execute("screen"));
        Assert.True(UIManager.Instance.reconnectTournamentButton.IsEnabled);

        // Now online, reconnect sends the pending progress, clears it and returns the game to
        // Normal mode.
        Program.Execute("click UIManager/reconnectTournamentButton");
        Program.Execute("wait 1");
        // Uses >= because play may have moved progress further since the restart.
        Assert.True(ServerProgress() >= progress);
        Assert.False(Tournament.HasPendingUploadProgress);
        Assert.Equal(GameManager.GameMode.Normal, GameManager.Instance.CurrentGameMode);
        Assert.False(UIManager.Instance.reconnectTournamentButton.IsEnabled);

        // The HUD button opens the claim of the old tier first: the trophies and tier come anew, then the tournament
        Program.Execute("click UIManager/joinTournamentButton");
        Assert.Contains("PopUpManager/tournamentClaimOldPopUp/messageText", Program.Execute("screen"));
        // Claiming raises the tier from 0 to 1 before the tournament popup opens with its time
        // left.
        Program.Execute("click PopUpManager/tournamentClaimOldPopUp/claimButton");
        Assert.Equal(1, Tournament.PlayerTier);
        Assert.Contains("PopUpManager/tournamentPopUp/timeText: Ends in", Program.Execute("screen"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void AtThePlayersEndThePrizeOfTierAndRankIsGivenAndTrophiesRaiseTheTier()
    {
        Start();
        // A room the player joined 25 hours ago, where they lead
        ParseObject room = PutRoom(DateTime.UtcNow.AddHours(1));
        // Joined 25 hours ago, so the player's own 24 hours are over even though the room ends in
        // an hour.
        PutPlayer(room, "Me", 20, ParseUser.CurrentUser, DateTime.UtcNow.AddHours(-25));
        PutPlayer(room, "Pinchy", 10);
        int ended = 0;
        // Counts OnPlayerTournamentEnded, which must fire once, during Join.
        Tournament.OnPlayerTournamentEnded += () => ended++;

        Join();

        Assert.Equal(1, ended);
        // Rank 1 in tier 1 pays 50 gems and 100 trophies, and 100 trophies reach tier 1's
        // threshold, so the tier becomes 2.
        Assert.Equal(1 * 50, (int)PlayerSystem.Instance.Gems);
        Assert.Equal(100, Tournament.PlayerTrophies);
        Assert.Equal(2, Tournament.PlayerTier);
        Assert.Equal(TournamentManager.PlayerStatus.Left, Tournament.CurrentPlayerStatus);
        string screen = Program.Execute("screen");
        Assert.Contains("UIManager/receiveTournamentRewardEffect/trophyAmountText: +100", screen);
        Assert.Contains("UIManager/receiveTournamentRewardEffect/gemAmountText: +50", screen);
        Assert.Contains("UIManager/joinTournamentButton/statusText: Join!", screen);
        // The ended room's standings are still listed.
        Assert.Equal(new[] { "1. Me  20 m", "2. Pinchy  10 m" }, Rows());
        Assert.Contains("PopUpManager/tournamentPopUp/timeText: The tournament is over", Program.Execute("screen"));
        // A join cut off after it kept its room: the next join, a day on, reads its own new room
        room["tournamentDate"] = DateTime.UtcNow.Date.AddDays(-1);
        room.SaveAsync().Wait();
        Driver.Quit();
        string save = File.ReadAllText(Path.Combine(Application.persistentDataPath, "savegame.txt"));
        // Starts from the saved text with its CurrentStatus value changed from 2 to 0, while the
        // old room stays in the save.
        GameDriver.Start(keepData: true, savedGame: save.Replace("CurrentStatus\\\":2", "CurrentStatus\\\":0"));
        Program.Execute("wait 2");
        Join();
        Rows();
        // The time text of the newly read room starts "Ends in 2", which it does only if the join
        // read a new room and not the old one.
        Assert.Contains("PopUpManager/tournamentPopUp/timeText: Ends in 2", Program.Execute("screen"));
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void StatusMovesToTournamentEndedWhenTheRoomEndsFirst()
    {
        Start();
        // The room ended an hour ago and the player joined two hours ago, so the room ends before
        // the player's own 24 hours.
        ParseObject room = PutRoom(DateTime.UtcNow.AddHours(-1));
        PutPlayer(room, "Me", 5, ParseUser.CurrentUser, DateTime.UtcNow.AddHours(-2));
        PutPlayer(room, "Pinchy", 10);
        PutPlayer(room, "Shelly", 8);
        int ended = 0;
        Tournament.OnTournamentEnded += () => ended++;

        Join();
        Program.Execute("wait 0.5");

        // Third: the prize of ranks 2-3 in tier 1
        Assert.Equal(1, ended);
        // Rank 3 of tier 1 falls in the 2-3 bracket, paying 60 trophies and 30 gems; 60 is below
        // tier 1's threshold of 100, so the tier stays 1.
        Assert.Equal(60, Tournament.PlayerTrophies);
        Assert.Equal(30, (int)PlayerSystem.Instance.Gems);
        Assert.Equal(1, Tournament.PlayerTier);
        Assert.Equal(TournamentManager.PlayerStatus.Left, Tournament.CurrentPlayerStatus);
    }

    [Fact]
    public void TrophiesRaiseTheTierAtEachThresholdUpToTheLast()
    {
        Start();
        Assert.Equal(1, Tournament.PlayerTier);
        // AddTrophy returns whether the total has reached the next threshold; it does not change
        // the tier, which only IncreaseTier does. In tier 1, 0 then 99 give 99, still short.
        Assert.False(Tournament.AddTrophy(0));
        Assert.False(Tournament.AddTrophy(99));
        // One more makes 100, tier 1's threshold.
        Assert.True(Tournament.AddTrophy(1));
        Tournament.IncreaseTier();
        Assert.Equal(2, Tournament.PlayerTier);
        // In tier 2, 250 in total is short and 300 reaches the threshold.
        Assert.False(Tournament.AddTrophy(150));
        Assert.True(Tournament.AddTrophy(50));
        Tournament.IncreaseTier();
        Assert.Equal(3, Tournament.PlayerTier);
        // Tier 3 is the last: even 1000 more returns false, IncreaseTier leaves the tier at 3, and
        // trophies still add up to 1300.
        Assert.False(Tournament.AddTrophy(1000));
        Tournament.IncreaseTier();
        Assert.Equal(3, Tournament.PlayerTier);
        Assert.Equal(1300, Tournament.PlayerTrophies);
    }

    [Fact]
    public void PrizeLookupGoesByTierAndRankBracket()
    {
        Start();
        int[] ranks = { 1, 2, 3, 4, 10, 11, 30 };
        // Ranks 2 and 3, 4 and 10, and 11 and 30 each share a prize: tier 1 trophies run 100, 60,
        // 30, 10 and tier 3 gems run 150, 90, 60, 30.
        Assert.Equal(new[] { 100, 60, 60, 30, 30, 10, 10 }, ranks.Select(r => Tournament.GetPrizeSetting(1, r).trophies));
        Assert.Equal(new[] { 150, 90, 90, 60, 60, 30, 30 }, ranks.Select(r => Tournament.GetPrizeSetting(3, r).gems));
        // Tier 9 is past the three tiers used above, yet rank 1 still gives 50 gems, as tier 1's
        // rank 1 does.
        Assert.Equal(50, Tournament.GetPrizeSetting(9, 1).gems);
    }
}
