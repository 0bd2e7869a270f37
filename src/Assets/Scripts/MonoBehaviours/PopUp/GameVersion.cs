using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameVersion : MonoSingleton<GameVersion>
{
    public object GetVersionCode()
    {
        throw new NotImplementedException();
    }

    public string GetVersionString()
    {
        throw new NotImplementedException();
    }
}
