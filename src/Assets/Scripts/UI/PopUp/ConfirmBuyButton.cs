/*
 * Wraps BuyButton's click in a two-step flow. The first enabled click only switches ButtonMode to
 * AlternateEnabled. A second click resets the mode to Enabled and raises this class's own
 * OnClickUIItem.
 */
using System;

// A buy button that asks for a second tap: the first one turns it into a confirm button
public class ConfirmBuyButton : BuyButton
{
    private ThreeModeSprite.Mode buttonMode = ThreeModeSprite.Mode.Enabled;

    /// <summary>
    /// Declared with new, so it hides the base event: handlers on this type receive confirmed
    /// clicks only.
    /// </summary>
    public new event Action<tk2dUIItem> OnClickUIItem;

    public event Action<ThreeModeSprite.Mode> OnButtonModeChanged;

    public ThreeModeSprite.Mode ButtonMode
    {
        get { return buttonMode; }
        set
        {
            buttonMode = value;
            // The mode-change event fires on every assignment, including one that sets the current
            // value again.
            if (OnButtonModeChanged != null)
            {
                OnButtonModeChanged(value);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        uiItem.OnClickUIItem += UIItemClickHandler;
    }

    private void UIItemClickHandler(tk2dUIItem item)
    {
        // Clicks while disabled leave the mode unchanged, so a pending confirm survives.
        if (!IsEnabled)
        {
            return;
        }
        if (buttonMode != ThreeModeSprite.Mode.AlternateEnabled)
        {
            ButtonMode = ThreeModeSprite.Mode.AlternateEnabled;
            return;
        }
        ButtonMode = ThreeModeSprite.Mode.Enabled;
        if (OnClickUIItem != null)
        {
            OnClickUIItem(item);
        }
    }
}
