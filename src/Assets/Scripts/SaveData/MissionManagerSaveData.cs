/*
 * Saved mission state per event, with ParseFrom overloads that migrate three older save layouts
 * into this one. Each overload builds fresh MissionSaveData objects from the old progress and
 * completion fields. Anything the old layout lacked is left at its default. Idol quests are copied
 * as a main mission plus an array of sub missions.
 */
using System;
public class MissionManagerSaveData
{
    public MissionSaveData WatchAd;
    public MissionSaveData FairyEvent;
    public MissionSaveData Tournament;
    public MissionSaveData CoopEvent;
    public MissionSaveData Coop2Event;
    /// <summary>
    /// UpFairyEvent, PearlHunt and FairyEvent2 are set by none of the ParseFrom overloads, so they
    /// stay null after any migration.
    /// </summary>
    public MissionSaveData UpFairyEvent;
    public MissionSaveData FairyEvent2;
    public TimedMissionSaveData PearlHunt;
    public IdolQuestSaveData GoldenRayIdolMission;
    public IdolQuestSaveData BurrowerCrabIdolMission;
    public IdolQuestSaveData EvmevanMiniCrabIdolMission;
    public IdolQuestManager.IdolQuests IdolQuestActivated;

    /// <summary>
    /// The oldest layout stores bare progress values; its Easter field becomes FairyEvent, and
    /// every other mission stays null.
    /// </summary>
    public void ParseFrom(MissionManagerSaveData_v19 oldSaveData)
    {
        WatchAd = new MissionSaveData() { Progress = oldSaveData.WatchAd };
        FairyEvent = new MissionSaveData() { Progress = oldSaveData.Easter };
    }

    /// <summary>
    /// WatchAd and Event are read without a null check and must be present; Tournament is optional.
    /// </summary>
    public void ParseFrom(MissionManagerSaveData_v20 oldSaveData)
    {
        WatchAd = new MissionSaveData() { Progress = oldSaveData.WatchAd.Progress };
        FairyEvent = new MissionSaveData() { Progress = oldSaveData.Event.Progress };
        if (oldSaveData.Tournament != null)
        {
            Tournament = new MissionSaveData() { Progress = oldSaveData.Tournament.Progress };
            // The old objective becomes a string Id: Clicks gives "0", FairyActivated gives "1",
            // and any other objective leaves Id as the new MissionSaveData had it.
            switch (oldSaveData.Tournament.Objective)
            {
                case MissionManager.Objective.Clicks: Tournament.Id = "0"; break;
                case MissionManager.Objective.FairyActivated: Tournament.Id = "1"; break;
            }
        }
    }

    public void ParseFrom(MissionManagerSaveData_v43 oldSaveData)
    {
        // Each migrated mission gets an empty Id except the tournament, whose old Id is kept.
        WatchAd = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.WatchAd.Progress, Completed = oldSaveData.WatchAd.Completed };
        FairyEvent = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.Event.Progress, Completed = oldSaveData.Event.Completed };
        // Appending an empty string turns the old Id into text whatever its type, and a null
        // becomes an empty string.
        if (oldSaveData.Tournament != null) Tournament = new MissionSaveData() { Id = oldSaveData.Tournament.Id + "", Progress = oldSaveData.Tournament.Progress, Completed = oldSaveData.Tournament.Completed };
        if (oldSaveData.CoopEvent != null) CoopEvent = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.CoopEvent.Progress, Completed = oldSaveData.CoopEvent.Completed };
        if (oldSaveData.Coop2Event != null) Coop2Event = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.Coop2Event.Progress, Completed = oldSaveData.Coop2Event.Completed };
        // Each idol quest present in the old save is rebuilt with a new sub-mission array of the
        // same length, copied element by element; its MainMission and SubMissions must then be
        // non-null.
        if (oldSaveData.GoldenRayIdolMission != null)
        {
            GoldenRayIdolMission = new IdolQuestSaveData();
            GoldenRayIdolMission.MainMission = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.GoldenRayIdolMission.MainMission.Progress, Completed = oldSaveData.GoldenRayIdolMission.MainMission.Completed };
            GoldenRayIdolMission.SubMissions = new MissionSaveData[oldSaveData.GoldenRayIdolMission.SubMissions.Length];
            for (int i = 0; i < oldSaveData.GoldenRayIdolMission.SubMissions.Length; i++) GoldenRayIdolMission.SubMissions[i] = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.GoldenRayIdolMission.SubMissions[i].Progress, Completed = oldSaveData.GoldenRayIdolMission.SubMissions[i].Completed };
        }
        if (oldSaveData.BurrowerCrabIdolMission != null)
        {
            BurrowerCrabIdolMission = new IdolQuestSaveData();
            BurrowerCrabIdolMission.MainMission = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.BurrowerCrabIdolMission.MainMission.Progress, Completed = oldSaveData.BurrowerCrabIdolMission.MainMission.Completed };
            BurrowerCrabIdolMission.SubMissions = new MissionSaveData[oldSaveData.BurrowerCrabIdolMission.SubMissions.Length];
            for (int i = 0; i < oldSaveData.BurrowerCrabIdolMission.SubMissions.Length; i++) BurrowerCrabIdolMission.SubMissions[i] = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.BurrowerCrabIdolMission.SubMissions[i].Progress, Completed = oldSaveData.BurrowerCrabIdolMission.SubMissions[i].Completed };
        }
        if (oldSaveData.EvmevanMiniCrabIdolMission != null)
        {
            EvmevanMiniCrabIdolMission = new IdolQuestSaveData();
            EvmevanMiniCrabIdolMission.MainMission = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.EvmevanMiniCrabIdolMission.MainMission.Progress, Completed = oldSaveData.EvmevanMiniCrabIdolMission.MainMission.Completed };
            EvmevanMiniCrabIdolMission.SubMissions = new MissionSaveData[oldSaveData.EvmevanMiniCrabIdolMission.SubMissions.Length];
            for (int i = 0; i < oldSaveData.EvmevanMiniCrabIdolMission.SubMissions.Length; i++) EvmevanMiniCrabIdolMission.SubMissions[i] = new MissionSaveData() { Id = String.Empty, Progress = oldSaveData.EvmevanMiniCrabIdolMission.SubMissions[i].Progress, Completed = oldSaveData.EvmevanMiniCrabIdolMission.SubMissions[i].Completed };
        }
        // The activated quest is copied as is, since both layouts use the
        // IdolQuestManager.IdolQuests type.
        IdolQuestActivated = oldSaveData.IdolQuestActivated;
    }
}
