/*
 * Suggests gem packs to buy when the player is short of gems, using two list items. Init runs
 * once, guarded by isInit. It picks the best-value pack by gems per unit of price and fixes a
 * most-popular pack. UpdateListItems calls Init first if needed. It then puts the smallest pack
 * that covers the shortfall in the first slot and chooses what the second slot shows.
 */
using UnityEngine;
using Evmevan;

public class NotEnoughGemPopUp : PopUp
{
    /// <summary>
    /// Index 0 holds the just-enough pack and index 1 the second suggestion, so at least two
    /// entries are needed.
    /// </summary>
    [SerializeField] public NotEnoughGemPopUpListItem[] items;

    private GemShopItem bestValueItem;
    private GemShopItem mostPopularItem;

    public override bool Init()
    {
        if (!isInit && base.Init())
        {
            bestValueItem = ShopManager.Instance.GemItems[0];
            int gemQuantity = ShopManager.Instance.GemItems[0].quantity;
            // Price is floored at 1 so a zero price cannot divide by zero; e.g. 500 gems at 4.99
            // scores about 100.2.
            double bestValueScore = (double)gemQuantity / System.Math.Max(ShopManager.Instance.GemItems[0].Price, 1d);

            for (int i = 1; i < ShopManager.Instance.GemItems.Count; i++)
            {
                gemQuantity = ShopManager.Instance.GemItems[i].quantity;
                double score = (double)gemQuantity / System.Math.Max(ShopManager.Instance.GemItems[i].Price, 1d);
                // The comparison is strict, so on a tie the earlier item is kept.
                if (score > bestValueScore)
                {
                    bestValueItem = ShopManager.Instance.GemItems[i];
                    bestValueScore = score;
                }
            }


            // Fixed to the third gem item, so the shop needs at least three gem items.
            mostPopularItem = ShopManager.Instance.GemItems[2];

            items[1].AssignShopItem(mostPopularItem);
            items[1].UpdateNameText(Language.Get("ui_popup_notenoughgems_bestvalue", "Game"));

            return true;
        }

        return false;
    }

    public void UpdateListItems(int gemsNeeded)
    {
        if(!isInit)
        {
            Init();
        }
        
        // The shortfall is measured against the displayed gem count; e.g. needing 300 with 120
        // shown gives 180 missing.
        int gemsMissing = gemsNeeded - PlayerSystem.Instance.DisplayedGems;
        GemShopItem justEnoughItem = null;
        int justEnoughGemQuantity = int.MaxValue;
        for(int i = 0; i < ShopManager.Instance.GemItems.Count; i++)
        {
            int gemQuantity = ShopManager.Instance.GemItems[i].quantity;
            // A pack must hold strictly more than the shortfall, and the smallest such quantity
            // wins; with 180 missing and packs of 100, 250 and 500, the 250 pack is chosen.
            if(gemQuantity > gemsMissing && gemQuantity < justEnoughGemQuantity)
            {
                justEnoughItem = ShopManager.Instance.GemItems[i];
                justEnoughGemQuantity = gemQuantity;
            }
        }

        // When no pack is large enough, the best-value pack is suggested instead.
        if(justEnoughItem == null){
            justEnoughItem = bestValueItem;

        }

        items[0].AssignShopItem(justEnoughItem);
        items[0].UpdateNameText(Language.Get("ui_popup_notenoughgems_justenough", "Game"));

        // Keeps the two slots from showing the same pack: if the just-enough pack is the
        // most-popular one, the second slot gets the best-value pack.
        if(justEnoughItem == mostPopularItem)
        {
            items[1].AssignShopItem(bestValueItem);
            items[1].UpdateNameText(Language.Get("ui_popup_notenoughgems_mostpopular", "Game"));
        }else
        {
            items[1].AssignShopItem(mostPopularItem);
            items[1].UpdateNameText(Language.Get("ui_popup_notenoughgems_bestvalue", "Game"));
        }
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
    }
}
