using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FairyAdPopUp : PopUp
{
    public void SetCallbacks(Action onOptionYesCallback, object arg1)
    {
        throw new NotImplementedException();
    }

    public void SetFairyBonus(Fairy.Bonus bonus)
    {
        throw new NotImplementedException();
    }

    public void ShowCollectButton(Action onCollectCallback)
    {
        throw new NotImplementedException();
    }
}
