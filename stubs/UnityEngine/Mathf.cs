// Stand-in for UnityEngine.Mathf.
using System;

namespace UnityEngine
{
	public static partial class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float aF) { return Math.Abs(aF); }
		public static int Abs(int aValue) { return Math.Abs(aValue); }
		public static float Sin(float aF) { return (float)Math.Sin(aF); }
		public static float Cos(float aF) { return (float)Math.Cos(aF); }
		public static float Tan(float aF) { return (float)Math.Tan(aF); }
		public static float Asin(float aF) { return (float)Math.Asin(aF); }
		public static float Acos(float aF) { return (float)Math.Acos(aF); }
		public static float Atan(float aF) { return (float)Math.Atan(aF); }
		public static float Atan2(float aY, float aX) { return (float)Math.Atan2(aY, aX); }
		public static float Sqrt(float aF) { return (float)Math.Sqrt(aF); }
		public static float Pow(float aF, float aP) { return (float)Math.Pow(aF, aP); }
		public static float Exp(float aPower) { return (float)Math.Exp(aPower); }
		public static float Log(float aF) { return (float)Math.Log(aF); }
		public static float Log10(float aF) { return (float)Math.Log10(aF); }
		public static float Min(float aA, float aB) { return aA < aB ? aA : aB; }
		public static int Min(int aA, int aB) { return aA < aB ? aA : aB; }
		public static float Min(params float[] aValues) { float m = aValues.Length > 0 ? aValues[0] : 0f; foreach (float v in aValues) { m = v < m ? v : m; } return m; }
		public static float Max(float aA, float aB) { return aA > aB ? aA : aB; }
		public static int Max(int aA, int aB) { return aA > aB ? aA : aB; }
		public static float Max(params float[] aValues) { float m = aValues.Length > 0 ? aValues[0] : 0f; foreach (float v in aValues) { m = v > m ? v : m; } return m; }
		public static float Sign(float aF) { return aF >= 0f ? 1f : -1f; }
		public static float Round(float aF) { return (float)Math.Round(aF, MidpointRounding.ToEven); }
		public static float Floor(float aF) { return (float)Math.Floor(aF); }
		public static float Ceil(float aF) { return (float)Math.Ceiling(aF); }
		public static int RoundToInt(float aF) { return (int)Math.Round(aF, MidpointRounding.ToEven); }
		public static int FloorToInt(float aF) { return (int)Math.Floor(aF); }
		public static int CeilToInt(float aF) { return (int)Math.Ceiling(aF); }
		public static float Clamp(float aValue, float aMin, float aMax) { return aValue < aMin ? aMin : aValue > aMax ? aMax : aValue; }
		public static int Clamp(int aValue, int aMin, int aMax) { return aValue < aMin ? aMin : aValue > aMax ? aMax : aValue; }
		public static float Clamp01(float aValue) { return Clamp(aValue, 0f, 1f); }
		public static float Lerp(float aA, float aB, float aT) { return aA + (aB - aA) * Clamp01(aT); }
		public static float LerpUnclamped(float aA, float aB, float aT) { return aA + (aB - aA) * aT; }
		public static float InverseLerp(float aA, float aB, float aValue) { return aA != aB ? Clamp01((aValue - aA) / (aB - aA)) : 0f; }
		public static float Repeat(float aT, float aLength) { return Clamp(aT - Floor(aT / aLength) * aLength, 0f, aLength); }
		public static float PingPong(float aT, float aLength) { aT = Repeat(aT, aLength * 2f); return aLength - Abs(aT - aLength); }
		public static bool Approximately(float aA, float aB) { return Abs(aB - aA) < Max(1E-06f * Max(Abs(aA), Abs(aB)), Epsilon * 8f); }
		public static int NextPowerOfTwo(int aValue) { int p = 1; while (p < aValue) { p <<= 1; } return p; }

		public static float MoveTowards(float aCurrent, float aTarget, float aMaxDelta)
		{
			return Abs(aTarget - aCurrent) <= aMaxDelta ? aTarget : aCurrent + Sign(aTarget - aCurrent) * aMaxDelta;
		}

		public static float SmoothStep(float aFrom, float aTo, float aT)
		{
			aT = Clamp01(aT);
			aT = -2f * aT * aT * aT + 3f * aT * aT;
			return aTo * aT + aFrom * (1f - aT);
		}
	}
}
