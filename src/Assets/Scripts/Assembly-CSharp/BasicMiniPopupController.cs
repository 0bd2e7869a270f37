using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BasicMiniPopupController
{
    public void RegisterMinipoup(MiniPopup miniPopup)
    {
        throw new NotImplementedException();
    }
}
