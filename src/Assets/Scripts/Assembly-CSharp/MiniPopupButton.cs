/*
 * Sprite button tied to a mini popup. Init registers it once with its MiniPopupController,
 * optionally fills the popup title and description from localization, and marks its popup enabled.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MiniPopupButton : SpriteButton
{
	public enum BingoRuneState
	{
		INACTIVE,
		ACTIVE,
		BOOSTEDACTIVE
	}

	[FormerlySerializedAs("miniPopupTypes")]
	public MiniPopup.PopupTypes miniPopupType;

	public MiniPopupController miniPopupController;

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

	public string customMiniPopupPool;

	public float offsetY = 150f;

	public bool isBingoActive = true;

	public BingoRuneState bingoRuneState = BingoRuneState.ACTIVE;

	public bool IsMyPopupEnabled { get; set; }

	public void Init(MiniPopupController controller)
	{
		miniPopupController = controller;
		Init();
	}

	public void Init()
	{
		// The isInit guard makes repeat calls harmless, so this path registers the button with the
		// controller at most once even if both Init overloads run.
		if (!isInit)
		{
			if (miniPopupController != null)
			{
				miniPopupController.RegisterPopupButton(this);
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
		// Looks up titleId and descId in the given sheet; this is only used when useSelfLocalize
		// is set.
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
