/*
 * Shows a titled message popup whose content layout is resized to fit the message just before it
 * appears.
 */
using UnityEngine;

public class AutoSizeMessagePopUp : PopUp
{
    public tk2dTextMesh messageText;
    public tk2dTextMesh titleText;
    public tk2dTextMesh closeButtonText;
    public tk2dUILayout contentLayout;

    public float extraHeight = 300f;

    public virtual void SetMessage(string messageTitle, string messageBody, string buttonText = "")
    {
        titleText.SetText(messageTitle);
        messageText.SetText(messageBody);

        // The default empty buttonText leaves the close button's current label unchanged.
        if (this.closeButtonText != null && buttonText != string.Empty)
        {
            this.closeButtonText.SetText(buttonText);
        }
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        // The height is the estimated height of the message text plus extraHeight. A 200-unit
        // message gives 200 + 300 = 500, and the layout is then raised by half of that, 250.
        float height = this.messageText.GetEstimatedMeshBoundsForString(this.messageText.text).size.y + this.extraHeight;

        this.contentLayout.transform.SetPositionY(height / 2f);
        this.contentLayout.SetBoundsHeight(height);
    }
}
