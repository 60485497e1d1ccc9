// Stand-in for the engine's small modules the game imports: Analytics (nothing is sent), and the Profiling,
// Assertions, SocialPlatforms, Playables and Unity namespaces, which the game names in using directives only.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0,
		NotInitialized = 1,
		AnalyticsDisabled = 2
	}

	public static class Analytics
	{
		// The analytics service is not set up here: the event is dropped.
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			return AnalyticsResult.NotInitialized;
		}
	}
}

namespace UnityEngine.Profiling
{
	internal static class ProfilingModule { }
}

namespace UnityEngine.Assertions
{
	internal static class AssertionsModule { }
}

namespace UnityEngine.SocialPlatforms
{
	internal static class SocialPlatformsModule { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
	internal static class SocialPlatformsImplModule { }
}

namespace UnityEngine.Playables
{
	internal static class PlayablesModule { }
}

namespace Unity
{
	internal static class UnityModule { }
}
