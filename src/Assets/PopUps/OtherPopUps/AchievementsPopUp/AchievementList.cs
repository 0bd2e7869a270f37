/*
 * Each row shows one all-time statistic from StatisticsManager against its next tier. The target
 * is the smallest tier above the value, or the last tier once every tier is reached. The row shows
 * a localized title with that target, "value / target" text and a bar filled to the share reached.
 * Init hides the rows that lack a statistic or any of their three UI parts. Refresh and
 * UpdateAllItemsProgress then fill only the rows that remain visible.
 */
using System;
using UnityEngine;
using Evmevan;

// One row per all-time statistic: the next tier to reach, "current / target" and a bar.
public class AchievementList : MonoBehaviour
{
    public tk2dTextMesh[] titleTexts;
    public tk2dTextMesh[] progressTexts;
    public tk2dUIProgressBar[] progressBars;
    public StatisticsManager.AllTimeStatisticsType[] statistics =
    {
        StatisticsManager.AllTimeStatisticsType.AccumulatedSkillPointsCollected,
        StatisticsManager.AllTimeStatisticsType.AccumulatedChestsRewarded,
        StatisticsManager.AllTimeStatisticsType.AccumulatedQueenSkillsLearned,
    };
    public int[] tierTargets = { 10, 50, 100, 500, 1000, 5000, 10000 };

    int RowCount
    {
        // A row needs all four arrays. Elements past the shortest array are never shown or filled.
        get { return Mathf.Min(statistics.Length, Mathf.Min(titleTexts.Length, Mathf.Min(progressTexts.Length, progressBars.Length))); }
    }

    public void Init()
    {
        for (int i = 0; i < titleTexts.Length; i++)
        {
            bool used = i < RowCount;
            titleTexts[i].gameObject.SetActive(used);
            // Progress texts and bars may be fewer than titles, so the index is checked before it
            // is used.
            if (i < progressTexts.Length) progressTexts[i].gameObject.SetActive(used);
            if (i < progressBars.Length) progressBars[i].gameObject.SetActive(used);
        }
    }

    public void Refresh()
    {
        UpdateAllItemsProgress();
    }

    public void UpdateAllItemsProgress()
    {
        for (int i = 0; i < RowCount; i++)
        {
            int value = Convert.ToInt32(MonoSingleton<StatisticsManager>.Instance.GetStatistic(statistics[i]));
            // The last tier is the fallback. With the default tiers, value 20 gives target 50 and
            // value 0 gives 10. Value 12000 passes every tier and gives 10000, so the row shows
            // "10000 / 10000".
            int target = tierTargets[tierTargets.Length - 1];
            foreach (int tier in tierTargets)
            {
                if (value < tier)
                {
                    target = tier;
                    break;
                }
            }
            // The localization key is the enum name in lower case after "ui_achievement_". The
            // target fills the title's format slot.
            titleTexts[i].SetText(string.Format(Language.Get("ui_achievement_" + statistics[i].ToString().ToLowerInvariant(), Language.SHEET_GAME), target));
            progressTexts[i].SetText(string.Format("{0} / {1}", Mathf.Min(value, target), target));
            // Clamp01 keeps the bar between 0 and 1 once the value passes the last tier.
            progressBars[i].Value = Mathf.Clamp01((float)value / target);
        }
    }
}
