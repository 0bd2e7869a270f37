using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ErrorCodePopUp : PopUp
{
    public void SetMessage(string message, int code)
    {
        throw new NotImplementedException();
    }

    public void SetTitle(string title)
    {
        throw new NotImplementedException();
    }
}
