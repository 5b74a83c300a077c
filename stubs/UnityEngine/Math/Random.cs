// Stand-in for UnityEngine's Random: a xorshift128 generator, seeded anew at each launch as the engine does; InitState sets a fixed sequence.
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;

		static Random()
		{
			InitState(System.Guid.NewGuid().GetHashCode());
		}

		public static void InitState(int seed)
		{
			uint v = (uint)seed;
			s0 = v;
			s1 = v = 1812433253u * (v ^ (v >> 30)) + 1u;
			s2 = v = 1812433253u * (v ^ (v >> 30)) + 2u;
			s3 = 1812433253u * (v ^ (v >> 30)) + 3u;
			if ((s0 | s1 | s2 | s3) == 0)
				s3 = 1u;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// Between 0 and 1, both inclusive.
		public static float value
		{
			get { return (Next() & 0x7FFFFFu) / 8388607f; }
		}

		// Both ends inclusive.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// The maximum is exclusive; with max below min the range runs (max, min].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive)
				return minInclusive;
			if (maxExclusive > minInclusive)
				return (int)(minInclusive + Next() % (uint)((long)maxExclusive - minInclusive));
			return (int)(minInclusive - Next() % (uint)((long)minInclusive - maxExclusive));
		}
	}
}
