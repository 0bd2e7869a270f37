using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameAgent : MonoSingleton<GameAgent>
{
    public void connect(object gameAgentLoginHandler)
    {
        throw new NotImplementedException();
    }

    public bool isLogined()
    {
        throw new NotImplementedException();
    }

    public void showAchievementUI()
    {
        throw new NotImplementedException();
    }
}
