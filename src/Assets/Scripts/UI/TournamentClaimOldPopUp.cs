// For a player of the old tournament tiers: the claim turns their crystals and skill points into trophies and a tier.
public class TournamentClaimOldPopUp : PopUp
{
    public tk2dTextMesh messageText;
    public SpriteButton claimButton;

    public override bool Init()
    {
        if (base.Init())
        {
            messageText.SetLanguageText("ui_popup_tournamentclaimold_text_desc", "Game");
            claimButton.OnClick += ClaimButtonClickHandler;
            return true;
        }
        return false;
    }

    private void ClaimButtonClickHandler()
    {
        TournamentManager tournament = TournamentManager.Instance;
        if (tournament.ConvertFromOldTier())
        {
            MonoSingleton<UIManager>.Instance.ShowReceiveTournamentRewardEffect(0, 0, null, 0, tournament.PlayerTrophies);
        }
        HidePopUp();
        MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.TOURNAMENT);
    }
}
