using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EventsManager : MonoSingleton<EventsManager>
{
    public event Action OnEventLoaded;

    public event Action OnEventUpdated;

    public bool CheckIsEventActive(string arg0, bool arg1 = default)
    {
        throw new NotImplementedException();
    }

    public EventData GetEventByEventCode(string arg0)
    {
        throw new NotImplementedException();
    }
}
