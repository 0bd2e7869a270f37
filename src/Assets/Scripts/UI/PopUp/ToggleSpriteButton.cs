using System;
using UnityEngine;

// A button that shows its state through the ToggleSprite on its object (if any); clicks pass only while it is enabled.
[RequireComponent(typeof(tk2dUIItem))]
public class ToggleSpriteButton : MonoBehaviour
{
    private tk2dUIItem item;
    private bool isEnabled = true;

    public tk2dUIItem uiItem
    {
        get { return GetUIItem(); }
    }

    public virtual bool IsEnabled
    {
        get { return isEnabled; }
        set
        {
            isEnabled = value;
            ToggleSprite toggleSprite = GetComponent<ToggleSprite>();
            if (toggleSprite != null)
            {
                toggleSprite.IsEnabled = value;
            }
        }
    }

    public event Action OnClick;

    public event Action<tk2dUIItem> OnClickUIItem;

    public tk2dUIItem GetUIItem()
    {
        if (item == null)
        {
            item = GetComponent<tk2dUIItem>() ?? gameObject.AddComponent<tk2dUIItem>();
            item.OnClickUIItem += UIItemClickHandler;
        }
        return item;
    }

    protected virtual void Awake()
    {
        GetUIItem();
    }

    protected virtual void Start()
    {
        GetUIItem();
    }

    private void UIItemClickHandler(tk2dUIItem clickedItem)
    {
        if (!IsEnabled || !clickedItem.enabled)
        {
            return;
        }
        if (OnClick != null)
        {
            OnClick();
        }
        if (OnClickUIItem != null)
        {
            OnClickUIItem(clickedItem);
        }
    }
}
