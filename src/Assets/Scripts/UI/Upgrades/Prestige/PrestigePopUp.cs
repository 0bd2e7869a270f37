using Evmevan;

// The prestige question: states the relics that a prestige at the current progress gives
public class PrestigePopUp : OptionPopUp
{
    public tk2dTextMesh relicsText;

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        relicsText.SetText(string.Format(Language.Get("ui_textformat_prestige_relics", "Game"),
            FormulaCalculations.CalculatePrestigeRelics(PlayerSystem.Instance.Progress).ToGameDisplayString()));
    }
}
