// Stands in for GameAnalytics SDK's GameAnalytics (GameAnalyticsSDK): records the events and writes them to standard error
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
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
    }
}
