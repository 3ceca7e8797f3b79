// Stand-in for the Unity engine (no renderer): the engine clock, advanced only by the frame loop.
namespace UnityEngine
{
	public static class Time
	{
		static float _fixedSaveDelta;
		static bool _inFixed;
		/// <summary>
		/// Inside a fixed step this still gives the frame's time here, while Unity returns
		/// fixedTime when read from FixedUpdate.
		/// </summary>
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Grows only by the frame steps passed to Advance here, unlike Unity, where it follows the
		/// real clock.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		public static float deltaTime { get { return _inFixed ? fixedDeltaTime : _delta; } }
		static float _delta;
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			_delta = dt * timeScale;
			time += _delta;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
		}
		internal static void BeginFixed() { _inFixed = true; fixedTime += fixedDeltaTime; _fixedSaveDelta = _delta; }
		internal static void EndFixed() { _inFixed = false; _delta = _fixedSaveDelta; }
		internal static void Reset() { time = unscaledTime = realtimeSinceStartup = fixedTime = _delta = unscaledDeltaTime = levelLoadTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}
}
