/*
 * Toggles a saved power-save mode: the click handler flips the flag, applies frame-rate, vsync and
 * effect settings, stores the choice under the PowerSaveMode key, and redraws the toggle.
 */
using UnityEngine;

public class PowerSavingUI : MonoBehaviour
{
    public tk2dUIToggleButton tk2dToggle;
    public SpriteButton button;
    public ToggleSprite toggleSprite;

    bool on;

    public void Init()
    {
        button.OnClick += OnClickButtonHandler;

        // A missing key or 0 means off; Init only shows the saved state and does not apply any of
        // the settings.
        if (!PlayerPrefs.HasKey("PowerSaveMode") || PlayerPrefs.GetInt("PowerSaveMode") == 0)
        {
            on = false;
        }
        else
        {
            on = true;
        }
        UpdateUI();
    }

    public void OnClickButtonHandler()
    {
        on = !on;
        SetPowerSaveMode(on);
        UpdateUI();
    }

    public void UpdateUI()
    {
        tk2dToggle.IsOn = on;
        toggleSprite.IsEnabled = on;
    }

    private void SetPowerSaveMode(bool value)
    {
        // Off means vsync every frame with a 60 fps target; on means vsync off with a 30 fps
        // target and effects disabled.
        if (!value)
        {
            QualitySettings.vSyncCount = 1;
            Application.targetFrameRate = 60;
            PlayerPrefs.SetInt("PowerSaveMode", 0);
        }
        else
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;
            PlayerPrefs.SetInt("PowerSaveMode", 1);
        }
        UIManager.Instance.ToggleEffects(!value);
        CreatureSpawnManager.Instance.hasEffect = !value;
        GameManager.Instance.TogglePowerSave(value);
    }
}
