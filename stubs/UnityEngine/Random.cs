// Stand-in for the Unity engine's Random: a seedable generator (fixed default seed), so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random(0);

		public static void InitState(int seed)
		{
			s_Rng = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return s_Rng.Next(0, 16777217) / 16777216f; }
		}

		// min included, max included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded; min when the range is empty.
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return s_Rng.Next(min, max);
			}
			if (max < min)
			{
				return min - s_Rng.Next(0, min - max);
			}
			return min;
		}
	}
}
