// Stands in for GameAnalytics SDK's GameAnalytics (GameAnalyticsSDK): records the events and writes them to standard error
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    }

    public class GameAnalytics : MonoBehaviour
    {
        public static readonly List<string> RecordedEvents = new List<string>();

        static GameAnalytics()
        {
            Driver.OnReset += RecordedEvents.Clear;
        }

        public static void NewDesignEvent(string eventName)
        {
            RecordedEvents.Add(eventName);
            Console.Error.WriteLine("GameAnalytics design event: " + eventName);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            // The receipt and signature are dropped here; the real SDK sends them with the event
            // for validation.
            RecordedEvents.Add("Business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);
            Console.Error.WriteLine("GameAnalytics business event: " + itemType + ":" + itemId + " " + amount + " " + currency);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            RecordedEvents.Add("Resource:" + flowType + ":" + currency + ":" + amount + ":" + itemType + ":" + itemId);
            Console.Error.WriteLine("GameAnalytics resource event: " + flowType + " " + amount + " " + currency + " " + itemType + ":" + itemId);
        }
    }
}
