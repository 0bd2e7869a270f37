// Stands in for the project's tk2d add-on tk2dUIItemEx: a tk2dUIItem that also tells a double click (a second click
// within doubleClickTime of the first) and a long press (held down for longPressTime, which then makes no click)
using System;
using UnityEngine;

public class tk2dUIItemEx : tk2dUIItem
{
    public float doubleClickTime = 0.3f;
    public float longPressTime = 0.5f;

    private float lastClickTime = float.NegativeInfinity;
    private float downTime;
    private bool isDown;
    private bool isLongPressed;

    public event Action<tk2dUIItem> OnDoubleClickUIItem;
    public event Action<tk2dUIItem> OnLongPressUIItem;

    public override void SimulateDown()
    {
        isDown = true;
        isLongPressed = false;
        downTime = Time.time;
        base.SimulateDown();
    }

    public override void SimulateUp()
    {
        isDown = false;
        base.SimulateUp();
        if (isLongPressed)
        {
            return;
        }
        if (Time.time - lastClickTime <= doubleClickTime)
        {
            lastClickTime = float.NegativeInfinity;
            OnDoubleClickUIItem?.Invoke(this);
        }
        else
        {
            lastClickTime = Time.time;
        }
    }

    protected override bool TakesClick()
    {
        return !isLongPressed;
    }

    private void Update()
    {
        if (isDown && !isLongPressed && Time.time - downTime >= longPressTime)
        {
            isLongPressed = true;
            OnLongPressUIItem?.Invoke(this);
        }
    }
}
