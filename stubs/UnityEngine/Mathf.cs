// Stand-in for Unity's Mathf: float maths helpers with Unity's semantics (System.Math behind them).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float maths helpers, as Unity's Mathf.
	/// </summary>
	public static class Mathf
	{
		/// <summary>Pi.</summary>
		public const float PI = (float)Math.PI;
		/// <summary>Degrees to radians factor.</summary>
		public const float Deg2Rad = PI / 180.0f;
		/// <summary>Radians to degrees factor.</summary>
		public const float Rad2Deg = 180.0f / PI;
		/// <summary>Positive infinity.</summary>
		public const float Infinity = float.PositiveInfinity;
		/// <summary>Negative infinity.</summary>
		public const float NegativeInfinity = float.NegativeInfinity;
		/// <summary>Smallest positive float.</summary>
		public static readonly float Epsilon = float.Epsilon;

		/// <summary>Absolute value.</summary>
		public static float Abs(float f) { return Math.Abs(f); }
		/// <summary>Absolute value.</summary>
		public static int Abs(int value) { return Math.Abs(value); }

		/// <summary>value limited to [min, max].</summary>
		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		/// <summary>value limited to [min, max].</summary>
		public static int Clamp(int value, int min, int max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		/// <summary>value limited to [0, 1].</summary>
		public static float Clamp01(float value) { return Clamp(value, 0.0f, 1.0f); }

		/// <summary>a + (b - a) * t, with t limited to [0, 1].</summary>
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		/// <summary>Where value lies between a and b, limited to [0, 1].</summary>
		public static float InverseLerp(float a, float b, float value)
		{
			return a != b ? Clamp01((value - a) / (b - a)) : 0.0f;
		}

		/// <summary>Moves current towards target by at most maxDelta.</summary>
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}

		/// <summary>Smaller of two values.</summary>
		public static float Min(float a, float b) { return a < b ? a : b; }
		/// <summary>Smaller of two values.</summary>
		public static int Min(int a, int b) { return a < b ? a : b; }
		/// <summary>Larger of two values.</summary>
		public static float Max(float a, float b) { return a > b ? a : b; }
		/// <summary>Larger of two values.</summary>
		public static int Max(int a, int b) { return a > b ? a : b; }

		/// <summary>Nearest whole number (halves go to the even one, as Unity).</summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		/// <summary>Nearest int (halves go to the even one, as Unity).</summary>
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		/// <summary>Largest whole number not above f.</summary>
		public static float Floor(float f) { return (float)Math.Floor(f); }
		/// <summary>Largest int not above f.</summary>
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		/// <summary>Smallest whole number not below f.</summary>
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		/// <summary>Smallest int not below f.</summary>
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		/// <summary>Square root.</summary>
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		/// <summary>f raised to p.</summary>
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		/// <summary>Sine of an angle in radians.</summary>
		public static float Sin(float f) { return (float)Math.Sin(f); }
		/// <summary>Cosine of an angle in radians.</summary>
		public static float Cos(float f) { return (float)Math.Cos(f); }
		/// <summary>Angle in radians of the point (x, y).</summary>
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		/// <summary>1 when f is positive or zero, -1 when negative (as Unity).</summary>
		public static float Sign(float f) { return f >= 0.0f ? 1.0f : -1.0f; }

		/// <summary>True when a and b are equal within a small relative tolerance (as Unity).</summary>
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8.0f);
		}
	}
}
