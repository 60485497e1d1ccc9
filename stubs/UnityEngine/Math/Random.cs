// Stand-in for UnityEngine.Random (seedable xorshift128 random numbers; int ranges exclude the maximum,
// float ranges include it).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static uint s0, s1, s2, s3;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
			if ((s0 | s1 | s2 | s3) == 0u) s3 = 1u;
		}

		private static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// A float in [0, 1], both ends included.
		private static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		public static float Range(float min, float max)
		{
			float t = value;
			return min + (max - min) * t;
		}

		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + (long)(Next() % (uint)((long)max - min)));
			if (min > max) return (int)(min - (long)(Next() % (uint)((long)min - max)));
			return min;
		}
	}
}
