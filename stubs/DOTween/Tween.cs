// Stands in for DOTween's ABSSequentiable, Tween, Tweener and TweenerCore<T1,T2,TPlugOptions> (DG.Tweening, DG.Tweening.Core)
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable
    {
        internal float sequencedPosition, sequencedEndPosition;
        internal TweenCallback onStart;
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        internal T2 startValue, endValue;
        internal TPlugOptions plugOptions;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;

        internal TweenerCore(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            tweenPlugin = plugin;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration > 0 ? duration : 0;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            startValue = tweenPlugin.ConvertToStartValue(getter());
        }

        internal override void Apply(float t)
        {
            tweenPlugin.EvaluateAndApply(plugOptions, getter, setter, startValue, endValue, isRelative, t);
        }
    }
}

namespace DG.Tweening
{
    public abstract class Tween : ABSSequentiable
    {
        internal object id, target;
        internal float duration, delay, elapsedDelay, fullPosition;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative, autoKill = true, isIndependentUpdate, isRecyclable;
        internal bool active = true, isPlaying = true, isComplete, startupDone, playedOnce, creationLocked;
        internal Sequence sequenceParent;
        internal TweenCallback onUpdate, onComplete, onKill;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal abstract void Startup();

        // Sets the tween at position (in seconds) inside the given loop; increment counts the whole changes to add (Incremental loops).
        internal abstract void ApplyAt(int loop, float position, int increment, bool withCallbacks);

        // Back to the start of its first loop, for the loop restart of the sequence that holds it.
        internal abstract void Rewind(int increment);

        internal void Update(float deltaTime)
        {
            if (!active || !isPlaying)
            {
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return;
                }
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(fullPosition + deltaTime, 0, true);
        }

        // Moves to position (seconds since the start, delay excluded, over all loops).
        internal void Goto(float position, int increment, bool withCallbacks)
        {
            if (!active)
            {
                return;
            }
            if (!startupDone)
            {
                startupDone = creationLocked = true;
                Startup();
            }
            if (!playedOnce)
            {
                playedOnce = true;
                onStart?.Invoke();
                if (!active)
                {
                    return;
                }
            }
            bool complete = position >= FullDuration;
            int loop;
            float loopPosition;
            if (complete)
            {
                position = FullDuration;
                loop = loops - 1;
                loopPosition = duration;
            }
            else if (duration <= 0)
            {
                loop = 0;
                loopPosition = 0;
            }
            else
            {
                loop = (int)(position / duration);
                loopPosition = position - loop * duration;
            }
            fullPosition = position;
            ApplyAt(loop, loopPosition, increment, withCallbacks);
            if (!active)
            {
                return;
            }
            onUpdate?.Invoke();
            if (complete && !isComplete && active)
            {
                isComplete = true;
                isPlaying = false;
                onComplete?.Invoke();
                if (autoKill && sequenceParent == null)
                {
                    Kill();
                }
            }
        }

        internal void Complete(bool withCallbacks)
        {
            if (!active || sequenceParent != null || loops < 0 || isComplete)
            {
                return;
            }
            elapsedDelay = delay;
            Goto(FullDuration, 0, withCallbacks);
        }

        internal virtual void Kill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            isPlaying = false;
            onKill?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void Apply(float t);

        internal override void ApplyAt(int loop, float position, int increment, bool withCallbacks)
        {
            bool inverse = loopType == LoopType.Yoyo && loop % 2 == 1;
            float t = EaseManager.Evaluate(easeType, inverse ? duration - position : position, duration);
            Apply(t + increment + (loopType == LoopType.Incremental ? loop : 0));
        }

        internal override void Rewind(int increment)
        {
            isComplete = false;
            fullPosition = 0;
            if (startupDone)
            {
                Apply(EaseManager.Evaluate(easeType, 0, duration) + increment);
            }
        }
    }
}
