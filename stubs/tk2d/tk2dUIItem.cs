// Stands in for 2D Toolkit's tk2dUIItem: raises its events when SimulateClick touches it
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

    // A finger pressing the item and lifting over it: down, then up and click, then release.
    public virtual void SimulateClick()
    {
        OnDown?.Invoke();
        OnDownUIItem?.Invoke(this);
        OnUp?.Invoke();
        OnUpUIItem?.Invoke(this);
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        OnRelease?.Invoke();
        OnReleaseUIItem?.Invoke(this);
    }
}
