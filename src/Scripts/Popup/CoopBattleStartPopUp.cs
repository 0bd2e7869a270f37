/*
 * Before showing, fills each name text with the co-op helper at the same index, and hides silently
 * when the trigger item is clicked.
 */
using UnityEngine.UI;

public class CoopBattleStartPopUp : PopUp
{
	public tk2dUIItem triggerUiItem;

	public Text[] helperNameText;

	public override bool Init()
	{
		if (base.Init())
		{
			triggerUiItem.OnClick += TriggerUiItemClickHandler;
			return true;
		}
		return false;
	}

	private void TriggerUiItemClickHandler()
	{
		HidePopUp(isSilent: true);
	}

	protected override void PrepareBeforeShowPopUp()
	{
		base.PrepareBeforeShowPopUp();
		for (int i = 0; i < helperNameText.Length; i++)
		{
			// Slots without a helper are blanked, so stale names from an earlier showing don't
			// remain.
			if (MonoSingleton<CoopManager>.Instance.CoopHelpersList.HasIndex(i))
			{
				helperNameText[i].text = MonoSingleton<CoopManager>.Instance.CoopHelpersList[i].PlayerName;
			}
			else
			{
				helperNameText[i].text = string.Empty;
			}
		}
	}
}
