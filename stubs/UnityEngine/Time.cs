// Stand-in for Unity's Time: simulated time; each Engine.Step advances it by Engine.frameTime × timeScale.
namespace UnityEngine
{
	/// <summary>
	/// The clocks advance only when stepped from outside. They never follow the real clock, unlike
	/// Unity.
	/// </summary>
	public static class Time
	{
		internal static double now, levelLoadTime;

		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float time { get { return (float)now; } }

		internal static void Reset()
		{
			now = levelLoadTime = 0;
			deltaTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
