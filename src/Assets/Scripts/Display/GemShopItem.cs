/*
 * Shop item whose name and description are localized format strings from the shop sheet, each
 * filled with its quantity.
 */
using Evmevan;

public class GemShopItem : ShopItem
{
    public override string Name
    {
        get { return string.Format(Language.Get("gemgenericformat_name", SHEET_SHOP), quantity); }
    }

    public override string Description
    {
        get { return string.Format(Language.Get("gemgenericformat_desc", SHEET_SHOP), quantity); }
    }
}
