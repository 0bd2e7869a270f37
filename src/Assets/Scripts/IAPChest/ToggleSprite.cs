using UnityEngine;

// A sprite with an enabled and a disabled look: the sprite on its object is shown in full colour or greyed out.
public class ToggleSprite : MonoBehaviour
{
    private static readonly Color DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    private bool isEnabled = true;

    public bool IsEnabled
    {
        get { return isEnabled; }
        set
        {
            isEnabled = value;
            tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
            if (sprite != null)
            {
                float alpha = sprite.color.a;
                Color color = value ? Color.white : DisabledColor;
                color.a = alpha;
                sprite.color = color;
            }
        }
    }
}
