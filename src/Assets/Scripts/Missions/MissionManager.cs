using UnityEngine;

public class MissionManager : MonoSingleton<MissionManager>
{
    public enum Objective
    {
        AdsWatched,
        EventFairyActivated,
        Clicks,
        FairyActivated
    }
}
