// Stands in for the maker's native game services plug-in (GameAgent: Google Play Games / Game Center sign-in and achievements): never signed in
using System;
using UnityEngine;

public class GameAgent
{
    private static GameAgent instance;

    static GameAgent()
    {
        Driver.OnReset += () => instance = null;
    }

    public static GameAgent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameAgent();
            }
            return instance;
        }
    }

    public void connect(Action<bool> loginHandler)
    {
        Console.WriteLine("game services: sign-in failed (not signed in)");
        if (loginHandler != null)
        {
            loginHandler(false);
        }
    }

    public bool isLogined()
    {
        return false;
    }

    public void showAchievementUI()
    {
        Console.WriteLine("game services: not signed in, no achievements to show");
    }
}
