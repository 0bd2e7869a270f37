using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// One tier of the tournament ladder (the scene's values: GameManager.CreateTournamentManager)
public class TournamentTierSettings : MonoBehaviour
{
    public int tier;

    public ObscuredInt minimumTrophies;

    public TournamentPrizeSettings[] prizes;
}
