// Stands in for the project's tk2d add-on tk2dUIItemEx: a tk2dUIItem that also reports double clicks and long presses
using System;

public class tk2dUIItemEx : tk2dUIItem
{
    public event Action<tk2dUIItem> OnDoubleClickUIItem;
    public event Action<tk2dUIItem> OnLongPressUIItem;

    public void SimulateDoubleClick()
    {
        SimulateClick();
        SimulateClick();
        OnDoubleClickUIItem?.Invoke(this);
    }

    public void SimulateLongPress()
    {
        OnLongPressUIItem?.Invoke(this);
    }
}
