/*
 * Static random helpers over UnityEngine.Random, whose integer Range excludes its upper bound.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomEx
{
    public static bool Chance(int chance, int outOf)
    {
        // For example, Chance(3, 10) rolls 0 to 9 and is true for 0, 1 and 2, which is a 30%
        // chance.
        return Random.Range(0, outOf) < chance;
    }

    public static string Choice(List<string> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    // weights[i] belongs to list[i]
    public static T WeightedChoice<T>(List<T> list, int[] weights)
    {
        int total = 0;
        for (int i = 0; i < list.Count; i++)
        {
            total += weights[i];
        }

        int roll = Random.Range(0, total);
        for (int i = 0; i < list.Count; i++)
        {
            // With weights {1, 3} the total is 4: a roll of 0 picks the first item and rolls 1 to
            // 3 pick the second.
            roll -= weights[i];
            if (roll < 0)
            {
                return list[i];
            }
        }
        return list[list.Count - 1];
    }
}
