/*
 * Forwards business, design and resource events to GameAnalytics through static helpers. The only
 * instance state is the list of unique-event keys, which init registers with the save system and
 * which is written and read back as JSON. SendUniqueDesignEvent checks and grows that list through
 * the singleton before sending, so the key, not the event name, decides what counts as a repeat.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using Newtonsoft.Json;

// Sends the game's events to GameAnalytics; unique design events are sent once per player (saved under "Analytics")
public class AnalyticsManager : MonoSingleton<AnalyticsManager>, ISaveGameDataHandler
{
    public enum ResourceFlowType
    {
        Sink,
        Source,
    }

    private List<string> uniqueEvents = new List<string>();

    protected override void init()
    {
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("Analytics", this);
    }

    public static void SendBusinessEvent(ShopItem shopItem, string[] receiptValidationData, string cartType, string itemType)
    {
        // The receipt data may be null or shorter than two entries; a missing receipt or signature
        // is sent as an empty string.
        string receipt = receiptValidationData != null && receiptValidationData.Length > 0 ? receiptValidationData[0] : string.Empty;
        string signature = receiptValidationData != null && receiptValidationData.Length > 1 ? receiptValidationData[1] : string.Empty;
        // The currency is always USD and the price is sent in cents, e.g. a price of 4.99 gives
        // Math.Round(499.0000…) = 499.
        GameAnalytics.NewBusinessEventGooglePlay("USD", (int)System.Math.Round(shopItem.price * 100d), itemType, shopItem.analyticsItemId, cartType, receipt, signature);
    }

    public static void SendDesignEvent(string eventName)
    {
        GameAnalytics.NewDesignEvent(eventName);
    }

    public static void SendResourceEvent(ResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
    {
        GameAnalytics.NewResourceEvent(flowType == ResourceFlowType.Sink ? GAResourceFlowType.Sink : GAResourceFlowType.Source, currency, amount, itemType, itemId);
    }

    public static void SendUniqueDesignEvent(string uniqueKey, string eventName)
    {
        if (Instance.uniqueEvents.Contains(uniqueKey))
        {
            return;
        }

        // The key is recorded before sending, and it is persisted only when the game next saves
        // through GetSaveGameData.
        Instance.uniqueEvents.Add(uniqueKey);
        SendDesignEvent(eventName);
    }

    public string GetSaveGameData()
    {
        AnalyticsManagerSaveData saveData = new AnalyticsManagerSaveData();
        saveData.Unique = new List<string>(uniqueEvents);
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        AnalyticsManagerSaveData saveData = JsonConvert.DeserializeObject<AnalyticsManagerSaveData>(dataString);
        // A save without the list gives an empty list rather than null, so the Contains check in
        // SendUniqueDesignEvent keeps working.
        uniqueEvents = saveData.Unique ?? new List<string>();
    }
}
