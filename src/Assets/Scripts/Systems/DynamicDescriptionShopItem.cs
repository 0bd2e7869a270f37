/*
 * Shop item whose Description treats the base description as a format string and fills it, on
 * every read, with the values the delegate returns.
 */
using System;

public class DynamicDescriptionShopItem : ShopItem
{
    public Func<object[]> dynamicDescriptionDelegate;

    public string specialPriceText;

    public override string Description
    {
        get { return string.Format(base.Description, dynamicDescriptionDelegate()); }
    }

    public override string SpecialPriceText
    {
        get { return specialPriceText; }
    }
}
