// An error message with its error code, when it has one.
public class ErrorCodePopUp : PopUp
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh messageText;
    public tk2dTextMesh codeText;

    public void SetMessage(string message, int code)
    {
        messageText.SetText(message);
        // Any negative code counts as no code and hides the code line, while zero is still shown.
        if (code >= 0)
        {
            codeText.gameObject.SetActive(true);
            // The code is placed into the localized error-code template.
            codeText.SetLanguageFormatText("ui_textformat_errorcode", "Game", code);
        }
        else
        {
            codeText.gameObject.SetActive(false);
        }
    }

    public void SetTitle(string title)
    {
        titleText.SetText(title);
    }
}
