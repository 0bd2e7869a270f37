/*
 * Keeps a table of events and answers whether one is active. It also polls once a second for
 * changes in the set of active events. Start builds the first comma-joined list of active codes,
 * updates the butterfly HUD button and raises OnEventLoaded. CheckEventsUpdated compares a fresh
 * list with the stored one, and on any change it updates the button and raises OnEventUpdated.
 * Completed event codes are saved under Events and make an event inactive whatever its dates.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class EventsManager : MonoSingleton<EventsManager>, ISaveGameDataHandler
{
    /// <summary>
    /// The first two entries carry day-of-month ranges, and the others carry start and end dates;
    /// EventData.IsActive judges each against the given time.
    /// </summary>
    public List<EventData> events = new List<EventData>
    {
        new EventData { eventCode = "MONTHLY_GENE", monthlyStartDay = 1, monthlyEndDay = 2 },
        new EventData { eventCode = "MONTHLY", monthlyStartDay = 3, monthlyEndDay = 31 },
        new EventData { eventCode = "CNY2018_COOP2", startDate = new DateTime(2018, 2, 14), endDate = new DateTime(2018, 3, 1) },
        new EventData { eventCode = "EASTER2018_COOP", startDate = new DateTime(2018, 3, 29), endDate = new DateTime(2018, 4, 9) },
        new EventData { eventCode = "HLWN2018_COOPMONSTER", startDate = new DateTime(2018, 10, 26), endDate = new DateTime(2018, 11, 5) },
        new EventData { eventCode = "CNY2019_BFLY", startDate = new DateTime(2019, 2, 1), endDate = new DateTime(2019, 2, 20) },
    };

    List<string> completedEvents = new List<string>();
    string activeEvents;
    /// <summary>
    /// Null until the first update, so the first time the button is shown its handler is always
    /// set. After that the handler is set again only when the upcoming or running state flips.
    /// </summary>
    bool? isButterflyButtonForFutureEvent;

    public event Action OnEventLoaded;

    public event Action OnEventUpdated;

    protected override void init()
    {
        // Guards against registering with the save system twice.
        if (isInit)
        {
            return;
        }
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("Events", this);
    }

    void Start()
    {
        activeEvents = GetActiveEvents();
        UpdateButterflyEventButton();
        if (OnEventLoaded != null)
        {
            OnEventLoaded();
        }
        // InvokeRepeating finds the method by its name string, so renaming CheckEventsUpdated
        // would stop the polling without a compile error.
        InvokeRepeating("CheckEventsUpdated", 1f, 1f);
    }

    // The HUD's butterfly button is out while the butterfly event runs (it opens the event popup) or is to come
    // (it opens the notice; once the event starts the event popup opens over it)
    void UpdateButterflyEventButton()
    {
        UIManager ui = MonoSingleton<UIManager>.Instance;
        string eventCode = MonoSingleton<FairyManager>.Instance.eventCode;
        // Counts as upcoming only when the server time is synced and earlier than the event's
        // start; without a sync it is never upcoming.
        bool isFutureEvent = TimeManager.Instance.IsServerTimeSync && TimeManager.Instance.ServerUtcTime < GetEventByEventCode(eventCode).startDate;
        // The button is hidden when the event is neither upcoming nor running.
        if (!isFutureEvent && !CheckIsEventActive(eventCode, true))
        {
            ui.HideButterflyEventButton();
            return;
        }
        if (isButterflyButtonForFutureEvent != isFutureEvent)
        {
            isButterflyButtonForFutureEvent = isFutureEvent;
            ui.SetEventButtonHandler(isFutureEvent);
        }
        ui.ShowButterflyEventButton(true);
    }

    void CheckEventsUpdated()
    {
        string current = GetActiveEvents();
        // Comparing the joined strings catches any event starting or ending, e.g. "A" becoming
        // "A,B" triggers one update.
        if (current != activeEvents)
        {
            activeEvents = current;
            UpdateButterflyEventButton();
            if (OnEventUpdated != null)
            {
                OnEventUpdated();
            }
        }
    }

    string GetActiveEvents()
    {
        List<string> active = new List<string>();
        foreach (EventData eventData in events)
        {
            if (CheckIsEventActive(eventData.eventCode, true))
            {
                active.Add(eventData.eventCode);
            }
        }
        // The table order is kept, so the same active set always produces the same string and does
        // not trigger false updates.
        return string.Join(",", active);
    }

    // With useServerTime the event counts only once the server time is known.
    public bool CheckIsEventActive(string eventCode, bool useServerTime = false)
    {
        EventData eventData = GetEventByEventCode(eventCode);
        // Unknown codes and completed events both count as inactive.
        if (eventData == null || completedEvents.Contains(eventCode))
        {
            return false;
        }
        // Without a sync, a server-time check returns false rather than falling back to the device
        // clock. Without useServerTime, device UTC is used.
        if (useServerTime && !TimeManager.Instance.IsServerTimeSync)
        {
            return false;
        }
        return eventData.IsActive(useServerTime ? TimeManager.Instance.ServerUtcTime : DateTime.UtcNow);
    }

    public EventData GetEventByEventCode(string eventCode)
    {
        // Returns the first entry with the code, or null when there is none.
        return events.Find(eventData => eventData.eventCode == eventCode);
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(new EventsManagerSaveData { completedEvents = completedEvents });
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        EventsManagerSaveData saveData = JsonConvert.DeserializeObject<EventsManagerSaveData>(dataString);
        // A save without the list gives an empty list rather than null.
        completedEvents = saveData.completedEvents ?? new List<string>();
    }
}
