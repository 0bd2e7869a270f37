/*
 * Plays named visual effects in two ways. Effects registered as scene objects are reused in place.
 * All others are taken from an ObjectPoolManager pool named "Effect_" plus the enum name, built on
 * first use from the prefab at Resources "Effects/<name>". In power-save mode a pooled effect
 * shows nothing, but its hit and complete callbacks still fire on the fixed timer. Effects without
 * a VisualEffect component also use that timer: the hit comes at half of EFFECT_DURATION and
 * completion at the full duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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

    private const string EFFECT_PREFAB_PATH = "Effects/";
    private const float EFFECT_DURATION = 1f;

    /// <summary>
    /// A destroyed scene object compares equal to null here, so such an entry is treated as
    /// missing.
    /// </summary>
    private readonly Dictionary<Effects, MonoBehaviour> sceneEffects = new Dictionary<Effects, MonoBehaviour>();

    // An effect that lives in a scene object instead of a pooled prefab copy
    public void AddSceneEffect(Effects effect, MonoBehaviour sceneEffect)
    {
        // Replaces any object already registered for the effect.
        sceneEffects[effect] = sceneEffect;
    }

    public MonoBehaviour GetSceneEffect(Effects effect)
    {
        MonoBehaviour sceneEffect;
        // When nothing usable is registered, the prefab is instantiated inactive under this
        // manager and registered, so later calls reuse the same instance.
        if (!sceneEffects.TryGetValue(effect, out sceneEffect) || sceneEffect == null)
        {
            GameObject effectObject = Instantiate(LoadPrefab(effect), transform);
            effectObject.name = effect.ToString();
            effectObject.SetActive(false);
            // Takes the first MonoBehaviour on the prefab's root object.
            sceneEffect = effectObject.GetComponent<MonoBehaviour>();
            sceneEffects[effect] = sceneEffect;
        }
        return sceneEffect;
    }

    public void PlayEffect(Effects effect, Vector3 position = default(Vector3), Transform parent = null, Action onEffectHit = null, Transform transform = null, Action complete = null)
    {
        GameObject effectObject;
        MonoBehaviour sceneEffect;
        // "Pooled" means no live scene object is registered for the effect.
        bool pooled = !sceneEffects.TryGetValue(effect, out sceneEffect) || sceneEffect == null;
        if (pooled && MonoSingleton<GameManager>.isInstanceReady && GameManager.Instance.IsPowerSaveMode)
        {
            // Passing a null object means the coroutine only runs the callbacks.
            StartCoroutine(PlayTimedEffectCoroutine(null, onEffectHit, complete));
            return;
        }

        if (!pooled)
        {
            effectObject = sceneEffect.gameObject;
        }
        else
        {
            string poolName = "Effect_" + effect;
            if (!MonoSingleton<ObjectPoolManager>.Instance.HasPool(poolName))
            {
                // The pool starts with one object and grows as needed, so overlapping plays of one
                // effect each get their own copy.
                MonoSingleton<ObjectPoolManager>.Instance.CreatePool(poolName, LoadPrefab(effect), this.transform, 1, ObjectPool.GrowMode.AutoGrow, true, null, false, true);
            }
            effectObject = MonoSingleton<ObjectPoolManager>.Instance.RequestObject(poolName);
        }

        // The parameter named transform shadows the component's own transform. The parent falls
        // back to it and can still end up null.
        Transform effectParent = parent != null ? parent : transform;
        // Only pooled copies are reparented; registered scene objects keep their place in the
        // hierarchy.
        if (pooled && effectParent != null)
        {
            effectObject.transform.SetParent(effectParent, true);
        }
        effectObject.transform.position = position;
        effectObject.SetActive(true);

        VisualEffect visualEffect = effectObject.GetComponent<VisualEffect>();
        if (visualEffect != null)
        {
            visualEffect.PlayEffect(() =>
            {
                if (complete != null) complete();
                // Pooled copies are deactivated on completion so the pool can reuse them; scene
                // objects stay active.
                if (pooled) effectObject.SetActive(false);
            }, onEffectHit);
        }
        else
        {
            StartCoroutine(PlayTimedEffectCoroutine(pooled ? effectObject : null, onEffectHit, complete));
        }
    }

    private IEnumerator PlayTimedEffectCoroutine(GameObject effectObject, Action onEffectHit, Action complete)
    {
        // With EFFECT_DURATION at 1 second, the hit callback fires after 0.5 s and completion
        // after 1 s.
        yield return new WaitForSeconds(EFFECT_DURATION / 2f);
        if (onEffectHit != null) onEffectHit();
        yield return new WaitForSeconds(EFFECT_DURATION / 2f);
        if (complete != null) complete();
        if (effectObject != null)
        {
            effectObject.SetActive(false);
        }
    }

    private GameObject LoadPrefab(Effects effect)
    {
        // Resolves to a path such as "Effects/Offline_Gold", taken from the enum name.
        return Resources.Load<GameObject>(EFFECT_PREFAB_PATH + effect);
    }
}
