/*
 * Runs a two-tab popup, avatar and collection, for the player's custom creature. A locked overlay
 * is shown whenever the manager has no player custom creature data. currentTab is the one piece of
 * state that decides which container is active. SwitchToAvatar and SwitchToCollection set it and
 * highlight their button, then UpdateTab hides the other container and re-enables and shrinks the
 * other button. Init wires the clicks and child tabs once, and PrepareBeforeShowPopUp refreshes
 * the overlay and tabs on each show while keeping the last chosen tab.
 */
using UnityEngine;
using Evmevan;

public class CustomCreatureDetailsPopUp : PopUp
{
	public enum TabTypes
	{
		AVATAR,
		COLLECTION
	}

	public AvatarTabUI      avatarTabUI;
	public GameObject       avatarCointainer;
	public ShrinkableButton avatarButton;

	public CollectionTabUI collectionTabUI;
	public GameObject      collectionCointainer;
	public ShrinkableButton collectionButton;

	public GameObject       lockedOverlay;

	/// <summary>
	/// Defaults to AVATAR, so the first Init shows the avatar tab.
	/// </summary>
	private TabTypes currentTab;

	public override bool Init()
	{
		if (base.Init())
		{
			if (CustomCreatureManager.Instance.PlayerCustomCreatureData != null)
			{
				lockedOverlay.SetActiveWithCheck(false);
			}
			else
			{
				lockedOverlay.SetActiveWithCheck(true);
			}

			avatarButton.OnClick += SwitchToAvatar;
			collectionButton.OnClick += SwitchToCollection;

			avatarTabUI.Init();
			collectionTabUI.Init();

			// Only the avatar tab is flagged open here, which matches the default currentTab.
			avatarTabUI.HasTabOpen = true;
			UpdateTab();

			return true;
		}
		return false;
	}

	protected override void PrepareBeforeShowPopUp()
	{
		base.PrepareBeforeShowPopUp();

		if (CustomCreatureManager.Instance.PlayerCustomCreatureData != null)
		{
			lockedOverlay.SetActiveWithCheck(false);
		}
		else
		{
			lockedOverlay.SetActiveWithCheck(true);
		}

		avatarTabUI.PrepareBeforeShowPopUp();
		collectionTabUI.PrepareBeforeShowPopUp();

		UpdateTab();

		// UpdateTab never sets HasTabOpen, so this marks the restored tab as open after both child
		// tabs are prepared.
		switch (currentTab)
		{
			case TabTypes.AVATAR:
				avatarTabUI.HasTabOpen = true;
				break;
			case TabTypes.COLLECTION:
				collectionTabUI.HasTabOpen = true;
				break;
		}
	}

	public override void HidePopUp (bool isSilent = false)
	{
		base.HidePopUp(isSilent);

		avatarTabUI.HidePopUp();
		collectionTabUI.HidePopUp();
	}

	public void SwitchToAvatar()
	{
		currentTab = TabTypes.AVATAR;
		avatarButton.GrowBack();
		avatarButton.SetLabelColor(avatarButton.selectedColor);
		avatarTabUI.HasTabOpen = true;
		// The selected button stays disabled while its tab is active, and UpdateTab re-enables it
		// when the other tab is chosen.
		avatarButton.enabled = false;
		UpdateTab();
	}

	public void SwitchToCollection()
	{
		currentTab = TabTypes.COLLECTION;
		collectionButton.GrowBack();
		collectionButton.SetLabelColor(collectionButton.selectedColor);
		collectionTabUI.HasTabOpen = true;
		collectionButton.enabled = false;
		UpdateTab();
	}

	void UpdateTab()
	{
		switch (currentTab)
		{
			case TabTypes.AVATAR:
				ToggleAvatarUI(true);
				ToggleCollectionUI(false);
				collectionButton.enabled = true;
				collectionButton.Shrink();
				collectionButton.SetLabelColor(collectionButton.unselectedColor);
				break;

			case TabTypes.COLLECTION:
				ToggleAvatarUI(false);
				ToggleCollectionUI(true);
				avatarButton.enabled = true;
				avatarButton.Shrink();
				avatarButton.SetLabelColor(avatarButton.unselectedColor);
				break;
		}
	}

	void ToggleAvatarUI(bool value)
	{
		avatarCointainer.SetActiveWithCheck(value);
	}

	void ToggleCollectionUI(bool value)
	{
		collectionCointainer.SetActiveWithCheck(value);
	}
}
