// Stands in for DOTween's ABSTweenPlugin<T1,T2,TPlugOptions> (DG.Tweening.Plugins.Core): a plugin turns a tween's eased position into a value
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct, IPlugOptions
    {
        // The getter's value when the tween starts, as a start value (the default works when T1 and T2 are the same type).
        public virtual T2 ConvertToStartValue(T1 value)
        {
            return (T2)(object)value;
        }

        // The value at eased position t: 0 gives startValue, 1 gives the end (startValue + endValue when isRelative, else endValue).
        // t is not clamped: it overshoots with Back/Elastic eases and reaches n + t on the n-th Incremental loop.
        public abstract T1 Evaluate(TPlugOptions options, T2 startValue, T2 endValue, bool isRelative, float t);

        internal virtual void EvaluateAndApply(TPlugOptions options, DOGetter<T1> getter, DOSetter<T1> setter, T2 startValue, T2 endValue, bool isRelative, float t)
        {
            setter(Evaluate(options, startValue, endValue, isRelative, t));
        }
    }
}
