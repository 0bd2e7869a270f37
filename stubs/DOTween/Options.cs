// Stands in for DOTween's plugin options (DG.Tweening.Plugins.Options): IPlugOptions, FloatOptions, VectorOptions, QuaternionOptions, ColorOptions, NoOptions
namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions
    {
    }

    public struct FloatOptions : IPlugOptions
    {
        public bool snapping;
    }

    public struct VectorOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }

    /// <summary>
    /// Holds only the rotate mode, while DOTween's version also carries an axis constraint and an
    /// up vector.
    /// </summary>
    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode;
    }

    public struct ColorOptions : IPlugOptions
    {
        public bool alphaOnly;
    }

    public struct NoOptions : IPlugOptions
    {
    }
}
