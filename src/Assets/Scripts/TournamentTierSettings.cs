using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// One tier of the tournament ladder. A tier left blank takes the default tier at its place in the list.
public class TournamentTierSettings : MonoBehaviour
{
    private static readonly int[] defaultMinimumTrophies = { 0, 100, 300, 600, 1000 };

    private static readonly int[] defaultPrizeRankBounds = { 1, 4, 11, 51, 101 };

    public int tier;

    public ObscuredInt minimumTrophies;

    public TournamentPrizeSettings[] prizes;

    private void Awake()
    {
        if (tier == 0)
        {
            Match match = Regex.Match(gameObject.name, @"\d+$");
            int index = match.Success ? int.Parse(match.Value) : 0;
            tier = index + 1;
            minimumTrophies = defaultMinimumTrophies[Mathf.Min(index, defaultMinimumTrophies.Length - 1)];
        }
        if (prizes == null || prizes.Length == 0)
        {
            prizes = new TournamentPrizeSettings[defaultPrizeRankBounds.Length];
            for (int i = 0; i < prizes.Length; i++)
            {
                prizes[i] = new TournamentPrizeSettings { rankLowerBound = defaultPrizeRankBounds[i] };
            }
        }
    }
}
