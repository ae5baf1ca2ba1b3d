// Stand-in for Unity's Random: Unity's Range/value semantics over a System.Random that tests can seed.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Random numbers, as Unity's Random, from one shared System.Random.
	/// </summary>
	public static class Random
	{
		private static int s_seed = Environment.TickCount;
		private static System.Random s_random = new System.Random(s_seed);

		/// <summary>The seed last set; setting it restarts the sequence.</summary>
		public static int seed
		{
			get { return s_seed; }
			set { InitState(value); }
		}

		/// <summary>Restarts the sequence from a seed.</summary>
		public static void InitState(int seed)
		{
			s_seed = seed;
			s_random = new System.Random(seed);
		}

		/// <summary>A number in [0, 1], both ends included.</summary>
		public static float value { get { return (float)(s_random.Next() / (double)(int.MaxValue - 1)); } }

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>An int in [min, max), max excluded; min when they are equal; in (max, min] when max is below min.</summary>
		public static int Range(int min, int max)
		{
			if (max > min) return min + s_random.Next(max - min);
			if (max == min) return min;
			return max + 1 + s_random.Next(min - max);
		}
	}
}
