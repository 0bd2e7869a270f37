/*
 * One shared MiniPopup serves every registered button, and currentButton records which button it
 * shows. A click on a disabled button does nothing. A click on the button whose popup is open
 * closes it. Any other click fills the popup with that button's title and description, colours it
 * by the rune state and enables it. It then moves the popup next to the button unless its type is
 * INDEPENTDENT. CloseAllPopup clears the owner and hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;

// Shows the tooltip of the registered buttons: a click on a button opens its tooltip by it (a second click closes it);
// the tooltip's close button closes it. The colours follow the button's rune state.
public class MiniPopupController : MonoBehaviour
{
    public MiniPopup miniPopup;

    public MiniPopupConfig config;

    private readonly List<MiniPopupButton> buttons = new List<MiniPopupButton>();
    private MiniPopupButton currentButton;

    public void RegisterPopupButton(MiniPopupButton button)
    {
        // A duplicate registration would hook a second click handler. One click would then open
        // the popup and a second handler would close it at once.
        if (buttons.Contains(button))
        {
            return;
        }
        buttons.Add(button);
        button.OnClick += () => PopupButtonClickHandler(button);
        miniPopup.InitClosePopupButton(this);
    }

    private void PopupButtonClickHandler(MiniPopupButton button)
    {
        if (!button.IsMyPopupEnabled)
        {
            return;
        }
        // The check also needs IsEnabled, so a popup closed elsewhere can be reopened by its own
        // button.
        if (currentButton == button && miniPopup.IsEnabled)
        {
            CloseAllPopup();
            return;
        }
        currentButton = button;
        miniPopup.SetTitle(button.popupTitle);
        miniPopup.SetDesc(button.popupDesc);
        switch (button.bingoRuneState)
        {
            case MiniPopupButton.BingoRuneState.INACTIVE:
                miniPopup.SetColorBasedOnConfig(config.inactiveConfig);
                break;
            case MiniPopupButton.BingoRuneState.BOOSTEDACTIVE:
                miniPopup.SetColorBasedOnConfig(config.activeBoostedConfig);
                break;
            // Any state other than INACTIVE or BOOSTEDACTIVE uses the active colours.
            default:
                miniPopup.SetColorBasedOnConfig(config.activeConfig);
                break;
        }
        miniPopup.UpdateUIBasedOnState(button.bingoRuneState);
        miniPopup.IsEnabled = true;
        if (button.miniPopupType != MiniPopup.PopupTypes.INDEPENTDENT)
        {
            Vector3 position = button.transform.position;
            miniPopup.RelocatePopup(position, position, button.offsetY, button.miniPopupType);
        }
    }

    public void CloseAllPopup()
    {
        currentButton = null;
        miniPopup.IsEnabled = false;
    }
}
