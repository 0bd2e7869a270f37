/*
 * Singleton screen that starts hidden and is opened and closed through Show and Hide. Each of
 * these raises its event only when the state actually changes. It shows the player's skill points,
 * refreshed on each Show and, once Load has run, on every SkillManager points update.
 */
using System;
using Evmevan;

// The skill tree screen, shown over the paused game from the HUD's skill tree button.
public class SkillTreeManager : MonoSingleton<SkillTreeManager>
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh skillPointsText;
    public SpriteButton closeButton;

    public bool IsSkillTreeActive { get; private set; }

    public event Action OnShown;
    public event Action OnHidden;

    private bool isLoaded;

    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();

        titleText.SetText(Language.Get("ui_text_skilltree"));
        closeButton.OnClick += Hide;
        // The screen starts hidden, so the first Show is what activates it.
        gameObject.SetActive(false);
    }

    // Called by the HUD once the game's managers exist
    public void Load()
    {
        // The flag keeps repeated calls from subscribing the same handler twice.
        if (!isLoaded)
        {
            isLoaded = true;
            MonoSingleton<SkillManager>.Instance.OnSkillPointsUpdated += UpdateSkillPointsText;
        }
    }

    public void Show()
    {
        if (IsSkillTreeActive)
        {
            return;
        }
        IsSkillTreeActive = true;
        gameObject.SetActive(true);
        // The count is refreshed on opening as well, so it is current even before Load has
        // subscribed.
        UpdateSkillPointsText();
        if (OnShown != null)
            OnShown();
    }

    public void Hide()
    {
        if (!IsSkillTreeActive)
        {
            return;
        }
        IsSkillTreeActive = false;
        gameObject.SetActive(false);
        if (OnHidden != null)
            OnHidden();
    }

    private void UpdateSkillPointsText()
    {
        skillPointsText.SetText(string.Format(Language.Get("ui_textformat_skillpoints"), MonoSingleton<SkillManager>.Instance.SkillPoints));
    }
}
