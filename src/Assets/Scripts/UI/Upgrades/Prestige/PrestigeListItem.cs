/*
 * Enables a prestige button once the crab upgrade level reaches the configured requirement,
 * rechecks this on each creature level upgrade, opens the prestige popup on click, and shows the
 * prestige rank each time the item is enabled.
 */
using UnityEngine;
using Evmevan;

public class PrestigeListItem : MonoBehaviour
{
    public tk2dUILayout parentLayout;

    public ToggleSprite backgroundToggleSprite;
    public ToggleSprite frameToggleSprite;
    public ToggleSprite thumbnailToggleSprite;
    public ToggleSpriteButton prestigeButton;

    public tk2dTextMesh nameText;

    private void Start()
    {
        CheckPrestigeCondition();

        // Insets this item 10 units from the parent layout's left and right edges.
        var layout = GetComponent<tk2dUILayout>();
        layout.SetBoundsLeft(parentLayout.GetBoundsLeft() + 10);
        layout.SetBoundsRight(parentLayout.GetBoundsRight() - 10);

        prestigeButton.OnClickUIItem += ButtonClickHandler;
        PlayerCreatureSystem.Instance.OnCreatureLevelUpgraded += CreatureLevelUpgradedHandler;
    }

    private void OnDestroy()
    {
        PlayerCreatureSystem.Instance.OnCreatureLevelUpgraded -= CreatureLevelUpgradedHandler;
    }

    private void OnEnable()
    {
        // The rank text is rebuilt on every enable, so it shows the current PrestigeCount each
        // time the item is shown.
        nameText.SetText(string.Format(Language.Get("ui_textformat_prestigerank"), PlayerSystem.Instance.PrestigeCount));
    }

    void CreatureLevelUpgradedHandler()
    {
        CheckPrestigeCondition();
    }

    void ButtonClickHandler(tk2dUIItem uiItem)
    {
        PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.PRESTIGE);
    }

    private void CheckPrestigeCondition()
    {
        // Compares against FormulaSettings' prestigeLevelRequirement; equal levels count as met.
        if (PlayerCreatureSystem.Instance.GetCrabUpgradeLevel() >= FormulaSettings.Instance.gameVars.prestigeLevelRequirement)
        {
            SetActive(true);
        }
        else
        {
            SetActive(false);
        }
    }
    public void SetActive(bool active)
    {
        prestigeButton.IsEnabled = active;
    }

}
