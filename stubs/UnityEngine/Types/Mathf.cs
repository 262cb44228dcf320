// Stand-in for the Unity engine (UnityEngine): Mathf, Random (on System.Random), LayerMask, AnimationCurve, Keyframe.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Min(params float[] v) { float m = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f < m) m = f; return m; }
        public static int Min(int a, int b) => a < b ? a : b;
        public static int Min(params int[] v) { int m = v.Length > 0 ? v[0] : 0; foreach (int f in v) if (f < m) m = f; return m; }
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Max(params float[] v) { float m = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f > m) m = f; return m; }
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Max(params int[] v) { int m = v.Length > 0 ? v[0] : 0; foreach (int f in v) if (f > m) m = f; return m; }
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Sign(float f) => f >= 0 ? 1f : -1f;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
        public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0;
        public static float MoveTowards(float c, float target, float maxDelta)
            => Math.Abs(target - c) <= maxDelta ? target : c + Sign(target - c) * maxDelta;
        public static bool Approximately(float a, float b)
            => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
        public static float PingPong(float t, float length) { t = Repeat(t, length * 2); return length - Math.Abs(t - length); }
        public static float DeltaAngle(float c, float target) { float d = Repeat(target - c, 360f); return d > 180f ? d - 360f : d; }
        // Critically damped spring toward target (the usual closed-form approximation).
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, xx = omega * deltaTime;
            float exp = 1f / (1f + xx + 0.48f * xx * xx + 0.235f * xx * xx * xx);
            float change = current - target, origTarget = target, maxChange = maxSpeed * smoothTime;
            change = Clamp(change, -maxChange, maxChange);
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (origTarget - current > 0 == output > origTarget) { output = origTarget; currentVelocity = (output - origTarget) / deltaTime; }
            return output;
        }
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
            => SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
            => SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
            => SmoothDampAngle(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
            => SmoothDamp(current, current + DeltaAngle(current, target), ref currentVelocity, smoothTime, maxSpeed, deltaTime);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int seed { set => InitState(value); }
        /// <summary>Integer range: max exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Float range: both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        public static Vector2 insideUnitCircle
        {
            get { double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble()); return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r)); }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                double zz = rng.NextDouble() * 2 - 1, a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(1 - zz * zz);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)zz);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(rng.NextDouble(), 1.0 / 3.0);
        public static Quaternion rotation
        {
            get
            {
                double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * Math.PI, u3 = rng.NextDouble() * 2 * Math.PI;
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int GetMask(params string[] names)
        {
            int m = 0; foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
        /// <summary>The project's layer names by index: Unity's built-in ones; the host may name the project's own (8..31).</summary>
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>-1 for a name that no layer has, as in Unity.</summary>
        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layerNames, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < layerNames.Length ? layerNames[layer] : "";
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length => keys.Length;
        public Keyframe this[int i] => keys[i];
        public int AddKey(float time, float value)
        {
            var l = new System.Collections.Generic.List<Keyframe>(keys) { new Keyframe(time, value) };
            l.Sort((p, q) => p.time.CompareTo(q.time));
            keys = l.ToArray();
            return l.FindIndex(k => k.time == time);
        }
        /// <summary>Linear interpolation between the keys, held flat outside them.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe p = keys[i - 1], q = keys[i];
                    return q.time > p.time ? p.value + (q.value - p.value) * (t - p.time) / (q.time - p.time) : q.value;
                }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
    }
}
