/*
 * Button that owns a MiniPopup and its text. Init runs once: it registers the popup with the
 * controller when one is set, loads title and description from a localization sheet if asked, and
 * marks the popup enabled.
 */
using UnityEngine;

public class MinipopupBasicButton : SpriteButton
{
	[Header("Popup Details")]
	[Space(5f)]
	public MiniPopup.PopupTypes miniPopupType;

	public BasicMiniPopupController miniPopupController;

	private bool isInit;

	[HideInInspector]
	public string popupTitle;

	[HideInInspector]
	public string popupDesc;

	public bool useSelfLocalize;

	[Header("Localization for popup")]
	public string sheet;

	public string titleId;

	public string descId;

	public MiniPopup miniPopup;

	public float offsetY = 150f;

	public bool isBingoActive = true;

	public bool IsMyPopupEnabled { get; set; }

	/// <summary>
	/// Sets the controller before the guarded Init, so registration uses it. After the first Init,
	/// a new controller is stored but not registered.
	/// </summary>
	public void Init(BasicMiniPopupController controller)
	{
		miniPopupController = controller;
		Init();
	}

	public void Init()
	{
		if (!isInit)
		{
			if (miniPopupController != null)
			{
				miniPopupController.RegisterMiniPopup(miniPopup);
			}
			if (useSelfLocalize)
			{
				LocalizeText();
			}
			IsMyPopupEnabled = true;
			isInit = true;
		}
	}

	private void LocalizeText()
	{
		// Overwrites popupTitle and popupDesc with the entries looked up by id in the given sheet.
		popupTitle = Evmevan.Language.Get(titleId, sheet);
		popupDesc = Evmevan.Language.Get(descId, sheet);
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}
}
