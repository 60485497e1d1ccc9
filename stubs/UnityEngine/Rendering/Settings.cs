// Stand-in for UnityEngine.RenderSettings and Display (settings kept; one display, the screen).
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static float ambientIntensity { get; set; }
	}

	public class Display
	{
		public static Display[] displays = new Display[] { new Display() };

		// The monitor's size in pixels: the screen's.
		public int systemWidth { get { return Screen.currentResolution.width; } }
		public int systemHeight { get { return Screen.currentResolution.height; } }
	}
}
