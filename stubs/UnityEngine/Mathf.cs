// Stand-in for Unity's engine: Mathf, the float math helpers the scripts call.
using System;

namespace UnityEngine
{
    /// <summary>Float math in degrees and radians as Unity's Mathf gives it.</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float F) { return Math.Abs(F); }
        public static float Sin(float F) { return (float)Math.Sin(F); }
        public static float Cos(float F) { return (float)Math.Cos(F); }
        public static float Sqrt(float F) { return (float)Math.Sqrt(F); }
        public static float Min(float A, float B) { return A < B ? A : B; }
        public static int Min(int A, int B) { return A < B ? A : B; }
        public static float Max(float A, float B) { return A > B ? A : B; }
        public static int Max(int A, int B) { return A > B ? A : B; }

        public static float Clamp(float Value, float Min, float Max)
        {
            if (Value < Min) return Min;
            if (Value > Max) return Max;
            return Value;
        }

        public static float Clamp01(float Value) { return Clamp(Value, 0f, 1f); }

        /// <summary>Linear blend from A to B; T is clamped to 0..1.</summary>
        public static float Lerp(float A, float B, float T) { return A + (B - A) * Clamp01(T); }

        /// <summary>T wrapped into 0..Length (0 included, Length excluded).</summary>
        public static float Repeat(float T, float Length) { return Clamp(T - (float)Math.Floor(T / Length) * Length, 0f, Length); }

        /// <summary>Shortest turn in degrees from Current to Target, in -180..180.</summary>
        public static float DeltaAngle(float Current, float Target)
        {
            float Delta = Repeat(Target - Current, 360f);
            return Delta > 180f ? Delta - 360f : Delta;
        }

        /// <summary>Rounds half to even, as System.Math.Round does.</summary>
        public static float Round(float F) { return (float)Math.Round(F); }
        public static int RoundToInt(float F) { return (int)Math.Round(F); }
        public static int FloorToInt(float F) { return (int)Math.Floor(F); }
        public static int CeilToInt(float F) { return (int)Math.Ceiling(F); }

        /// <summary>Equal within a small relative tolerance.</summary>
        public static bool Approximately(float A, float B)
        {
            return Math.Abs(B - A) <= 1e-6f * Math.Max(1f, Math.Max(Math.Abs(A), Math.Abs(B)));
        }
    }
}
