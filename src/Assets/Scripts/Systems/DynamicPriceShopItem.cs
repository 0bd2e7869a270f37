/*
 * Shop item whose Price is recomputed on every read by calling a delegate and converting its
 * result to a double.
 */
using System;

public class DynamicPriceShopItem : ShopItem
{
    public Func<object> dynamicPriceDelegate;

    public string specialPriceText;

    public override double Price
    {
        get { return Convert.ToDouble(dynamicPriceDelegate()); }
    }

    public override string SpecialPriceText
    {
        get { return specialPriceText; }
    }
}
