// Stands in for 2D Toolkit's tk2dUIToggleButton: a click on its uiItem (without a scene, the tk2dUIItem of its own object) flips IsOn
using System;
using UnityEngine;

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    [SerializeField] private bool isOn;

    public event Action<tk2dUIToggleButton> OnToggle;

    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (isOn != value)
            {
                isOn = value;
                OnToggle?.Invoke(this);
            }
        }
    }

    private void OnEnable()
    {
        if (uiItem == null)
        {
            uiItem = GetComponent<tk2dUIItem>();
        }
        if (uiItem == null)
        {
            uiItem = gameObject.AddComponent<tk2dUIItem>();
        }
        uiItem.OnClick += ButtonClick;
    }

    private void OnDisable()
    {
        if (uiItem != null)
        {
            uiItem.OnClick -= ButtonClick;
        }
    }

    private void ButtonClick()
    {
        IsOn = !IsOn;
    }
}
