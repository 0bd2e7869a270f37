/// <summary>
/// Sprite button whose overrides only pass Awake, Start and clicks to the base.
/// </summary>
public class KingMountActivateButton : SpriteButton
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void UIItemClickHandler(tk2dUIItem uiItem)
	{
		base.UIItemClickHandler(uiItem);
	}
}
