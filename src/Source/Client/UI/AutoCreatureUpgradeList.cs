/*
 * Builds the queens tab once. Init prepares the template row and the skill prefab of the queen
 * details pop-up, then clones the template for each queen slot into the scroll area's layout in
 * slot order. It then destroys the template and sizes the scroll content. The isInit guard lets
 * Init be called before Awake without building twice, and a second build could not work anyway
 * because the template is gone. PrestigeReset later points every row at the slot with its index.
 */
using UnityEngine;

// The queens tab: one row per queen, made from the template row.
public class AutoCreatureUpgradeList : MonoBehaviour
{
    public AutoCreatureUpgradeListItem listItemTemplate;

    public tk2dUIScrollableArea scrollableArea;
    public tk2dUILayoutContainerSizer layoutContainerSizer;

    private AutoCreatureUpgradeListItem[] listItems = new AutoCreatureUpgradeListItem[0];
    private bool isInit;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (isInit)
            return;

        // Scene data: a row's skill icon is a sprite, its +N buttons sit in their container, and a skill row of the queen details is a skill item.
        if (listItemTemplate.skillIconPrefab.GetComponent<tk2dBaseSprite>() == null)
            listItemTemplate.skillIconPrefab.AddComponent<tk2dSprite>();
        // SetParent with false keeps each button's local position, which is now relative to the
        // container.
        foreach (UpgradeButton button in listItemTemplate.extraUpgradeButtons)
            button.transform.SetParent(listItemTemplate.extraUpgradeButtonsContainer.transform, false);
        listItemTemplate.upgradeButtonUiItemEx = GameManager.ItemEx(listItemTemplate.upgradeButton, listItemTemplate.upgradeButtonUiItemEx);
        GameObject skillItemPrefab = ((AutoCreatureDetailsPopUp)MonoSingleton<PopUpManager>.Instance.GetPopUp(PopUpManager.PopUpType.AUTO_CREATURE_DETAILS)).skillItemPrefab;
        if (skillItemPrefab.GetComponent<AutoCreatureDetailsPopUpSkillItem>() == null)
            skillItemPrefab.AddComponent<AutoCreatureDetailsPopUpSkillItem>();

        CreatureSlot[] slots = AutoCreatureSystem.Instance.CreatureSlots;
        listItems = new AutoCreatureUpgradeListItem[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            AutoCreatureUpgradeListItem listItem = Instantiate(listItemTemplate, scrollableArea.ContentLayoutContainer.transform);
            listItem.name = "queen" + i;
            // Inserting at index i keeps the layout order the same as the slot order.
            scrollableArea.ContentLayoutContainer.AddLayoutAtIndex(listItem.uiLayout, tk2dUILayoutItem.FixedSizeLayoutItem(), i);
            listItem.transform.SetLocalPositionZ(0);
            listItem.parentList = this;
            listItem.AssignCreatureSlot((AutoCreatureSlot)slots[i]);
            listItem.gameObject.SetActive(true);
            listItems[i] = listItem;
        }

        // The template is only copied.
        DestroyImmediate(listItemTemplate.gameObject);

        // Measured after every row has been added, so the scroll length covers all rows.
        scrollableArea.ContentLength = layoutContainerSizer.GetInnerSize().y;
        isInit = true;
    }

    public void PrestigeReset()
    {
        for (int i = 0; i < listItems.Length; i++)
        {
            // Relies on listItems holding one row per slot, as built in Init, so it must run after
            // Init.
            listItems[i].AssignCreatureSlot(AutoCreatureSystem.Instance.GetCreatureSlot(i));
        }
    }
}
