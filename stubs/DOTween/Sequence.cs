// Stands in for DOTween's Sequence (DG.Tweening): tweens and callbacks placed on a timeline
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Callback : ABSSequentiable
        {
        }

        private List<ABSSequentiable> items = new List<ABSSequentiable>();
        private readonly HashSet<ABSSequentiable> fired = new HashSet<ABSSequentiable>();
        internal float lastTweenInsertTime;
        private int lastLoop = -1;
        private float lastPosition;

        internal Sequence()
        {
            easeType = Ease.Linear;
            TweenManager.Add(this);
        }

        private bool CanChange
        {
            get { return active && !creationLocked; }
        }

        internal void InsertTween(Tween t, float atPosition)
        {
            if (!CanChange || t == null || !t.active || t.sequenceParent != null || t == this)
            {
                return;
            }
            atPosition += t.delay;
            lastTweenInsertTime = atPosition;
            t.sequenceParent = this;
            t.creationLocked = true;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            t.autoKill = false;
            t.delay = t.elapsedDelay = 0;
            t.sequencedPosition = atPosition;
            t.sequencedEndPosition = atPosition + t.FullDuration;
            if (t.sequencedEndPosition > duration)
            {
                duration = t.sequencedEndPosition;
            }
            items.Add(t);
        }

        internal void PrependTween(Tween t)
        {
            if (!CanChange || t == null || !t.active || t.sequenceParent != null || t == this)
            {
                return;
            }
            Shift(t.delay + t.duration * (t.loops < 0 ? 1 : t.loops));
            InsertTween(t, 0);
        }

        internal void DoInsertCallback(float atPosition, TweenCallback callback)
        {
            if (!CanChange || callback == null)
            {
                return;
            }
            lastTweenInsertTime = atPosition;
            items.Add(new Callback { sequencedPosition = atPosition, sequencedEndPosition = atPosition, onStart = callback });
            if (atPosition > duration)
            {
                duration = atPosition;
            }
        }

        internal void DoPrependCallback(TweenCallback callback)
        {
            if (!CanChange || callback == null)
            {
                return;
            }
            items.Insert(0, new Callback { onStart = callback });
            lastTweenInsertTime = 0;
        }

        internal void DoAppendInterval(float interval)
        {
            if (CanChange)
            {
                lastTweenInsertTime = duration;
                duration += interval;
            }
        }

        internal void DoPrependInterval(float interval)
        {
            if (CanChange)
            {
                Shift(interval);
                lastTweenInsertTime = 0;
            }
        }

        private void Shift(float by)
        {
            foreach (ABSSequentiable item in items)
            {
                item.sequencedPosition += by;
                item.sequencedEndPosition += by;
            }
            duration += by;
        }

        internal override void Startup()
        {
            items = items.OrderBy(i => i.sequencedPosition).ToList();
        }

        internal override void ApplyAt(int loop, float position, int increment, bool withCallbacks)
        {
            if (loop != lastLoop)
            {
                if (lastLoop >= 0 && loop > lastLoop)
                {
                    RunTo(lastLoop, duration, increment, withCallbacks);
                }
                for (int l = System.Math.Max(lastLoop + 1, loop - 2); l < loop && active; l++)
                {
                    StartLoop(l, increment);
                    RunTo(l, duration, increment, withCallbacks);
                }
                StartLoop(loop, increment);
            }
            RunTo(loop, position, increment, withCallbacks);
        }

        private int ChildIncrement(int loop, int increment)
        {
            return increment + (loopType == LoopType.Incremental ? loop : 0);
        }

        private void StartLoop(int loop, int increment)
        {
            fired.Clear();
            bool inverse = loopType == LoopType.Yoyo && loop % 2 == 1;
            lastPosition = inverse ? duration : 0;
            if (lastLoop >= 0 && loopType != LoopType.Yoyo)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    (items[i] as Tween)?.Rewind(ChildIncrement(loop, increment));
                }
            }
            lastLoop = loop;
        }

        private void RunTo(int loop, float position, int increment, bool withCallbacks)
        {
            bool inverse = loopType == LoopType.Yoyo && loop % 2 == 1;
            float p = inverse ? duration - position : position;
            if (easeType != Ease.Linear && easeType != Ease.Unset)
            {
                p = duration * EaseManager.Evaluate(easeType, p, duration);
            }
            float low = System.Math.Min(lastPosition, p), high = System.Math.Max(lastPosition, p);
            lastPosition = p;
            int childIncrement = ChildIncrement(loop, increment);
            foreach (ABSSequentiable item in items)
            {
                if (!active)
                {
                    return;
                }
                if (item is Tween t)
                {
                    if (high >= t.sequencedPosition && low <= t.sequencedEndPosition)
                    {
                        float local = System.Math.Max(0, System.Math.Min(p - t.sequencedPosition, t.sequencedEndPosition - t.sequencedPosition));
                        t.Goto(local, childIncrement, withCallbacks);
                    }
                }
                else if (!fired.Contains(item) && (inverse ? p <= item.sequencedPosition : p >= item.sequencedPosition))
                {
                    fired.Add(item);
                    if (withCallbacks)
                    {
                        item.onStart?.Invoke();
                    }
                }
            }
        }

        internal override void Rewind(int increment)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                (items[i] as Tween)?.Rewind(increment);
            }
            isComplete = false;
            fullPosition = 0;
            lastLoop = -1;
            fired.Clear();
        }

        internal override void Kill()
        {
            if (!active)
            {
                return;
            }
            base.Kill();
            foreach (ABSSequentiable item in items)
            {
                (item as Tween)?.Kill();
            }
        }
    }
}
