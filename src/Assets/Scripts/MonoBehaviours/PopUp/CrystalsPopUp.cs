/*
 * Shows crystal collection progress for three crystal types, each with item slots, a set-progress
 * line, a per-crystal bonus line and a set-bonus line, plus a combined full-set summary. Init maps
 * every slot to its crystal index so the acquired event can toggle the matching alert icon.
 * UpdateDisplay redraws all amounts and texts on init and on every show. Hiding the popup clears
 * the new-crystal flags in CrystalManager and turns off every alert icon.
 */
using System.Collections.Generic;
using UnityEngine;
using Evmevan;

public class CrystalsPopUp : PopUp
{
	public CrystalsPopUpItem[] set1Items;
	public tk2dTextMesh        set1SetProgressText;
	public tk2dTextMesh 	   set1CrystalEffectText;
	public tk2dTextMesh 	   set1SetEffectText;

	public CrystalsPopUpItem[] set2Items;
	public tk2dTextMesh        set2SetProgressText;
	public tk2dTextMesh 	   set2CrystalEffectText;
	public tk2dTextMesh 	   set2SetEffectText;

	public CrystalsPopUpItem[] set3Items;
	public tk2dTextMesh        set3SetProgressText;
	public tk2dTextMesh 	   set3CrystalEffectText;
	public tk2dTextMesh 	   set3SetEffectText;

	public tk2dTextMesh 	   fullSetProgressText;
	public tk2dTextMesh 	   fullSetEffectText;

	/// <summary>
	/// Keyed by crystalIndex across all three types. Add throws on a repeated index, and the
	/// handler uses the indexer, so every acquired crystal's index must be registered here.
	/// </summary>
	Dictionary<int, CrystalsPopUpItem> items = new Dictionary<int, CrystalsPopUpItem>();

	public override bool Init()
	{
		if (base.Init())
		{
			for (int i = 0; i < set1Items.Length; i++)
			{
				// Slot i is paired with element i of the type's data array, so that array needs at
				// least as many entries as there are slots.
				CrystalData[] crystalDatas = CrystalManager.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Amethyst);
				set1Items[i].Init();
				items.Add(crystalDatas[i].crystalIndex, set1Items[i]);
			}

			for (int i = 0; i < set2Items.Length; i++)
			{
				CrystalData[] crystalDatas = CrystalManager.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Emerald);
				set2Items[i].Init();
				items.Add(crystalDatas[i].crystalIndex, set2Items[i]);
			}

			for (int i = 0; i < set3Items.Length; i++)
			{
				CrystalData[] crystalDatas = CrystalManager.Instance.GetCrystalDataByType(CrystalManager.CrystalType.Garnet);
				set3Items[i].Init();
				items.Add(crystalDatas[i].crystalIndex, set3Items[i]);
			}


			UpdateDisplay();

			CrystalManager.Instance.OnCrystalAcquired += CrystalAcquiredHandler;

			// Switching the object on and then off lets Unity run its first activation callbacks
			// while leaving the popup hidden.
			gameObject.SetActive(true);
			gameObject.SetActive(false);

			return true;
		}
		return false;
	}

	void CrystalAcquiredHandler(CrystalData crystalData)
	{
		// The alert icon follows the crystal's isNewCrystal flag.
		if (crystalData.isNewCrystal)
		{
			items[crystalData.crystalIndex].SetAlertIconActive(true);
		}
		else
		{
			items[crystalData.crystalIndex].SetAlertIconActive(false);
		}
	}

	public override void HidePopUp (bool isSilent = false)
	{
		// The flags are cleared after the base hide, so the next UpdateDisplay reads them as not
		// new and shows no alerts.
		base.HidePopUp (isSilent);

		CrystalManager.Instance.UnsetAllNewCrystals();
		for (int i = 0; i < set1Items.Length; i++)
		{
			set1Items[i].SetAlertIconActive(false);
		}
		for (int i = 0; i < set2Items.Length; i++)
		{
			set2Items[i].SetAlertIconActive(false);
		}
		for (int i = 0; i < set3Items.Length; i++)
		{
			set3Items[i].SetAlertIconActive(false);
		}
	}

	protected override void PrepareBeforeShowPopUp()
	{
		base.PrepareBeforeShowPopUp();

		UpdateDisplay();
	}

	void UpdateDisplay()
	{
		// Each crystal type is paired with a family name key and colour: Amethyst with Krill,
		// Emerald with Crab, and Garnet with Lobster.
		UpdateSetDisplay(CrystalManager.CrystalType.Amethyst, set1Items, set1SetProgressText, set1CrystalEffectText, set1SetEffectText, "ui_text_family1", MonoSingleton<ColorSettingManager>.Instance.GetUiTextCrabFamilyColor(Creature.Family.Krill).ToTk2dTextColorCode());
		UpdateSetDisplay(CrystalManager.CrystalType.Emerald, set2Items, set2SetProgressText, set2CrystalEffectText, set2SetEffectText, "ui_text_family2", MonoSingleton<ColorSettingManager>.Instance.GetUiTextCrabFamilyColor(Creature.Family.Crab).ToTk2dTextColorCode());
		UpdateSetDisplay(CrystalManager.CrystalType.Garnet, set3Items, set3SetProgressText, set3CrystalEffectText, set3SetEffectText, "ui_text_family3", MonoSingleton<ColorSettingManager>.Instance.GetUiTextCrabFamilyColor(Creature.Family.Lobster).ToTk2dTextColorCode());

		int fullSetCount = CrystalManager.Instance.GetCrystalFullSetCount();
		// The shown multiplier is floored at 1 (a 0 displays as 1), while the next-level value for
		// fullSetCount + 1 is shown unfloored.
		int currentMultiplier = Mathf.Max(CrystalManager.Instance.GetCrystalFullSetDamageMultiplier(), 1);

		fullSetProgressText.SetText(string.Format(Language.Get("ui_popup_crystals_textformat_fullsetprogress", Language.SHEET_GAME),
			fullSetCount, MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
		fullSetEffectText.SetText(string.Format(Language.Get("ui_popup_crystals_textformat_fullseteffect", Language.SHEET_GAME),
			currentMultiplier, CrystalManager.Instance.GetCrystalFullSetDamageMultiplier(fullSetCount + 1),
			MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor2.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
	}

	/// <summary>
	/// Refreshes the slot amounts, visibility and alerts first, then fills the three text lines
	/// using the family name and colour.
	/// </summary>
	void UpdateSetDisplay(CrystalManager.CrystalType crystalType, CrystalsPopUpItem[] setItems, 
		tk2dTextMesh setProgressText, tk2dTextMesh crystalEffectText, tk2dTextMesh setEffectText,
	    string familyNameKey, string familyColorCode)
	{
		CrystalData[] crystalDatas = CrystalManager.Instance.GetCrystalDataByType(crystalType);
		for (int i = 0; i < setItems.Length; i++)
		{
			// The amount is set even for slots that are then hidden because their count is zero.
			setItems[i].SetAmount(crystalDatas[i].crystalCount);

            if (crystalDatas[i].crystalCount > 0)
            {
                setItems[i].SetActive(true);
            }
            else
            {
                setItems[i].SetActive(false);
            }

            if (crystalDatas[i].isNewCrystal)
			{
				setItems[i].SetAlertIconActive(true);
			}
			else
			{
				setItems[i].SetAlertIconActive(false);
			}
		}

		// The set-effect line pairs the current multiplier (at least 1) with the one for count +
		// 1, e.g. a count of 2 shows the multipliers for 2 and 3.
		int count = CrystalManager.Instance.GetCrystalSetCount(crystalType);
		int bonusDamage = CrystalManager.Instance.GetCrystalBonusDamageStatAmount(crystalType);
		int currentMultiplier = Mathf.Max(CrystalManager.Instance.GetCrystalSetDamageMultiplier(crystalType), 1);

		setProgressText.SetText(string.Format(Language.Get("ui_popup_crystals_textformat_setprogress", Language.SHEET_GAME), Language.Get(familyNameKey, Language.SHEET_GAME),
			count, familyColorCode, MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
		setEffectText.SetText(string.Format(Language.Get("ui_popup_crystals_textformat_seteffect", Language.SHEET_GAME),
		 currentMultiplier, CrystalManager.Instance.GetCrystalSetDamageMultiplier(count + 1),
		 MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor2.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
		crystalEffectText.SetText(string.Format(Language.Get("ui_popup_crystals_textformat_crystaleffect", Language.SHEET_GAME),
		 bonusDamage, Language.Get(familyNameKey, Language.SHEET_GAME),
		 MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode(), familyColorCode));
	}
}
