using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MiniPopupController
{
    public void CloseAllPopup()
    {
        throw new NotImplementedException();
    }

    public void RegisterPopupButton(MiniPopupButton arg0)
    {
        throw new NotImplementedException();
    }
}
