/*
 * Yes/no confirmation pop-up that runs callbacks supplied by the caller. ShowPopUp or SetCallbacks
 * stores them, and each one is cleared after its first call, so a repeated trigger does nothing
 * more. Close, cancel and No all go through NoButtonClickHandler, which also hides the pop-up. Yes
 * leaves hiding to its callback or the caller.
 */
using UnityEngine;

public class OptionPopUp : PopUp
{
    [SerializeField] public SpriteButton yesButton = null;
    [SerializeField] public SpriteButton noButton = null;

    private System.Action onOptionYesCallback = null;
    private System.Action onOptionNoCallback = null;

    public override bool Init()
    {
        if (base.Init())
        {
            yesButton.OnClick += YesButtonClickHandler;
            noButton.OnClick += NoButtonClickHandler;

            return true;
        }
        return false;
    }

    protected virtual void YesButtonClickHandler()
    {
        // Yes does not hide the pop-up; it only disables its own button.
        yesButton.IsEnabled = false;
        if (onOptionYesCallback != null)
        {
            onOptionYesCallback();
            onOptionYesCallback = null;
        }

    }

    protected virtual void NoButtonClickHandler()
    {
        noButton.IsEnabled = false;
        if (onOptionNoCallback != null)
        {
            // Invoked before HidePopUp, then cleared so a second trigger skips it.
            onOptionNoCallback();
            onOptionNoCallback = null;
        }

        HidePopUp();
    }

    protected override void CloseButtonClickHandler()
    {
        NoButtonClickHandler();
    }

    

    /// <summary>
    /// Callbacks are stored before showing so they are in place once the buttons work; with a null
    /// No callback, No only hides the pop-up.
    /// </summary>
    public virtual void ShowPopUp(System.Action _onOptionYesCallback, System.Action _onOptionNoCallback = null)
    {
        onOptionYesCallback = _onOptionYesCallback;
        onOptionNoCallback = _onOptionNoCallback;

        ShowPopUp();
    }

    public virtual void SetCallbacks(System.Action _onOptionYesCallback, System.Action _onOptionNoCallback = null)
    {
        onOptionYesCallback = _onOptionYesCallback;
        onOptionNoCallback = _onOptionNoCallback;
    }

    public override void CancelPopUp()
    {
        NoButtonClickHandler();
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        // When delayButtonsEnabling is set, the buttons wait for a later EnableButtons call.
        if(!delayButtonsEnabling)
        {
            EnableButtons();
        }
    }

    public override void EnableButtons()
    {
        base.EnableButtons();

        yesButton.IsEnabled = true;
        noButton.IsEnabled = true;
    }

    public override void DisableButtons()
    {
        base.DisableButtons();

        yesButton.IsEnabled = false;
        noButton.IsEnabled = false;
    }
}
