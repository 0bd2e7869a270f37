// Stands in for the maker's native billing plug-in (IAPAgent): nothing is paid unless a test marks a product paid
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPAgent
{
    // The store's catalogue: product id, price in USD, consumable
    private static readonly (string id, double price, bool consumable)[] catalogue =
    {
        ("com.evmevan.crabwar.gems1", 1.99, true),
        ("com.evmevan.crabwar.gems2", 4.99, true),
        ("com.evmevan.crabwar.gems3", 9.99, true),
        ("com.evmevan.crabwar.gems4", 19.99, true),
        ("com.evmevan.crabwar.gems5", 49.99, true),
        ("com.evmevan.crabwar.gems6", 99.99, true),
        ("com.evmevan.crabwar.chests1", 2.99, true),
        ("com.evmevan.crabwar.chests2", 6.99, true),
        ("com.evmevan.crabwar.chests3", 14.99, true),
        ("com.evmevan.crabwar.bundle.evmevancrab", 4.99, false),
        ("com.evmevan.crabwar.bundle.pearlvaluepack", 9.99, true),
        ("com.evmevan.crabwar.bundle.garnetgemspack", 19.99, true),
        ("com.evmevan.crabwar.amethystgemset", 9.99, true),
        ("com.evmevan.crabwar.emeraldgemset", 9.99, true),
        ("com.evmevan.crabwar.garnetgemset", 9.99, true),
        ("com.evmevan.crabwar.eventchest", 4.99, true),
        ("com.evmevan.crabwar.bundle.xmas", 49.99, true),
        ("com.evmevan.crabwar.bundle.xmasoriginal", 99.99, true),
        ("com.evmevan.crabwar.bundle.cny", 49.99, true),
        ("com.evmevan.crabwar.skin.xmas2018_iap1", 2.99, false),
        ("com.evmevan.crabwar.skin.xmas2018_iap2", 2.99, false),
        ("com.evmevan.crabwar.skin.xmas2018_iap3", 2.99, false),
        ("com.evmevan.crabwar.skin.cny2019_iap1", 2.99, false),
        ("com.evmevan.crabwar.skin.cny2019_iap2", 2.99, false),
        ("com.evmevan.crabwar.skin.cny2019_iap3", 2.99, false),
        ("com.evmevan.crabwar.subscription.vip", 9.99, true),
        ("com.evmevan.crabwar.subscription.viporiginal", 29.99, true),
    };

    private static IAPAgent instance;

    private readonly HashSet<string> paid = new HashSet<string>();
    private readonly List<IAPVerifiedProduct> owned = new List<IAPVerifiedProduct>();
    private string userId = string.Empty;
    private int receiptCount;

    static IAPAgent()
    {
        Driver.OnReset += () => instance = null;
    }

    public static IAPAgent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPAgent();
            }
            return instance;
        }
    }

    // For tests only: the player pays for the next purchase of this product
    public void MarkPaid(string identifier)
    {
        paid.Add(identifier);
    }

    public void init(Action<IAPCode, string> initCallback)
    {
        initCallback(IAPCode.SUCCESS, string.Empty);
    }

    public void setUserId(string userId)
    {
        this.userId = userId ?? string.Empty;
    }

    public void requestIAPProduct(Action<IAPCode, string, List<IAPProduct>, List<IAPVerifiedProduct>> requestIAPProductCompletedCallback)
    {
        List<IAPProduct> products = new List<IAPProduct>();
        foreach (var item in catalogue)
        {
            products.Add(new IAPProduct { m_id = item.id, m_price = "$" + item.price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), m_priceValue = item.price });
        }
        requestIAPProductCompletedCallback(IAPCode.SUCCESS, string.Empty, products, new List<IAPVerifiedProduct>(owned));
    }

    public void purchaseItem(string identifier, Action<IAPCode, string, IAPVerifiedProduct> purchaseCompletedCallback)
    {
        if (Array.FindIndex(catalogue, c => c.id == identifier) < 0)
        {
            purchaseCompletedCallback(IAPCode.PLUGIN_ERROR_MSG, "unknown product " + identifier, null);
            return;
        }
        if (!paid.Remove(identifier))
        {
            Console.WriteLine("billing: " + identifier + " not paid");
            purchaseCompletedCallback(IAPCode.PLUGIN_ERROR_MSG, "payment cancelled", null);
            return;
        }
        receiptCount++;
        IAPVerifiedProduct product = new IAPVerifiedProduct
        {
            productId = identifier,
            validationData = new[] { "receipt-" + userId + "-" + receiptCount, "signature-" + receiptCount }
        };
        owned.Add(product);
        purchaseCompletedCallback(IAPCode.SUCCESS, string.Empty, product);
    }

    public void confirmPurchase(string identifier)
    {
        // Consumables are used up; the store keeps the rest for restoring
        if (Array.Exists(catalogue, c => c.id == identifier && c.consumable))
        {
            owned.RemoveAll(p => p.productId == identifier);
        }
    }

    public void restorePurchases(Action<IAPCode, string, List<IAPVerifiedProduct>> restorePurchasesCompleteCallback)
    {
        restorePurchasesCompleteCallback(IAPCode.SUCCESS, string.Empty, new List<IAPVerifiedProduct>(owned));
    }
}
