/*
 * Holds references for one collection entry: a normal view with the creature preview, rarity icon
 * and set count, and a selected view with per-part amount texts. Init hides the selected view and
 * colours the four part amount texts with the shared stat highlight colour from
 * ColorSettingManager. ShowSelectedUI toggles the selected view afterwards.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CollectionItemUI : MonoBehaviour {
	public tk2dTextMesh titleText;

	public GameObject normalUIContainer;
	/// <summary>
	/// Lets data serialized under the field name "creature" load into this field.
	/// </summary>
	[FormerlySerializedAs("creature")]
	public CustomCreatureUI creatureUI;
	public tk2dSprite rarityIconSprite;
	public tk2dTextMesh setAmountText;
	
	public AlertIcon itemAlertIcon;

	public GameObject selectedUIContainer;

	public tk2dTextMesh coreAmountText;
	public tk2dTextMesh leftAmountText;
	public tk2dTextMesh rightAmountText;
	public tk2dTextMesh legsAmountText;

	/// <summary>
	/// Groups the disabled and enabled set colours under one heading in the Inspector.
	/// </summary>
	[HeaderAttribute("Creature Set color")]
	public Color disabledColor;
	public Color enabledColor;
	public SpriteButton button;

	public void Init() {
		// Starts in the unselected state, so selection appears only after ShowSelectedUI(true).
		ShowSelectedUI(false);
		coreAmountText.color = MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor;
		leftAmountText.color = MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor;
		rightAmountText.color = MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor;
		legsAmountText.color = MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor;
	}

	/* PUBLIC METHODS */
	public void ShowSelectedUI(bool selected)
	{
		selectedUIContainer.SetActiveWithCheck(selected);
	}
}
