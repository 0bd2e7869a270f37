/*
 * Fills the shop's scrollable list once from the shop manager's items. The prebuilt perk and pearl
 * pack entries take the first items in order. Each remaining item gets a new entry cloned from
 * listItemTemplate and inserted into the scroll layout. The scroll area's lengths are then taken
 * from the layout sizer.
 */
using UnityEngine;

public class ShopMenuList : MonoBehaviour {
    public ShopMenuListItemWithDesc[] perksListItemTemplate;
    public ShopMenuListItem[] pearlPackListItemTemplate;
    public ShopMenuListItem listItemTemplate;
    public tk2dUIScrollableArea scrollableArea;
    public tk2dUILayoutContainerSizer layoutContainerSizer;

    private bool isInit;

    private const int layoutItemCount = 6;

    public void Init() {
        // Guards against a second build, which would add duplicate cloned entries.
        if(isInit) return;

        InitListItems();

        // Content length is read after the entries are added so that it covers them; the object is
        // switched on and off before the visible length is read, and it is left inactive.
        scrollableArea.ContentLength = layoutContainerSizer.GetInnerSize (). y;
        gameObject.SetActive(true);
        gameObject.SetActive(false);
        scrollableArea.VisibleAreaLength = (layoutContainerSizer.GetMaxBounds(). y - layoutContainerSizer.GetMinBounds().y);

        isInit = true;
    }

    public void Refresh() {
        layoutContainerSizer.Refresh();
    }

    private void InitListItems() {
        //Destroy the extra list items left over
        while(scrollableArea.ContentLayoutContainer.layoutItems.Count > layoutItemCount) {
            // Index 6 is always the first layout item past the six that are kept, so each pass
            // removes one until six remain.
            var tempLayout = (scrollableArea.ContentLayoutContainer.layoutItems [layoutItemCount].layout);
            scrollableArea.ContentLayoutContainer.RemoveLayout(tempLayout);
            Destroy(tempLayout.gameObject);
        }

        int itemIndex = 0;
        //Setup Perk List
        for(int i = 0; i < perksListItemTemplate.Length; i++) {
            var perkLi = perksListItemTemplate [i];
            perkLi.transform.SetLocalPositionZ(0);
            perkLi.parentList = this;
            // Items needs at least as many entries as the perk and pearl templates together,
            // because these lookups index it directly.
            perkLi.AssignShopItem(MonoSingleton<ShopManager>.Instance.Items[itemIndex]);
            perkLi.gameObject.SetActive(true);
            itemIndex++;
        }
        //Setup Pearl Pack List
        for(int i = 0; i < pearlPackListItemTemplate.Length; i++) {
            var pearlPackLi = pearlPackListItemTemplate [i];
            pearlPackLi.transform.SetLocalPositionZ(0);
            pearlPackLi.parentList = this;
            pearlPackLi.AssignShopItem(MonoSingleton<ShopManager>.Instance.Items[i + itemIndex]);
            pearlPackLi.gameObject.SetActive(true);
        }
        itemIndex += pearlPackListItemTemplate.Length;

        //Setup the rest of the list items
        for(int i = itemIndex; i < MonoSingleton<ShopManager>.Instance.Items.Count; i++) {
            var li = Instantiate<ShopMenuListItem>(listItemTemplate);
            // With 2 perk and 3 pearl templates, item 5 is the first one cloned and it goes in at
            // layout index 6.
            scrollableArea.ContentLayoutContainer.AddLayoutAtIndex(li.uiLayout, tk2dUILayoutItem.FixedSizeLayoutItem(), i + 1);

            li.transform.SetLocalPositionZ(0);
            
            li.parentList = this;
            li.AssignShopItem(MonoSingleton<ShopManager>.Instance.Items[i]);
            li.gameObject.SetActive(true);
        }
    }
}
