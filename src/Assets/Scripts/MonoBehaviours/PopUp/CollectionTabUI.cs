/*
 * Rebuilds every collection entry from CustomCreatureManager each time the tab is opened, and
 * keeps at most one entry highlighted through Select.
 */
using System.Linq;
using Evmevan;
using UnityEngine;

// The Collection tab of the custom crab screen: one entry per crab set, one of them selected at a time. Opened, it
// shows the owned parts' amounts and the new ones, which are then seen.
public class CollectionTabUI : MonoBehaviour
{
    public CollectionItemUI[] items;

    private bool hasTabOpen;

    public bool HasTabOpen
    {
        get { return hasTabOpen; }
        // Setting true refreshes the entries, which also marks every part as seen; setting false
        // changes nothing else.
        set
        {
            hasTabOpen = value;
            if (value)
            {
                UpdateItems();
            }
        }
    }

    public void Init()
    {
        HasTabOpen = false;
        foreach (CollectionItemUI item in items)
        {
            // Copied for each entry so that each click handler selects its own entry.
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

    private void UpdateItems()
    {
        CustomCreatureManager manager = CustomCreatureManager.Instance;
        // items[i] is paired with creatureSets[i], so the two arrays are read in step.
        for (int i = 0; i < items.Length; i++)
        {
            CustomCreatureSaveData set = manager.creatureSets[i];
            string[] keys = { set.Body, set.LClaw, set.RClaw, set.Legs };
            tk2dTextMesh[] amountTexts = { items[i].coreAmountText, items[i].leftAmountText, items[i].rightAmountText, items[i].legsAmountText };
            for (int part = 0; part < keys.Length; part++)
            {
                amountTexts[part].SetText("x" + manager.GetPartLevel(keys[part]));
            }
            items[i].titleText.SetText(Language.Get("ui_custom_set_" + set.Body, "Game"));
            // The set count is the lowest of the four part levels: levels 3, 2, 2 and 5 show x2. A
            // set that uses the same claw key on both sides reads that level twice.
            items[i].setAmountText.SetText("x" + keys.Min(key => manager.GetPartLevel(key)));
            items[i].creatureUI.AssembleCustomCreatureUI(manager.GetCustomCreatureData(set));
            // Computed before SeeParts clears the new flags below, so this order must be kept.
            items[i].itemAlertIcon.SetActive(keys.Select(manager.GetOwnedPart).Any(part => part != null && part.New));
        }
        manager.SeeParts();
    }

    private void Select(CollectionItemUI selected)
    {
        foreach (CollectionItemUI item in items)
        {
            item.ShowSelectedUI(item == selected);
        }
    }
}
