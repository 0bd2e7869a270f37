using System.Linq;
using DG.Tweening;
using UnityEngine;

// The Avatar tab of the custom crab screen: the player's custom crab, assembled from its parts, its stats and the
// buttons that put another owned part on it; and the chests: their count, Open (a part revealed), the chest packs and
// the event chest packs.
public class AvatarTabUI : MonoBehaviour
{
    public CustomCreatureUI customCreatureUI;
    public tk2dTextMesh statText;
    // Body, left claw, right claw, legs
    public SpriteButton[] partButtons;

    public tk2dTextMesh chestAmountText;
    public SpriteButton openChestButton;
    public ChestCustomCreaturePartUI chestPartUI;
    public ChestIAPItem[] chestIAPItems;
    public EventChestIAPItem[] eventChestIAPItems;

    public bool HasTabOpen { get; set; }

    public void Init()
    {
        HasTabOpen = false;
        CustomCreatureManager.Instance.PlayerCustomCreatureUpdated += PrepareBeforeShowPopUp;
        for (int i = 0; i < partButtons.Length; i++)
        {
            int slot = i;
            partButtons[i].OnClick += () => CustomCreatureManager.Instance.PutNextOwnedPart(slot);
        }
        openChestButton.OnClick += OpenChestButtonClickHandler;
        chestPartUI.gameObject.SetActive(false);
        for (int i = 0; i < chestIAPItems.Length; i++)
        {
            chestIAPItems[i].Init();
            chestIAPItems[i].AssignShopItem(ShopManager.Instance.ChestItems[i]);
            chestIAPItems[i].OnChestPurchased += (item, shopItem) => PrepareBeforeShowPopUp();
        }
        foreach (EventChestIAPItem pack in eventChestIAPItems)
        {
            pack.Init();
            pack.OnChestPurchased += (item, shopItem) => PrepareBeforeShowPopUp();
        }
    }

    public void PrepareBeforeShowPopUp()
    {
        CustomCreatureData data = CustomCreatureManager.Instance.PlayerCustomCreatureData;
        customCreatureUI.SetActive(data != null);
        if (data != null)
        {
            customCreatureUI.AssembleCustomCreatureUI(data);
            // A part on both sides counts once, as the stat system adds it once
            statText.SetText(string.Join("\n", data.Parts.Distinct().SelectMany(part => part.statBonus).Select(bonus => bonus.GetDescription(true, true))));
        }
        // The screen's lock follows the crab
        MonoSingleton<PopUpManager>.Instance.customCreatureDetailsPopUp.lockedOverlay.SetActiveWithCheck(data == null);

        int chests = CoopManager.Instance.ChestCount + CoopManager.Instance.EventChestCount;
        chestAmountText.SetLanguageFormatText("ui_custom_chests", "Game", chests);
        openChestButton.IsEnabled = chests > 0;
        foreach (EventChestIAPItem pack in eventChestIAPItems)
        {
            pack.UpdateDisplayInfo();
        }
    }

    public void HidePopUp()
    {
        HasTabOpen = false;
    }

    private void OpenChestButtonClickHandler()
    {
        PartSettings part = CustomCreatureManager.Instance.OpenChest();
        if (part == null)
        {
            return;
        }
        chestPartUI.gameObject.SetActive(true);
        chestPartUI.UpdateItem(part);
        chestPartUI.HideItem();
        chestPartUI.SetTextAlpha(0f);
        // The particles play a moment before the part grows in
        chestPartUI.RevealItem(0.5f).SetDelay(0.5f);
        chestPartUI.FadeInText(1f, 0.3f);
        PrepareBeforeShowPopUp();
        GameManager.Instance.SaveGame();
    }
}
