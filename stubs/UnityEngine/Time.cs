// Stand-in for UnityEngine.Time: game time advanced by the engine's frames (1/30 s each, deltaTime scaled by timeScale).
namespace UnityEngine
{
	public static partial class Time
	{
		private static double now;
		private static double unscaledNow;
		private static double realtime;
		private static double levelLoadTime;
		private static float scale = 1f;

		public static float deltaTime { get; private set; } = 1f / 30f;
		public static float unscaledDeltaTime { get; private set; } = 1f / 30f;
		/// <summary>
		/// Returns deltaTime unchanged, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)now; } }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		/// <summary>
		/// Advances only with engine frames, unlike Unity, which reads the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
		public static int frameCount { get; private set; }
		internal static double timeAsDouble { get { return now; } }
		internal static double realtimeAsDouble { get { return realtime; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float aSeconds)
		{
			frameCount++;
			unscaledDeltaTime = aSeconds;
			deltaTime = aSeconds * scale;
			now += deltaTime;
			unscaledNow += aSeconds;
			realtime += aSeconds;
		}

		internal static void LevelLoaded() { levelLoadTime = now; }

		internal static void ResetState()
		{
			now = 0;
			unscaledNow = 0;
			realtime = 0;
			levelLoadTime = 0;
			scale = 1f;
			deltaTime = 1f / 30f;
			unscaledDeltaTime = 1f / 30f;
			frameCount = 0;
		}
	}
}
