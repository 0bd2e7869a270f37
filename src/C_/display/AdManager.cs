using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AdManager : MonoSingleton<AdManager>
{
    public enum VideoAdResult
    {
        SUCCESS,
        TIMEOUT,
        NOADS,
        DISABLED,
    }

    public void ShowMoreGames()
    {
        throw new NotImplementedException();
    }

    public void ShowVideoAds(string arg0, Action<AdManager.VideoAdResult> showVideoAdCallback)
    {
        throw new NotImplementedException();
    }
}
