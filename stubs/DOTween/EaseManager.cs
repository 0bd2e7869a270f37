// Stands in for DOTween's EaseManager (DG.Tweening.Core.Easing): the easing curves
using System;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        /// <summary>
        /// DOTween's Evaluate takes overshoot or amplitude and a period as arguments; this stub
        /// fixes them at 1.70158 and 0.3.
        /// </summary>
        private const float Overshoot = 1.70158f;
        private const float HalfPi = (float)(Math.PI / 2);

        internal static float Evaluate(Ease ease, float time, float duration)
        {
            if (duration <= 0)
            {
                return 1;
            }
            float t = time / duration;
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.OutQuad:
                    return -t * (t - 2);
                case Ease.InOutQuad:
                    t *= 2;
                    return t < 1 ? 0.5f * t * t : -0.5f * ((t - 1) * (t - 3) - 1);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    t *= 2;
                    return t < 1 ? 0.5f * t * t * t : 0.5f * ((t - 2) * (t - 2) * (t - 2) + 2);
                case Ease.InOutCirc:
                    t *= 2;
                    return t < 1 ? -0.5f * ((float)Math.Sqrt(1 - t * t) - 1) : 0.5f * ((float)Math.Sqrt(1 - (t - 2) * (t - 2)) + 1);
                case Ease.OutElastic:
                    if (t <= 0)
                    {
                        return 0;
                    }
                    if (t >= 1)
                    {
                        return 1;
                    }
                    float period = 0.3f;
                    float s = period / (2 * (float)Math.PI) * (float)Math.Asin(1 / Overshoot);
                    return Overshoot * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * (2 * Math.PI) / period) + 1;
                case Ease.InBack:
                    return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((Overshoot + 1) * t + Overshoot) + 1;
                default:
                    return t;
            }
        }
    }
}
