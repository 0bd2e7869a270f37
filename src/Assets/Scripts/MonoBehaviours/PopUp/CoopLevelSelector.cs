/*
 * A level button in the coop popup that shows its level and a reptile or boss sprite, with a lock
 * overlay that swallows clicks while it is set.
 */
using DG.Tweening;
using Evmevan;
using UnityEngine;

// One difficulty of the coop popup; the selected one is shown disabled
public class CoopLevelSelector : SpriteButton
{
    public tk2dTextMesh levelText;

    public tk2dBaseSprite monsterSprite;

    public GameObject lockedObject;

    public GameObject selectedObject;

    public string reptileSpriteName = "ui_coop_reptile";

    public string bossSpriteName = "ui_coop_reptile_boss";

    private bool isLocked;

    public int SelectorLevel { get; private set; }

    public override bool IsEnabled
    {
        get { return base.IsEnabled; }
        set
        {
            // The selected marker is tied to the disabled state and appears whenever the button is
            // disabled.
            base.IsEnabled = value;
            selectedObject.SetActiveWithCheck(!value);
        }
    }

    public void Init(int level)
    {
        SelectorLevel = level;
        levelText.SetText(string.Format(Language.Get("ui_popup_coopreptile_textformat_level", Language.SHEET_GAME), level));
    }

    public void SetLocked(bool locked)
    {
        isLocked = locked;
        // The scale is restored because PlayUnlockAnimation shrinks the lock to zero.
        lockedObject.transform.localScale = Vector3.one;
        lockedObject.SetActiveWithCheck(locked);
    }

    public void UpdateMonster(bool isBoss)
    {
        monsterSprite.SetSprite(isBoss ? bossSpriteName : reptileSpriteName);
    }

    public void PlayUnlockAnimation()
    {
        // Unlocked at once, so the button accepts clicks during the 0.5 second shrink; the lock is
        // hidden only when the shrink finishes.
        isLocked = false;
        lockedObject.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => lockedObject.SetActiveWithCheck(false));
    }

    protected override void UIItemClickHandler(tk2dUIItem uiItem)
    {
        // A locked button ignores clicks and never reaches the base handler.
        if (!isLocked)
        {
            base.UIItemClickHandler(uiItem);
        }
    }
}
