using UnityEngine;

// The Collection tab of the custom crab screen: its entries, one of them selected at a time.
public class CollectionTabUI : MonoBehaviour
{
    public CollectionItemUI[] items;

    public bool HasTabOpen { get; set; }

    public void Init()
    {
        HasTabOpen = false;
        foreach (CollectionItemUI item in items)
        {
            CollectionItemUI clickedItem = item;
            item.Init();
            item.button.OnClick += () => Select(clickedItem);
        }
    }

    public void PrepareBeforeShowPopUp()
    {
        Select(null);
    }

    public void HidePopUp()
    {
        HasTabOpen = false;
        Select(null);
    }

    private void Select(CollectionItemUI selected)
    {
        foreach (CollectionItemUI item in items)
        {
            item.ShowSelectedUI(item == selected);
        }
    }
}
