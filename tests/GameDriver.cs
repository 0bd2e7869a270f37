using System.IO;
using UnityEngine;

// Starts the game as the Player does, on a cleared data folder unless asked to keep it.
static class GameDriver
{
    public static void Start(bool keepData = false)
    {
        if (!keepData)
        {
            foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            {
                File.Delete(file);
            }
        }
        Program.Start();
    }
}
