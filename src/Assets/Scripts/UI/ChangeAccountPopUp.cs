/*
 * A yes/no popup in which each button hides the popup and then runs the matching callback given to
 * SetCallbacks. Cancelling takes the no path.
 */
using System;

public class ChangeAccountPopUp : PopUp
{
    public SpriteButton yesButton;

    public SpriteButton noButton;

    private Action onYesCallback;

    private Action onNoCallback;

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

    public void SetCallbacks(Action onYesCallback, Action onNoCallback)
    {
        this.onYesCallback = onYesCallback;
        this.onNoCallback = onNoCallback;
    }

    public override void CancelPopUp()
    {
        NoButtonClickHandler();
    }

    private void YesButtonClickHandler()
    {
        HidePopUp();
        Action callback = onYesCallback;
        // Both callbacks are cleared before the call, so each pair fires at most once. A callback
        // that reopens the popup with new callbacks is therefore not overwritten afterwards.
        onYesCallback = onNoCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void NoButtonClickHandler()
    {
        HidePopUp();
        Action callback = onNoCallback;
        onYesCallback = onNoCallback = null;
        if (callback != null)
        {
            callback();
        }
    }
}
