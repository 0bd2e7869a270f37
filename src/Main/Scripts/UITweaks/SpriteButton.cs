/*
 * Routes the tk2dUIItem's click event through one handler. That handler checks the enabled flag,
 * then raises OnClick and then OnClickUIItem. The item is found or added lazily, and IsEnabled
 * keeps the flag and the item's enabled state in step. TriggerClick runs the same path from code.
 */
using System;
using UnityEngine;

// A button whose touch comes from the tk2dUIItem on its own object; clicks pass only while it is enabled.
[RequireComponent(typeof(tk2dUIItem))]
public class SpriteButton : MonoBehaviour
{
    private tk2dUIItem uiItem;
    private bool isEnabled = true;

    public virtual bool IsEnabled
    {
        get { return isEnabled; }
        set
        {
            isEnabled = value;
            UIItem.enabled = value;
        }
    }

    public event Action OnClick;

    public event Action<tk2dUIItem> OnClickUIItem;

    private tk2dUIItem UIItem
    {
        get
        {
            if (uiItem == null)
            {
                // Because the lookup is lazy, IsEnabled and TriggerClick work even before Awake.
                // The click handler is attached once, when the field is first filled.
                uiItem = GetComponent<tk2dUIItem>() ?? gameObject.AddComponent<tk2dUIItem>();
                uiItem.OnClickUIItem += UIItemClickHandler;
            }
            return uiItem;
        }
    }

    protected virtual void Awake()
    {
        // Pushes a flag that was set on the field before the item existed to the item.
        UIItem.enabled = isEnabled;
    }

    protected virtual void Start()
    {
        UIItem.enabled = isEnabled;
    }

    public void TriggerClick()
    {
        UIItemClickHandler(UIItem);
    }

    protected virtual void UIItemClickHandler(tk2dUIItem uiItem)
    {
        // TriggerClick also passes this check, so a disabled button ignores clicks made from code
        // as well as touches.
        if (!IsEnabled)
        {
            return;
        }
        if (OnClick != null)
        {
            OnClick();
        }
        if (OnClickUIItem != null)
        {
            OnClickUIItem(uiItem);
        }
    }
}
