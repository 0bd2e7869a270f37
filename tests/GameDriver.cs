using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// Starts the game as the Player does, on a cleared data folder unless asked to keep it, or on a given saved game.
static class GameDriver
{
    public static void Start(bool keepData = false, string savedGame = null)
    {
        if (!keepData)
        {
            foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            {
                File.Delete(file);
            }
        }
        if (savedGame != null)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "savegame.txt"), savedGame);
        }
        Program.Start();
    }

    // A prepared save: the idols up to the given one complete, its reward not yet claimed
    public static void StartWithIdolsDone(IdolQuestManager.IdolQuests idol)
    {
        IdolQuestSaveData done = new IdolQuestSaveData { MainMission = new MissionSaveData { Completed = 1 }, SubMissions = new MissionSaveData[0] };
        string missions = JsonConvert.SerializeObject(new MissionManagerSaveData { GoldenRayIdolMission = done, BurrowerCrabIdolMission = done,
            EvmevanMiniCrabIdolMission = idol == IdolQuestManager.IdolQuests.MiniCrabIdol ? done : null, IdolQuestActivated = idol });
        StartWithMissions(missions);
    }

    // A save holding only the given mission data
    public static void StartWithMissions(string missions)
    {
        Start(savedGame: JsonConvert.SerializeObject(new { Data = new Dictionary<string, string> { { "Mission", missions } } }));
        Program.Execute("wait 2");
    }
}
