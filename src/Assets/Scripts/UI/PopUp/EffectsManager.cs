using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EffectsManager : MonoSingleton<EffectsManager>
{
    public enum Effects
    {
        Achievement_CollectGem,
        GoldenLeech_Tap,
        Artifact_LevelUp,
        GoldenLeech_Explode,
        BuyEvmevanCrab,
        Offline_Gold,
        CoopRankUp,
        Artifact_LevelUp2,
        AutoCreature_LevelUp,
        Creature_LearnSkill,
    }

    public void AddSceneEffect(EffectsManager.Effects achievementCollectGem, ClaimAchievementGemEffect achievementCollectGemEffect)
    {
        throw new NotImplementedException();
    }

    public CoopRankUpEffect GetSceneEffect(EffectsManager.Effects buyEvmevanCrab)
    {
        throw new NotImplementedException();
    }

    public void PlayEffect(EffectsManager.Effects goldenLeechTap, Vector3 position = default, Transform parent = default, Action onEffectHit = default, Transform transform = default, Action complete = default)
    {
        throw new NotImplementedException();
    }
}
