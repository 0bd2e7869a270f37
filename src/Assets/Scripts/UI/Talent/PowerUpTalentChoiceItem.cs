/*
 * Holds one talent choice's id, texts and icon, with setters that push a new name, description or
 * sprite into the tk2d components.
 */
using UnityEngine;

public class PowerUpTalentChoiceItem : MonoBehaviour
{
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dSprite iconSprite;
    public int talentId;

    public tk2dUIItem UiItem
    {
        get
        {
            // Looked up on first use and cached; if no component is found, the null test repeats
            // the lookup on the next access.
            if (_uiItem == null)
            {
                _uiItem = GetComponent<tk2dUIItem>();
            }
            return _uiItem;
        }
    }
    private tk2dUIItem _uiItem;

    private Collider thisCollider
    {
        get
        {
            if (_collider == null)
            {
                _collider = GetComponent<Collider>();
            }
            return _collider;
        }
    }
    private Collider _collider;

    public bool IsEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            // The collider and the tk2dUIItem are switched together with the flag, which starts
            // true without touching either component.
            _isEnabled = value;
            thisCollider.enabled = value;
            UiItem.enabled = value;
        }
    }
    private bool _isEnabled = true;

    public void UpdateNameText(string name)
    {
        nameText.SetText(name);
    }

    public void UpdateDescriptionText(string description)
    {
        descriptionText.SetText(description);
    }

    public void UpdateIconSprite(tk2dSpriteData sprite)
    {
        iconSprite.SetSprite(sprite);
    }
}
