// Stand-in for UnityEngine.Random: the engine's seedable random numbers.
namespace UnityEngine
{
	public static class Random
	{
		private static int currentSeed = System.Environment.TickCount;
		private static System.Random generator = new System.Random(currentSeed);

		// Setting the seed restarts the sequence, so the same seed gives the same numbers again.
		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		// From 0 to 1, both included.
		public static float value
		{
			get { return generator.Next(1 << 24) / (float)((1 << 24) - 1); }
		}

		// From min to max, both included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// From min included to max excluded; min when they are equal; (max, min] when max is below min.
		public static int Range(int min, int max)
		{
			if (max > min)
				return (int)(min + generator.NextInt64((long)max - min));
			if (max == min)
				return min;
			return (int)(max + 1 + generator.NextInt64((long)min - max));
		}
	}
}
