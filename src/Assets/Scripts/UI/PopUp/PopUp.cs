using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PopUp : MonoBehaviour
{
    public SpriteButton closeButton;

    public bool delayButtonsEnabling;

    public bool isCancellable;

    public bool isInit;

    public event Action<PopUp> OnPopUpHidden;

    public virtual void CancelPopUp()
    {
        throw new NotImplementedException();
    }

    protected virtual void CloseButtonClickHandler()
    {
        throw new NotImplementedException();
    }

    public virtual void DisableButtons()
    {
        throw new NotImplementedException();
    }

    public virtual void EnableButtons()
    {
        throw new NotImplementedException();
    }

    public virtual void HidePopUp(bool isSilent = default)
    {
        throw new NotImplementedException();
    }

    public virtual bool Init()
    {
        throw new NotImplementedException();
    }

    protected virtual void OverlayClickHandler()
    {
        throw new NotImplementedException();
    }

    protected virtual void PrepareBeforeShowPopUp()
    {
        throw new NotImplementedException();
    }

    public virtual void ShowPopUp(bool isSilent = default)
    {
        throw new NotImplementedException();
    }

    protected virtual void Start()
    {
        throw new NotImplementedException();
    }
}
