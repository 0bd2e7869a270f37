/// <summary>
/// Toggle sprite button whose label text can be replaced through UpdateText.
/// </summary>
public class LoginButton : ToggleSpriteButton
{
	public tk2dTextMesh textMesh;

	public void UpdateText(string text)
	{
		textMesh.SetText(text);
	}
}
