/*
 * Fills the message with the progress count and formatted gold through a localized format string.
 */
using UnityEngine;

public class OfflineProgressPopUp : PopUp
{
    [SerializeField] public tk2dTextMesh messageText;

    public void SetParams(int progress, BigNumber gold)
    {
        messageText.SetLanguageFormatText("ui_popup_offlineprogress_descformat", "Game", progress, NumberUtils.ToGameDisplayString(gold));
    }
}
