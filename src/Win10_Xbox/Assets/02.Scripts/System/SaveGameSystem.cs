using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SaveGameSystem : MonoSingleton<SaveGameSystem>
{
    public void RegisterSaveGameData(string arg0, ISaveGameDataHandler arg1)
    {
        throw new NotImplementedException();
    }

    public void RegisterSaveGameData(string arg0, PlayerCreatureSystem instance)
    {
        throw new NotImplementedException();
    }
}
