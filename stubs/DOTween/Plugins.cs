// Stands in for DOTween's built-in plugins (DG.Tweening.Plugins): float, Vector2, Vector3, Quaternion, Color and punch
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    internal sealed class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();

        public override float Evaluate(FloatOptions options, float startValue, float endValue, bool isRelative, float t)
        {
            float v = startValue + (isRelative ? endValue : endValue - startValue) * t;
            return options.snapping ? (float)Math.Round(v) : v;
        }
    }

    /// <summary>
    /// Unlike DOTween's Vector2Plugin, this stub applies no axis constraint, so a constrained
    /// Vector2 tween also writes the other axis.
    /// </summary>
    internal sealed class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();

        public override Vector2 Evaluate(VectorOptions options, Vector2 startValue, Vector2 endValue, bool isRelative, float t)
        {
            Vector2 change = isRelative ? endValue : new Vector2(endValue.x - startValue.x, endValue.y - startValue.y);
            Vector2 v = new Vector2(startValue.x + change.x * t, startValue.y + change.y * t);
            return options.snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
        }
    }

    internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();

        public override Vector3 Evaluate(VectorOptions options, Vector3 startValue, Vector3 endValue, bool isRelative, float t)
        {
            Vector3 change = isRelative ? endValue : new Vector3(endValue.x - startValue.x, endValue.y - startValue.y, endValue.z - startValue.z);
            Vector3 v = new Vector3(startValue.x + change.x * t, startValue.y + change.y * t, startValue.z + change.z * t);
            return options.snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        internal override void EvaluateAndApply(VectorOptions options, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 startValue, Vector3 endValue, bool isRelative, float t)
        {
            Vector3 v = Evaluate(options, startValue, endValue, isRelative, t);
            if (options.axisConstraint != AxisConstraint.None)
            {
                Vector3 current = getter();
                v = new Vector3(options.axisConstraint == AxisConstraint.X ? v.x : current.x, options.axisConstraint == AxisConstraint.Y ? v.y : current.y, options.axisConstraint == AxisConstraint.Z ? v.z : current.z);
            }
            setter(v);
        }
    }

    internal sealed class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();

        public override Vector3 ConvertToStartValue(Quaternion value)
        {
            return value.eulerAngles;
        }

        public override Quaternion Evaluate(QuaternionOptions options, Vector3 startValue, Vector3 endValue, bool isRelative, float t)
        {
            Vector3 change = isRelative ? endValue : new Vector3(endValue.x - startValue.x, endValue.y - startValue.y, endValue.z - startValue.z);
            if (options.rotateMode == RotateMode.Fast && !isRelative)
            {
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }
            return Quaternion.Euler(new Vector3(startValue.x + change.x * t, startValue.y + change.y * t, startValue.z + change.z * t));
        }

        private static float Shortest(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }
    }

    internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();

        public override Color Evaluate(ColorOptions options, Color startValue, Color endValue, bool isRelative, float t)
        {
            Color e = isRelative ? new Color(startValue.r + endValue.r, startValue.g + endValue.g, startValue.b + endValue.b, startValue.a + endValue.a) : endValue;
            float a = startValue.a + (e.a - startValue.a) * t;
            // DOTween keeps the target's current RGB for alpha-only tweens; this stub keeps the
            // start RGB.
            if (options.alphaOnly)
            {
                return new Color(startValue.r, startValue.g, startValue.b, a);
            }
            return new Color(startValue.r + (e.r - startValue.r) * t, startValue.g + (e.g - startValue.g) * t, startValue.b + (e.b - startValue.b) * t, a);
        }
    }

    // DOPunch*: the value leaves its start towards the punch, bounces back and forth with decreasing strength, and ends where it started.
    internal sealed class PunchPlugin : ABSTweenPlugin<Vector3, Vector3, NoOptions>
    {
        private readonly Vector3[] points;
        private readonly float[] ends;

        internal PunchPlugin(Vector3 direction, float duration, int vibrato, float elasticity)
        {
            elasticity = Math.Max(0, Math.Min(1, elasticity));
            float strength = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            int count = Math.Max(2, (int)(vibrato * duration));
            float decay = strength / count;
            points = new Vector3[count];
            ends = new float[count];
            float sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += (i + 1f) / count;
                ends[i] = sum;
            }
            for (int i = 0; i < count; i++)
            {
                ends[i] /= sum;
                points[i] = i == count - 1 ? new Vector3(0, 0, 0) : i == 0 ? direction : Clamp(direction, i % 2 != 0 ? -strength * elasticity : strength);
                strength -= decay;
            }
        }

        private static Vector3 Clamp(Vector3 v, float signedLength)
        {
            float length = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            float k = length > Math.Abs(signedLength) && length > 0 ? signedLength / length : Math.Sign(signedLength);
            return new Vector3(v.x * k, v.y * k, v.z * k);
        }

        public override Vector3 Evaluate(NoOptions options, Vector3 startValue, Vector3 endValue, bool isRelative, float t)
        {
            t = Math.Max(0, Math.Min(1, t));
            int i = 0;
            while (i < ends.Length - 1 && t > ends[i])
            {
                i++;
            }
            float segmentStart = i == 0 ? 0 : ends[i - 1];
            float k = EaseManager.Evaluate(Ease.OutQuad, t - segmentStart, ends[i] - segmentStart);
            Vector3 from = i == 0 ? new Vector3(0, 0, 0) : points[i - 1];
            Vector3 to = points[i];
            return new Vector3(startValue.x + from.x + (to.x - from.x) * k, startValue.y + from.y + (to.y - from.y) * k, startValue.z + from.z + (to.z - from.z) * k);
        }
    }
}
