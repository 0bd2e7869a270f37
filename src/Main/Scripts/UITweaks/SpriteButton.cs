using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpriteButton : MonoBehaviour
{
    public virtual bool IsEnabled { get; set; }

    public event Action OnClick;

    public event Action<tk2dUIItem> OnClickUIItem;

    protected virtual void Awake()
    {
        throw new NotImplementedException();
    }

    protected virtual void Start()
    {
        throw new NotImplementedException();
    }

    public void TriggerClick()
    {
        throw new NotImplementedException();
    }

    protected virtual void UIItemClickHandler(tk2dUIItem uiItem)
    {
        throw new NotImplementedException();
    }
}
