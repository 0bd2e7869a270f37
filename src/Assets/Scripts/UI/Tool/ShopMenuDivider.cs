/*
 * Holds a shop section divider's background sprite and sets its title text.
 */
using UnityEngine;

public class ShopMenuDivider : MonoBehaviour {
    public tk2dBaseSprite background;
    public tk2dTextMesh titleText;
    
    public void UpdateNameText(string name) {
        titleText.SetText(name, true);
    }
}
