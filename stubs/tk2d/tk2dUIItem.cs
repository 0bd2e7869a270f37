// Stands in for 2D Toolkit's tk2dUIItem: raises its events when the Player or a test touches it
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnUpUIItem;
    public event Action<tk2dUIItem> OnClickUIItem;
    public event Action<tk2dUIItem> OnReleaseUIItem;

    // A finger pressing the item (the Player's click and hold): down; lifting over it: up and click, then release.
    public virtual void SimulateDown()
    {
        OnDown?.Invoke();
        OnDownUIItem?.Invoke(this);
    }

    // The finger lifts over the item: a click unless the item took the press as something else
    public virtual void SimulateUp()
    {
        OnUp?.Invoke();
        OnUpUIItem?.Invoke(this);
        if (TakesClick())
        {
            OnClick?.Invoke();
            OnClickUIItem?.Invoke(this);
        }
        OnRelease?.Invoke();
        OnReleaseUIItem?.Invoke(this);
    }

    // tk2d keeps a pressed item's touch until it is exited and released; this item holds no touch state between frames.
    public void Exit()
    {
    }

    public void Release()
    {
    }

    protected virtual bool TakesClick()
    {
        return true;
    }
}
