/*
 * Shows a crystal amount with a toggleable icon and an alert icon. Init adds that alert icon as a
 * child of the menu popup's crystal-button alert, so it needs the menu popup from the popup
 * manager.
 */
using UnityEngine;
using Evmevan;

public class CrystalsPopUpItem : MonoBehaviour
{
    public tk2dBaseSprite   iconSprite;
    public ToggleSprite     iconToggleSprite;
	public tk2dTextMesh     amountText;
	public Color 			disabledSolidColor;

    public AlertIcon        alertIcon;

    public void Init()
    {
        MenuPopUp menuPopUp = (MenuPopUp)PopUpManager.Instance.GetPopUp(PopUpManager.PopUpType.MENU);
        menuPopUp.crystalButtonAlertIcon.AddChild(alertIcon);
    }

    public void SetActive(bool active)
    {
        iconToggleSprite.IsEnabled = active;
    }

    public void SetAmount(int amount)
    {
        amountText.SetText(amount.ToString());
    }

    public void SetAlertIconActive(bool active)
    {
        alertIcon.SetActive(active);
    }
}
