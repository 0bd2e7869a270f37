/*
 * Shows the tournament's state from TournamentManager. The join button and ranking rows are
 * redrawn on four manager events and on every show, and the time line is rewritten every frame.
 * Opening redraws from cached data at once, then asks for fresh ranking or join time. Join
 * failures bring the button back and show an internet or error code popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The tournament: before joining, the time left to join and Join; once joined, the room's ranking (one row a
// player) and the time left; after the end, the final ranking (GameManager pays the prize as the tournament ends).
public class TournamentPopUp : PopUp
{
    private const float RowHeight = 60f;

    public tk2dTextMesh timeText;
    public SpriteButton joinButton;
    public tk2dTextMesh rowText;

    private readonly List<tk2dTextMesh> rows = new List<tk2dTextMesh>();

    public override bool Init()
    {
        if (base.Init())
        {
            // The scene's row text is row 0 and also the template for every row added later.
            rows.Add(rowText);
            joinButton.OnClick += JoinButtonClickHandler;
            TournamentManager tournament = TournamentManager.Instance;
            tournament.OnTournamentTimeUpdated += Refresh;
            tournament.OnJoinTournament += Refresh;
            tournament.OnLeaveTournament += Refresh;
            // These handlers are subscribed only when base.Init succeeds, so each is added once
            // per successful Init.
            tournament.OnRankingUpdated += Refresh;
            return true;
        }
        return false;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        Refresh();
        TournamentManager tournament = TournamentManager.Instance;
        if (tournament.HasTournamentRoomId)
        {
            // The callbacks are null, so any redraw from these requests relies on the events
            // subscribed in Init.
            tournament.RetrieveTournamentRoomPlayersRanking(tournament.TournamentRoomId, null);
        }
        else
        {
            tournament.CheckTimeLeftToJoinTournament(null);
        }
    }

    private void Refresh()
    {
        TournamentManager tournament = TournamentManager.Instance;
        // Join shows only for a player who has not joined yet, and only while joining is open.
        joinButton.gameObject.SetActive(tournament.CurrentPlayerStatus != TournamentManager.PlayerStatus.Joined && tournament.IsTournamentAvailableForJoin);
        List<TournamentManager.TournamentRankingData> ranking = tournament.RankingsList;
        // Rows are only ever added, never removed. Row i sits RowHeight * i below row 0, so row 3
        // is 180 lower.
        for (int i = rows.Count; i < ranking.Count; i++)
        {
            rows.Add(Instantiate(rowText, rowText.transform.parent));
            rows[i].transform.localPosition = rowText.transform.localPosition + new Vector3(0f, -RowHeight * i, 0f);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            // Rows beyond the current ranking are kept but hidden.
            rows[i].gameObject.SetActive(i < ranking.Count);
            if (i < ranking.Count)
            {
                rows[i].SetLanguageFormatText("ui_popup_tournament_textformat_row", "Game", ranking[i].rank, ranking[i].playerName, ranking[i].progress);
            }
        }
    }

    private void Update()
    {
        TournamentManager tournament = TournamentManager.Instance;
        if (tournament.IsPlayerTournamentActive)
        {
            // The time left runs to whichever comes first, the player's own end or the
            // tournament's end.
            DateTime end = tournament.TournamentPlayerEndTime < tournament.TournamentEndTime ? tournament.TournamentPlayerEndTime : tournament.TournamentEndTime;
            timeText.SetLanguageFormatText("ui_popup_tournament_textformat_timeleft", "Game", SecondsLeft(end));
        }
        else if (tournament.HasTournamentRoomId)
        {
            // The order of the branches matters: a player who has a room id but is no longer
            // active sees the ended text instead of the join time.
            timeText.SetLanguageText("ui_popup_tournament_text_ended", "Game");
        }
        else if (joinButton.gameObject.activeSelf)
        {
            timeText.SetLanguageFormatText("ui_popup_tournament_textformat_jointime", "Game", SecondsLeft(tournament.TournamentJoinEndTime));
        }
        else
        {
            timeText.SetLanguageText("ui_popup_tournament_text_notavailable", "Game");
        }
    }

    private static string SecondsLeft(DateTime end)
    {
        return DateTimeEx.SecondsToHourMinutesString((float)(end - TimeManager.Instance.ServerUtcTime).TotalSeconds);
    }

    private void JoinButtonClickHandler()
    {
        TournamentManager tournament = TournamentManager.Instance;
        // Hiding the button at once keeps a second click from sending another join while the
        // request is out.
        joinButton.gameObject.SetActive(false);
        if (tournament.CurrentPlayerStatus == TournamentManager.PlayerStatus.Left)
        {
            // A player who has left starts from a reset state before joining again.
            tournament.ResetTournament();
        }
        PlayerSystem player = PlayerSystem.Instance;
        tournament.JoinTournament(player.PrestigeCount, player.Name, player.Progress, player.CheatAttempts, JoinTournamentHandler);
    }

    private void JoinTournamentHandler(TournamentManager.ServerResult result)
    {
        if (result == TournamentManager.ServerResult.SUCCESS)
        {
            TournamentManager.Instance.SetJoinedTournament();
            return;
        }
        // On failure the redraw brings the join button back if joining is still open.
        Refresh();
        if (result == TournamentManager.ServerResult.NO_INTERNET)
        {
            MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.TOURNAMENT_INTERNET_REQUIRED);
        }
        else
        {
            // Any other result passes its enum value as the error code.
            MonoSingleton<UIManager>.Instance.DisplayErrorCodePopUp(code: (int)result);
        }
    }
}
