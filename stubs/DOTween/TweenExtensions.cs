// Stands in for DOTween's TweenExtensions (DG.Tweening): controlling a tween
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        private sealed class WaitForTween : CustomYieldInstruction
        {
            private readonly Tween tween;

            internal WaitForTween(Tween tween)
            {
                this.tween = tween;
            }

            public override bool keepWaiting
            {
                get { return tween.active && !tween.isComplete; }
            }
        }

        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            t?.Complete(withCallbacks);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            if (complete)
            {
                t.Complete(true);
            }
            t.Kill();
        }

        // Back to the start values, paused
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t != null && t.active && t.sequenceParent == null)
            {
                t.Rewind(0);
                t.isPlaying = false;
                if (includeDelay)
                {
                    t.elapsedDelay = 0;
                }
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        /// <summary>
        /// This stub does not check for a null or inactive tween, so a null tween throws the first
        /// time the yield is polled. DOTween instead returns null for an invalid tween and
        /// otherwise returns a coroutine.
        /// </summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTween(t);
        }
    }
}
