using Evmevan;

// The butterfly event: its panel levels up the event butterfly with pearls.
public class MilestoneEventPopUp : PopUp
{
    public EventButterflyPanel butterflyPanel;

    public override bool Init()
    {
        if (base.Init())
        {
            butterflyPanel.Init();
            butterflyPanel.title.SetText(Language.Get("ui_event_" + MonoSingleton<FairyManager>.Instance.eventCode.ToLowerInvariant()));
            return true;
        }
        return false;
    }

    public override void ShowPopUp(bool isSilent = false)
    {
        base.ShowPopUp(isSilent);
        butterflyPanel.OnShowPopUp();
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        butterflyPanel.OnPrepareBeforeShow();
    }

    public override void HidePopUp(bool isSilent = false)
    {
        base.HidePopUp(isSilent);
        butterflyPanel.OnHidePopUp();
    }
}
