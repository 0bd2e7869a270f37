/*
 * Shows the tournament side button in one of four states. Each SetStatus call picks which of the
 * three status objects is active and sets the localized label. The available glow also depends on
 * a separate toggle, so ToggleEffect and SetStatus share isAvailable and hasEffect, and the glow
 * is on only while both are true.
 */
using UnityEngine;

public class TournamentSideButton : SpriteButton
{
    public GameObject availableEffectObject;

    public GameObject inProgressObject;

    public GameObject endedObject;

    public tk2dTextMesh statusText;

    /// <summary>
    /// Starts true, so the glow appears the first time the status becomes available, until
    /// ToggleEffect flips it.
    /// </summary>
    private bool hasEffect = true;

    private bool isAvailable;

    public void ToggleEffect()
    {
        hasEffect = !hasEffect;
        // Recomputed from the stored status, so toggling never lights the glow while the button is
        // not available.
        availableEffectObject.SetActiveWithCheck(hasEffect && isAvailable);
    }

    public void SetStatusAvailable()
    {
        SetStatus(true, false, false, "ui_sidebutton_tournament_available");
    }

    public void SetStatusInProgress()
    {
        SetStatus(false, true, false, "ui_sidebutton_tournament_inprogress");
    }

    public void SetStatusEnded()
    {
        SetStatus(false, false, true, "ui_sidebutton_tournament_ended");
    }

    public void SetStatusNotAvailable()
    {
        SetStatus(false, false, false, "ui_sidebutton_tournament_notavailable");
    }

    private void SetStatus(bool available, bool inProgress, bool ended, string textKey)
    {
        isAvailable = available;
        availableEffectObject.SetActiveWithCheck(hasEffect && available);
        inProgressObject.SetActiveWithCheck(inProgress);
        endedObject.SetActiveWithCheck(ended);
        statusText.SetLanguageText(textKey, Evmevan.Language.SHEET_GAME);
    }
}
