using System.Collections.Generic;
using UnityEngine;

// Keeps the tooltips of the basic buttons: they start closed, and a tooltip's close button closes them all.
public class BasicMiniPopupController : MonoBehaviour
{
    private readonly List<MiniPopup> miniPopups = new List<MiniPopup>();

    public void RegisterMiniPopup(MiniPopup miniPopup)
    {
        // Null and already registered popups are ignored, so CloseAllPopup is never subscribed
        // twice to the same button.
        if (miniPopup == null || miniPopups.Contains(miniPopup))
        {
            return;
        }
        miniPopups.Add(miniPopup);
        // Every registered tooltip starts closed.
        miniPopup.IsEnabled = false;
        if (miniPopup.closePopupButton != null)
        {
            miniPopup.closePopupButton.OnClick += CloseAllPopup;
        }
    }

    private void CloseAllPopup()
    {
        foreach (MiniPopup miniPopup in miniPopups)
        {
            miniPopup.IsEnabled = false;
        }
    }
}
