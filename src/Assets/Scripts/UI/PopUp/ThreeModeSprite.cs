using UnityEngine;

// A button sprite with three looks: enabled, the alternate (confirm) look, and disabled.
public class ThreeModeSprite : MonoBehaviour
{
    public enum Mode
    {
        Enabled,
        AlternateEnabled,
        Disabled,
    }
}
