/*
 * Builds a scrollable list with one item per entry in PowerUpManager's powerUps array, each item
 * cloned from a template and appended to the scroll area's layout container. Init runs its body
 * only on the first call, setting the content length and visible area. PrestigeReset destroys
 * every item and rebuilds the list from the current array.
 */
using UnityEngine;

public class PowerUpUpgradeList : MonoBehaviour
{
    public Camera uiCamera;

    public PowerUpUpgradeListItem listItemTemplate;

    public tk2dUIScrollableArea scrollableArea;
    public tk2dUILayoutContainerSizer layoutContainerSizer;

    private bool isInit = false;

    public void Init()
    {
        if (isInit == true) return;

        InitListItems();

        scrollableArea.ContentLength = layoutContainerSizer.GetInnerSize().y;

        // Activating once makes the layout items initialize their sizes
        gameObject.SetActive(true);
        gameObject.SetActive(false);

        // Calculate maximum visible area of the list
        scrollableArea.VisibleAreaLength = layoutContainerSizer.GetMaxBounds().y - layoutContainerSizer.GetMinBounds().y;

        isInit = true;
    }

    public void Refresh()
    {
        layoutContainerSizer.Refresh();
    }

    private void InitListItems()
    {
        for (int i = 0; i < PowerUpManager.Instance.powerUps.Length; i++)
        {
            PowerUpUpgradeListItem listItem = Instantiate(listItemTemplate);
            // Inserting at the current ItemCount appends, so the items keep the powerUps order.
            scrollableArea.ContentLayoutContainer.AddLayoutAtIndex(listItem.uiLayout, tk2dUILayoutItem.FixedSizeLayoutItem(), scrollableArea.ContentLayoutContainer.ItemCount);
            listItem.transform.SetLocalPositionZ(0);

            listItem.parentList = this;

            listItem.AssignPowerUp(PowerUpManager.Instance.powerUps[i]);
            listItem.gameObject.SetActive(true);
        }
    }

    private void ResetList()
    {
        // Index 0 is removed each time until the list is empty, so removals never shift an index
        // that is still to be visited.
        while (scrollableArea.ContentLayoutContainer.layoutItems.Count > 0)
        {
            var layout = scrollableArea.ContentLayoutContainer.layoutItems[0].layout;
            scrollableArea.ContentLayoutContainer.RemoveLayout(layout);
            Destroy(layout.gameObject);
        }
    }

    public void PrestigeReset()
    {
        ResetList();
        InitListItems();
    }
}
