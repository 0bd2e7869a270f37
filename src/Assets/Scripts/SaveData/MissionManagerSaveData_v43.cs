/*
 * Mission save formats for several versions, with converters that upgrade older data. The v19
 * format has only two integer counters. The v20 format pairs an objective enum with a modifier and
 * progress. The v43 format uses an integer Id and adds completion and claimed rewards. Both
 * converters write Modifier 1 and copy only progress. The v20-to-v43 path also maps the tournament
 * objective to an integer Id. MissionSaveData and its timed and idol variants use string ids,
 * separate from the numbered versions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class MissionManagerSaveData_v43
{
    public MissionSaveData_v43 WatchAd;
    public MissionSaveData_v43 Event;
    public MissionSaveData_v43 Tournament;
    public MissionSaveData_v43 CoopEvent;
    public MissionSaveData_v43 Coop2Event;
    public IdolQuestSaveData_v43 GoldenRayIdolMission;
    public IdolQuestSaveData_v43 BurrowerCrabIdolMission;
    public IdolQuestSaveData_v43 EvmevanMiniCrabIdolMission;
    public IdolQuestManager.IdolQuests IdolQuestActivated;

    /// <summary>
    /// Only WatchAd and Event are filled, and v19's Easter counter becomes Event progress. Every
    /// other field stays null.
    /// </summary>
    public void ParseFrom(MissionManagerSaveData_v19 oldSaveData)
    {
        WatchAd = new MissionSaveData_v43
        {
            Id = 0,
            Modifier = 1f,
            Progress = oldSaveData.WatchAd
        };
        
        Event = new MissionSaveData_v43
        {
            Id = 0,
            Modifier = 1f,
            Progress = oldSaveData.Easter
        };
    }

    /// <summary>
    /// The old WatchAd and Event objectives are dropped and both get Id 0. Their Progress is read
    /// directly, so both old entries must be non-null.
    /// </summary>
    public void ParseFrom(MissionManagerSaveData_v20 oldSaveData)
    {
        WatchAd = new MissionSaveData_v43
        {
            Id = 0,
            Modifier = 1f,
            Progress = oldSaveData.WatchAd.Progress
        };
        
        Event = new MissionSaveData_v43
        {
            Id = 0,
            Modifier = 1f,
            Progress = oldSaveData.Event.Progress
        };

        // Tournament is optional in v20. When it is absent, the v43 Tournament stays null.
        if (oldSaveData.Tournament != null)
        {
            Tournament = new MissionSaveData_v43
            {
                Modifier = 1f,
                Progress = oldSaveData.Tournament.Progress
            };
            
            // Clicks maps to Id 0 and FairyActivated to Id 1. Any other objective matches no case
            // and keeps Id at its default 0.
            switch (oldSaveData.Tournament.Objective)
            {
                case MissionManager.Objective.Clicks:
                    Tournament.Id = 0;
                    break;
                case MissionManager.Objective.FairyActivated:
                    Tournament.Id = 1;
                    break;
            }
        }
    }
}

public class MissionManagerSaveData_v20
{
    public MissionSaveData_v20 WatchAd;
    public MissionSaveData_v20 Event;
    public MissionSaveData_v20 Tournament;

    /// <summary>
    /// v19 stores no objectives, so fixed ones are assigned: AdsWatched for WatchAd and
    /// EventFairyActivated for Easter progress.
    /// </summary>
    public void ParseFrom(MissionManagerSaveData_v19 oldSaveData)
    {
        WatchAd = new MissionSaveData_v20
        {
            Objective = MissionManager.Objective.AdsWatched,
            Modifier = 1f,
            Progress = oldSaveData.WatchAd
        };
        
        Event = new MissionSaveData_v20
        {
            Objective = MissionManager.Objective.EventFairyActivated,
            Modifier = 1f,
            Progress = oldSaveData.Easter
        };
    }
}

public class MissionManagerSaveData_v19
{
    public int WatchAd;
    public int Easter;
}

public class MissionSaveData
{
	public string Id;
	public int Progress;
	public int Completed;

	public List<int> ClaimedRewards;
}

public class TimedMissionSaveData : MissionSaveData
{
	/// <summary>
	/// Adds a start time to the string-id mission record.
	/// </summary>
	public DateTime StartDate;
}

public class IdolQuestSaveData
{
	public MissionSaveData MainMission;
	/// <summary>
	/// Starts as an empty array, unlike the v43 form, whose SubMissions defaults to null.
	/// </summary>
	public MissionSaveData[] SubMissions = {};
}

public class IdolQuestSaveData_v43
{
	public MissionSaveData_v43 MainMission;
	public MissionSaveData_v43[] SubMissions;
}

public class MissionSaveData_v43
{
    public int Id;
    /// <summary>
    /// Both converters set this to 1.
    /// </summary>
    public float Modifier;
    public int Progress;
    public int Completed;
    public List<int> ClaimedRewards;
}

public class MissionSaveData_v20
{
    public MissionManager.Objective Objective;
    public float Modifier;
    public int Progress;
}
