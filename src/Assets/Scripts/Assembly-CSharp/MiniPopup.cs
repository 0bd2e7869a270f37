/*
 * Base popup made of a sliced background, an arrow sprite, a title and a description. On Awake,
 * when isAutoAdjust is set, Init measures the background and arrow to get the popup size, the
 * distance from target to popup centre, and the arrow's resting local position. RelocatePopup then
 * places the popup above or below a target point by that distance plus an offset. It refreshes the
 * border values and lines the arrow up horizontally with a given point, flipping it for the
 * inverted layout.
 */
using UnityEngine;

public class MiniPopup : MonoBehaviour
{
	public enum PopupTypes
	{
		NORMAL,
		INVERTED,
		INDEPENTDENT
	}

	public tk2dSlicedSprite background;

	public tk2dSprite arrow;

	public tk2dTextMesh popupTitle;

	public tk2dTextMesh popupDesc;

	public float defaultOffsetY;

	public bool hasInitClosePopupButton;

	public tk2dUIItem closePopupButton;

	private bool _isEnabled;

	public float bgInvisibleOffset = 9f;

	public bool isAutoAdjust = true;

	public bool IsEnabled
	{
		get
		{
			return _isEnabled;
		}
		set
		{
			// Turns the GameObject on or off together with the stored flag that the getter
			// returns.
			base.gameObject.SetActiveWithCheck(value);
			_isEnabled = value;
		}
	}

	public Vector2 Dimensions { get; private set; }

	public float Left { get; private set; }

	public float Right { get; private set; }

	public float Top { get; private set; }

	public float Bottom { get; private set; }

	public Vector3 InitialArrowLocalPos { get; private set; }

	public float PointerDis { get; private set; }

	/// <summary>
	/// Subscribes the controller's CloseAllPopup only once. With no button assigned the flag stays
	/// false, so a later call can still subscribe.
	/// </summary>
	public void InitClosePopupButton(MiniPopupController controller)
	{
		if (hasInitClosePopupButton)
		{
			return;
		}
		if (closePopupButton != null)
		{
			closePopupButton.OnClick += controller.CloseAllPopup;
			hasInitClosePopupButton = true;
		}
	}

	public void SetTitle(string text)
	{
		popupTitle.SetText(text);
	}

	public void SetDesc(string text)
	{
		popupDesc.SetText(text);
	}

	/// <summary>
	/// X is set in world space so the arrow points at pos. Y is changed only when the flip state
	/// changes, and INVERTED mirrors InitialArrowLocalPos.y. Other popup types only log a warning.
	/// </summary>
	public void SetArrowPos(Vector3 pos, PopupTypes popupType = PopupTypes.NORMAL)
	{
		switch (popupType)
		{
		case PopupTypes.NORMAL:
		{
			arrow.transform.SetPositionX(pos.x);
			if (arrow.FlipY)
			{
				arrow.FlipY = false;
				arrow.transform.SetLocalPositionY(InitialArrowLocalPos.y);
			}
			break;
		}
		case PopupTypes.INVERTED:
		{
			arrow.transform.SetPositionX(pos.x);
			if (!arrow.FlipY)
			{
				arrow.FlipY = true;
				arrow.transform.SetLocalPositionY(0f - InitialArrowLocalPos.y);
			}
			break;
		}
		default:
			DebugEx.EditorLogWarningFormat("{0} is not implemented in {1}", popupType, "SetArrowPos of " + base.name);
			break;
		}
	}

	public void SetPosX(float x)
	{
		base.transform.SetPositionX(x);
	}

	public void SetPosY(float y)
	{
		base.transform.SetPositionY(y);
	}

	public void SetPosXY(float x, float y)
	{
		base.transform.SetPositionXY(new Vector2(x, y));
	}

	public virtual void UpdateUIBasedOnState(MiniPopupButton.BingoRuneState bingoRuneState)
	{
	}

	public virtual void SetColorBasedOnConfig(MiniPopupConfig.ColorConfig config)
	{
		popupTitle.color = config.titleColor;
		popupDesc.color = config.descColor;
		background.color = config.backgroundColor;
		// The arrow takes the background color.
		arrow.color = config.backgroundColor;
	}

	public void RelocatePopup(Vector3 target, Vector3 arrowPos, float offset, PopupTypes popupType)
	{
		InternalRelocatePopup(target, arrowPos, offset, popupType);
	}

	private void InternalRelocatePopup(Vector3 target, Vector3 arrowPos, float offset = 0f, PopupTypes popupType = PopupTypes.NORMAL)
	{
		base.transform.position = target;
		// Example: with PointerDis 79 and offset 150, NORMAL moves the popup up 229 and INVERTED
		// moves it by -79 + 150 = 71. INDEPENTDENT takes the NORMAL branch.
		float offsetY = PointerDis + offset;
		if (popupType == PopupTypes.INVERTED)
		{
			offsetY = 0f - PointerDis + offset;
		}
		else
		{
			offsetY = PointerDis + offset;
		}
		base.transform.SetPositionY(base.transform.position.y + offsetY);
		base.transform.SetLocalPositionZ(-1f);
		// Borders are recomputed after the move because they come from the current world position.
		CalculateBorders();
		SetArrowPos(arrowPos, popupType);
	}

	protected virtual void Init()
	{
		if (!isAutoAdjust)
		{
			return;
		}
		float x = background.dimensions.x;
		float y = background.dimensions.y;
		Dimensions = new Vector2(x, y);
		CalculateBorders();
		Vector3 localPosition = arrow.transform.localPosition;
		// Example: background height 100, arrow height 20 and bgInvisibleOffset 9 give PointerDis
		// 50 + 20 + 9 = 79. The arrow's resting y is -50 - 10 + 9 = -51, below the background
		// centre.
		PointerDis = y / 2f + arrow.CurrentSprite.GetBounds().size.y + bgInvisibleOffset;
		InitialArrowLocalPos = new Vector3(localPosition.x, (0f - y) / 2f - arrow.CurrentSprite.GetBounds().size.y / 2f + bgInvisibleOffset, localPosition.z);
		arrow.transform.SetLocalPositionY(InitialArrowLocalPos.y);
	}

	public void CalculateBorders()
	{
		Vector3 position = base.transform.position;
		// Only MiddleCenter is handled, and other anchors log a warning and keep the previous
		// values. Top takes y minus half the height and Bottom takes y plus half.
		switch (background.anchor)
		{
		case tk2dBaseSprite.Anchor.MiddleCenter:
			Left = position.x - Dimensions.x / 2f;
			Right = position.x + Dimensions.x / 2f;
			Top = position.y - Dimensions.y / 2f;
			Bottom = position.y + Dimensions.y / 2f;
			break;
		default:
			DebugEx.EditorLogWarningFormat("{0} is not implemented in {1}", background.anchor, "CalculateBorders of " + base.name);
			break;
		}
	}

	/// <summary>
	/// Uses the same arithmetic as CalculateBorders, but for a position the popup is not at yet.
	/// The result is packed as x left, y right, z y minus half height and w y plus half height.
	/// Other anchors return the zero vector.
	/// </summary>
	public Vector4 GetPreCalculatedBorders(Vector3 pos)
	{
		Vector4 result = Vector4.zero;
		switch (background.anchor)
		{
		case tk2dBaseSprite.Anchor.MiddleCenter:
			result.x = pos.x - Dimensions.x / 2f;
			result.y = pos.x + Dimensions.x / 2f;
			result.z = pos.y - Dimensions.y / 2f;
			result.w = pos.y + Dimensions.y / 2f;
			break;
		default:
			DebugEx.EditorLogWarningFormat("{0} is not implemented in {1}", background.anchor, "CalculateBorders of " + base.name);
			break;
		}
		return result;
	}

	private void Awake()
	{
		Init();
	}
}
