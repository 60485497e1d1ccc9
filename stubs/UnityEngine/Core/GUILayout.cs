// Stand-in for the engine's immediate-mode GUI layout (GUILayout): nothing is drawn.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
		}
	}
}
