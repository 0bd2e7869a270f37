/*
 * Before showing, fills the title and message from the event whose code FairyManager holds; that
 * event must exist.
 */
using System.Globalization;
using Evmevan;

// A coming butterfly event: its name and the day it starts.
public class EventNoticePopUp : PopUp
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh messageText;

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        EventData butterfly = MonoSingleton<EventsManager>.Instance.GetEventByEventCode(MonoSingleton<FairyManager>.Instance.eventCode);
        titleText.SetText(Language.Get("ui_event_" + butterfly.eventCode.ToLowerInvariant()));
        // The invariant culture keeps the month name English on any device.
        messageText.SetText(string.Format(Language.Get("ui_eventnotice_start"), butterfly.startDate.ToString("d MMMM yyyy", CultureInfo.InvariantCulture)));
    }
}
