// Stands in for DOTween's Ease, LoopType, RotateMode, AxisConstraint and callback delegates (DG.Tweening, DG.Tweening.Core)
namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub lacks many DOTween eases, so numeric values differ.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        OutQuad,
        InOutQuad,
        InCubic,
        InOutCubic,
        InOutCirc,
        OutElastic,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
