// Stand-in for UnityEngine.Screen, Resolution, Cursor and QualitySettings: window and display state, kept but not shown.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Screen
	{
		private static readonly int[,] s_modes =
		{
			{ 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 },
			{ 1366, 768 }, { 1600, 900 }, { 1920, 1080 }
		};

		private static int s_width = 1920;
		private static int s_height = 1080;

		public static int width
		{
			get { return s_width; }
		}

		public static int height
		{
			get { return s_height; }
		}

		public static bool fullScreen { get; set; }

		// The display's mode.
		public static Resolution currentResolution
		{
			// Always 1920 by 1080 in this stub, even after SetResolution; Unity gives the
			// display's real mode.
			get { return new Resolution { width = 1920, height = 1080 }; }
		}

		// The modes the display offers, smallest first.
		public static Resolution[] resolutions
		{
			get
			{
				// A fixed list here; Unity lists the modes the display supports.
				int n = s_modes.GetLength(0);
				Resolution[] list = new Resolution[n];
				for (int i = 0; i < n; i++)
					list[i] = new Resolution { width = s_modes[i, 0], height = s_modes[i, 1] };
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_width = width;
			s_height = height;
			fullScreen = fullscreen;
		}
	}

	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}

	public sealed class Cursor
	{
		public static bool visible { get; set; } = true;

		public static CursorLockMode lockState { get; set; }

		// The cursor image last set (nothing is drawn).
		internal static Texture2D s_texture;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			s_texture = texture;
		}
	}

	public sealed class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
