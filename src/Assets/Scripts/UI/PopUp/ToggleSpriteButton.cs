using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ToggleSpriteButton : MonoBehaviour
{
    public tk2dUIItem uiItem;

    public virtual bool IsEnabled { get; set; }

    public event Action OnClick;

    public event Action<tk2dUIItem> OnClickUIItem;

    public tk2dUIItem GetUIItem()
    {
        throw new NotImplementedException();
    }

    protected virtual void Start()
    {
        throw new NotImplementedException();
    }
}
