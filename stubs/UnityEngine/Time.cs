// Stand-in for UnityEngine.Time: game time, advanced by the player loop by each frame's delta times the time scale.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float levelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		internal static void Advance(float delta)
		{
			deltaTime = delta * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void LevelLoaded() { levelLoadTime = time; }

		internal static void Reset()
		{
			time = deltaTime = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
