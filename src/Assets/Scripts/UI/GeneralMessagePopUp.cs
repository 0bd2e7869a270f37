// A message with an icon, a title and a text, closed by its close button.
public class GeneralMessagePopUp : PopUp
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh messageText;
    public tk2dSprite iconSprite;

    public void SetIcon(tk2dSpriteData icon)
    {
        iconSprite.SetSprite(icon);
    }

    public void SetMessage(string message)
    {
        messageText.SetText(message);
    }

    public void SetTitle(string title)
    {
        titleText.SetText(title);
    }
}
