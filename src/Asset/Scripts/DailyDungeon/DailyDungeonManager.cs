using UnityEngine;

public class DailyDungeonManager : MonoSingleton<DailyDungeonManager>
{
    public class Reward
    {
    }
}
