/*
 * Serialized list of ids of events that have been completed.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class EventsManagerSaveData
{
    public List<string> completedEvents;
}
