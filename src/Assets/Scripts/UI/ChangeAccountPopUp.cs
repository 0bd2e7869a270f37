using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ChangeAccountPopUp : PopUp
{
    public void SetCallbacks(Action onYesCallback, Action onNoCallback)
    {
        throw new NotImplementedException();
    }
}
