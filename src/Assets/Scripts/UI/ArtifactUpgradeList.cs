/*
 * Builds one row per artifact known to ArtifactManager by cloning a hidden template into the
 * scroll area's layout container, then redraws every row whenever the manager reports an update.
 * Init must run before the list is used. It subscribes to OnArtifactsUpdated, and OnDestroy
 * unsubscribes only while the manager instance still exists. The scroll content and visible
 * lengths are measured from the layout sizer during Init.
 */
using UnityEngine;

// The mutations tab of the menu: one row per mutation, owned or not
public class ArtifactUpgradeList : MonoBehaviour
{
    public ArtifactItem listItemTemplate;

    public tk2dUIScrollableArea scrollableArea;
    public tk2dUILayoutContainerSizer layoutContainerSizer;

    private ArtifactItem[] listItems = new ArtifactItem[0];
    private bool isInit = false;

    public void Init()
    {
        // Guards against repeat calls, which would duplicate the rows and the event subscription.
        if (isInit == true) return;

        // The template stays hidden, so only its clones appear in the list.
        listItemTemplate.gameObject.SetActive(false);
        InitListItems();
        MonoSingleton<ArtifactManager>.Instance.OnArtifactsUpdated += ArtifactsUpdatedHandler;

        scrollableArea.ContentLength = layoutContainerSizer.GetInnerSize().y;

        // Activating once makes the layout items initialize their sizes
        gameObject.SetActive(true);
        gameObject.SetActive(false);

        // Measured after the activation toggle so it reads the sizes the layout items have just
        // set.
        scrollableArea.VisibleAreaLength = layoutContainerSizer.GetMaxBounds().y - layoutContainerSizer.GetMinBounds().y;

        isInit = true;
    }

    private void OnDestroy()
    {
        if (MonoSingleton<ArtifactManager>.isInstanceReady)
            MonoSingleton<ArtifactManager>.Instance.OnArtifactsUpdated -= ArtifactsUpdatedHandler;
    }

    private void InitListItems()
    {
        var artifacts = MonoSingleton<ArtifactManager>.Instance.Artifacts;
        // Rows map to the manager's artifacts by index, so listItems[i] shows artifacts[i].
        listItems = new ArtifactItem[artifacts.Count];
        for (int i = 0; i < artifacts.Count; i++)
        {
            ArtifactItem listItem = Instantiate(listItemTemplate);
            // Inserting at the current item count appends the row at the end of the container.
            scrollableArea.ContentLayoutContainer.AddLayoutAtIndex(listItem.uiLayout, tk2dUILayoutItem.FixedSizeLayoutItem(), scrollableArea.ContentLayoutContainer.ItemCount);
            listItem.transform.SetParent(scrollableArea.ContentLayoutContainer.transform, false);
            listItem.transform.SetLocalPositionZ(0);

            listItem.AssignArtifact(artifacts[i]);
            listItem.gameObject.SetActive(true);
            listItem.UpdateDisplay();
            listItems[i] = listItem;
        }
    }

    // A bought or extracted mutation changes its row
    private void ArtifactsUpdatedHandler()
    {
        foreach (ArtifactItem listItem in listItems)
            listItem.UpdateDisplay();
        // Runs after the redraw so the sizer takes any changed rows into account.
        layoutContainerSizer.Refresh();
    }
}
