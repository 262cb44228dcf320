// Stand-in for the Unity engine (UnityEngine): Mathf, Random (on System.Random), LayerMask, AnimationCurve, Keyframe.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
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
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
            => SmoothDampAngle(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
            => SmoothDamp(current, current + DeltaAngle(current, target), ref currentVelocity, smoothTime, maxSpeed, deltaTime);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// A given seed yields System.Random's sequence. This is not the sequence Unity produces
        /// for the same seed, so seeded values will not match Unity's.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>Integer range: max exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Float range: both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names by index: Unity's built-in ones; the host may name the project's own (8..31).</summary>
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>-1 for a name that no layer has, as in Unity.</summary>
        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layerNames, name);
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        /// <summary>Linear interpolation between the keys, held flat outside them.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe p = keys[i - 1], q = keys[i];
                    // Unity evaluates a cubic through each key's tangents. Its values between keys
                    // match this straight line only where those tangents follow the slope between
                    // the two keys.
                    return q.time > p.time ? p.value + (q.value - p.value) * (t - p.time) / (q.time - p.time) : q.value;
                }
            return keys[keys.Length - 1].value;
        }
    }
}
