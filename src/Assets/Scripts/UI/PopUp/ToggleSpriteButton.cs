using UnityEngine;

// A SpriteButton that also shows its state through the ToggleSprite on its object (if any); clicks pass only while
// it and its tk2dUIItem are enabled.
[RequireComponent(typeof(tk2dUIItem))]
public class ToggleSpriteButton : SpriteButton
{
    public tk2dUIItem uiItem
    {
        get { return GetUIItem(); }
    }

    public override bool IsEnabled
    {
        get { return base.IsEnabled; }
        set
        {
            base.IsEnabled = value;
            ToggleSprite toggleSprite = GetComponent<ToggleSprite>();
            if (toggleSprite != null)
            {
                toggleSprite.IsEnabled = value;
            }
        }
    }

    public tk2dUIItem GetUIItem()
    {
        return GetComponent<tk2dUIItem>() ?? gameObject.AddComponent<tk2dUIItem>();
    }

    protected override void UIItemClickHandler(tk2dUIItem clickedItem)
    {
        if (clickedItem.enabled)
        {
            base.UIItemClickHandler(clickedItem);
        }
    }
}
