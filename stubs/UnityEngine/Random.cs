// Stand-in for the Unity engine: Random on one seedable generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		const int DefaultSeed = 12345;
		static System.Random generator = new System.Random(DefaultSeed);

		public static void InitState(int seed) { generator = new System.Random(seed); }
		internal static void ResetDefaults() { InitState(DefaultSeed); }

		// A float in [0, 1], both ends included.
		public static float value { get { return generator.Next(0x1000001) / (float)0x1000000; } }

		// Float: both bounds may be returned.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Int: the upper bound is excluded; equal bounds give min.
		public static int Range(int min, int max)
		{
			if (max > min) return min + generator.Next(max - min);
			if (max < min) return min - generator.Next(min - max);
			return min;
		}
	}
}
