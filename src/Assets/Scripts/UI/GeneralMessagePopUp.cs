using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GeneralMessagePopUp : PopUp
{
    public void SetIcon(tk2dSpriteData icon)
    {
        throw new NotImplementedException();
    }

    public void SetMessage(string message)
    {
        throw new NotImplementedException();
    }

    public void SetTitle(string title)
    {
        throw new NotImplementedException();
    }
}
