/*
 * Shows three lines of artifact damage bonus, one for each of three families. The damage figures
 * are rebuilt while the object is enabled. That happens once on enable, whenever the artifact
 * manager reports an update, and whenever the global stat system reports a change to the artifact
 * damage increase stat. Subscriptions are added in OnEnable and removed in OnDisable, so a
 * disabled row stops refreshing.
 */
using UnityEngine;
using System;
using Evmevan;

public class ArtifactDamageListItem : MonoBehaviour
{
    /// <summary>
    /// Each text mesh shows one family: 1 uses the AllKrill total, 2 the AllCrab total and 3 the
    /// AllLobster total.
    /// </summary>
    public tk2dTextMesh artifactDamageText1;
    public tk2dTextMesh artifactDamageText2;
    public tk2dTextMesh artifactDamageText3;

    /// <summary>
    /// Refreshes the text before subscribing so the row is correct even if no event fires. Each
    /// subscription is skipped when its singleton is not ready yet.
    /// </summary>
    private void OnEnable()
    {
        UpdateArtifactDamageText();

        if (MonoSingleton<ArtifactManager>.isInstanceReady)
        {
            MonoSingleton<ArtifactManager>.Instance.OnArtifactsUpdated += UpdateArtifactDamageText;
        }

        if (MonoSingleton<GlobalStatSystem>.isInstanceReady)
        {
            MonoSingleton<GlobalStatSystem>.Instance.OnStatsChanged += GlobalStatSystemStatsChangedHandler;
        }
    }
    /// <summary>
    /// Unsubscribes under the same readiness checks used in OnEnable.
    /// </summary>
    private void OnDisable()
    {
        if (MonoSingleton<ArtifactManager>.isInstanceReady)
        {
            MonoSingleton<ArtifactManager>.Instance.OnArtifactsUpdated -= UpdateArtifactDamageText;
        }

        if (MonoSingleton<GlobalStatSystem>.isInstanceReady)
        {
            MonoSingleton<GlobalStatSystem>.Instance.OnStatsChanged -= GlobalStatSystemStatsChangedHandler;
        }
    }

    /// <summary>
    /// Only the artifact damage increase multiplier triggers a redraw; every other stat type is
    /// ignored.
    /// </summary>
    private void GlobalStatSystemStatsChangedHandler(Stat.Type statType)
    {
        if (statType == Stat.Type.ArtifactDamageIncrease)
        {
            UpdateArtifactDamageText();
        }
    }

    private void UpdateArtifactDamageText()
    {
        // Slots: 0 is the family name, 1 the damage number, 2 the family color, 3 the highlight
        // color, 4 white, which resets the color after the name and after the percentage.
        string stringFormat = "{2}{0}{4} : {3}+{1}%{4}";
        int artifactDamage;

        artifactDamage = MonoSingleton<GlobalStatSystem>.Instance.AllKrillArtifactDamageIncrease + MonoSingleton<GlobalStatSystem>.Instance.AllCreatureArtifactDamageIncrease;
        // The family bonus plus the all-creature bonus is scaled by the global percentage and
        // floored. For example, (30 + 20) with an increase of 25 gives 50 × 1.25 = 62.5, shown as
        // +62%.
        artifactDamage = Mathf.FloorToInt(artifactDamage * (1f + MonoSingleton<GlobalStatSystem>.Instance.ArtifactDamageIncrease / 100f));

        artifactDamageText1.SetText(string.Format(stringFormat, Language.Get("ui_text_family1", "Game"), artifactDamage
            , MonoSingleton<ColorSettingManager>.Instance.uiTextCrabFamily1Color.ToTk2dTextColorCode()
            , MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode()
            , Color.white.ToTk2dTextColorCode()));

        artifactDamage = MonoSingleton<GlobalStatSystem>.Instance.AllCrabArtifactDamageIncrease + MonoSingleton<GlobalStatSystem>.Instance.AllCreatureArtifactDamageIncrease;
        artifactDamage = Mathf.FloorToInt(artifactDamage * (1f + MonoSingleton<GlobalStatSystem>.Instance.ArtifactDamageIncrease / 100f));

        artifactDamageText2.SetText(string.Format(stringFormat, Language.Get("ui_text_family2", "Game"), artifactDamage
                   , MonoSingleton<ColorSettingManager>.Instance.uiTextCrabFamily2Color.ToTk2dTextColorCode()
                   , MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode()
                   , Color.white.ToTk2dTextColorCode()));

         artifactDamage = MonoSingleton<GlobalStatSystem>.Instance.AllLobsterArtifactDamageIncrease + MonoSingleton<GlobalStatSystem>.Instance.AllCreatureArtifactDamageIncrease;
         artifactDamage = Mathf.FloorToInt(artifactDamage * (1f + MonoSingleton<GlobalStatSystem>.Instance.ArtifactDamageIncrease / 100f));

        artifactDamageText3.SetText(string.Format(stringFormat, Language.Get("ui_text_family3", "Game"), artifactDamage
                   , MonoSingleton<ColorSettingManager>.Instance.uiTextCrabFamily3Color.ToTk2dTextColorCode()
                   , MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode()
                   , Color.white.ToTk2dTextColorCode()));
    }
}
