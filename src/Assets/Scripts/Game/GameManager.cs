using UnityEngine;

public class GameManager : MonoSingleton<GameManager>
{
    public enum GameMode
    {
        Normal,
        Prestige_NoReset,
        Special_Charge,
        Special_DailyDungeon,
        Tournament_Disconnected
    }
}
