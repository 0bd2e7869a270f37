// Stands in for DOTween's TweenManager (DG.Tweening.Core): ticks every running tween once a frame on the engine clock (safe mode: a tween whose target is destroyed or that throws is killed)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Driver.OnFrame += Update;
                Driver.OnReset += Clear;
            }
            tweens.Add(t);
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime, unscaledDeltaTime = Time.unscaledDeltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null)
                {
                    continue;
                }
                if (t.target is Object o && o == null)
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    // Each delta is taken straight from the engine clock, because this stub has no
                    // global or per-tween timeScale. DOTween multiplies each delta by
                    // DOTween.timeScale and by the tween's own timeScale.
                    t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Driver.Report(e);
                    t.Kill();
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        private static void Clear()
        {
            foreach (Tween t in tweens)
            {
                t.active = t.isPlaying = false;
            }
            tweens.Clear();
        }

        internal static List<Tween> Find(object targetOrId)
        {
            return tweens.Where(t => t.active && t.sequenceParent == null && targetOrId != null && (Equals(targetOrId, t.id) || Equals(targetOrId, t.target))).ToList();
        }
    }
}
