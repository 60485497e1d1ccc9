// Stand-in for UnityEngine.Time: the clock, advanced by the engine loop by a fixed step each frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_timeScale = 1f;
		internal static float s_fixedDeltaTime = 0.02f;

		// Inside FixedUpdate these answer the fixed step's values, as the engine does.
		public static float time
		{
			get { return (float)(EngineLoop.s_inFixedStep ? EngineLoop.s_fixedTime : EngineLoop.s_time); }
		}

		public static float deltaTime
		{
			get { return EngineLoop.s_inFixedStep ? s_fixedDeltaTime : EngineLoop.s_deltaTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_fixedDeltaTime; }
			set { s_fixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
		}

		public static float unscaledTime
		{
			get { return (float)EngineLoop.s_unscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return EngineLoop.s_unscaledDeltaTime; }
		}

		// The engine's real clock; here it follows the loop's unscaled clock so runs repeat.
		public static float realtimeSinceStartup
		{
			get { return (float)EngineLoop.s_unscaledTime; }
		}

		public static int frameCount
		{
			get { return EngineLoop.s_frameCount; }
		}

		public static float timeScale
		{
			get { return s_timeScale; }
			set
			{
				if (value < 0f)
				{
					Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
					return;
				}
				s_timeScale = value;
			}
		}
	}
}
