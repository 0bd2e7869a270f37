using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// Starts the game as the Player does, on a cleared data folder unless asked to keep it, or on a given saved game.
// A cleared folder holds a player who has a name, unless a new player (whom the game asks for a name) is asked for.
static class GameDriver
{
    /// <summary>
    /// The data folder is cleared unless keepData is set. Any savedGame given is written as
    /// savegame.txt even when data is kept, replacing the one there.
    /// </summary>
    public static void Start(bool keepData = false, string savedGame = null, bool newPlayer = false)
    {
        if (!keepData)
        {
            foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            {
                File.Delete(file);
            }
            // A new player gets no save at all, so the game asks for a name; anyone else gets a
            // save holding only a name.
            if (savedGame == null && !newPlayer)
            {
                savedGame = Save(null);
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
        // The mini crab idol counts as done only when it is the one asked for.
        string missions = JsonConvert.SerializeObject(new MissionManagerSaveData { GoldenRayIdolMission = done, BurrowerCrabIdolMission = done,
            EvmevanMiniCrabIdolMission = idol == IdolQuestManager.IdolQuests.MiniCrabIdol ? done : null, IdolQuestActivated = idol });
        StartWithMissions(missions);
    }

    // A save holding only the given mission data (and the player's name)
    public static void StartWithMissions(string missions)
    {
        Start(savedGame: Save(missions));
        // Gives the game time to load the save before the test goes on.
        Program.Execute("wait 2");
    }

    // A save whose crab is at level 100: the prestige is open
    public static void StartAtPrestige()
    {
        Start(savedGame: Save(null, JsonConvert.SerializeObject(new CreatureSystemSaveData { Slots = new[] { "{\"Lvl\":100}" } })));
    }

    static string Save(string missions, string queen = null)
    {
        // A named player, so the game skips the name prompt.
        Dictionary<string, string> data = new Dictionary<string, string> { { "Player", "{\"Name\":\"Tester\"}" } };
        if (queen != null)
        {
            data["Queen"] = queen;
        }
        if (missions != null)
        {
            data["Mission"] = missions;
        }
        // Gives {"Data":{"Player":…,"Mission":…}}, each value itself a JSON string.
        return JsonConvert.SerializeObject(new { Data = data });
    }
}
