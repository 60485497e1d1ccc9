// Stand-in for UnityEngine.Input: keys, mouse buttons and virtual buttons, pressed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
		private static readonly HashSet<string> s_buttonsHeld = new HashSet<string>();
		private static readonly HashSet<string> s_buttonsDown = new HashSet<string>();
		private static readonly HashSet<string> s_buttonsUp = new HashSet<string>();

		// ---- Host side ----

		// Presses a key: held from now on, and "down" until the end of the next frame.
		public static void PressKey(KeyCode key)
		{
			if (s_keysHeld.Add(key))
				s_keysDown.Add(key);
		}

		// Releases a key: "up" until the end of the next frame.
		public static void ReleaseKey(KeyCode key)
		{
			if (s_keysHeld.Remove(key))
				s_keysUp.Add(key);
		}

		// Presses / releases a virtual button (the names GetButton* asks for, e.g. "Menu").
		public static void PressButton(string buttonName)
		{
			if (s_buttonsHeld.Add(buttonName))
				s_buttonsDown.Add(buttonName);
		}

		public static void ReleaseButton(string buttonName)
		{
			if (s_buttonsHeld.Remove(buttonName))
				s_buttonsUp.Add(buttonName);
		}

		// Mouse buttons are the keys Mouse0, Mouse1, ...
		public static void PressMouseButton(int button)
		{
			PressKey(KeyCode.Mouse0 + button);
		}

		public static void ReleaseMouseButton(int button)
		{
			ReleaseKey(KeyCode.Mouse0 + button);
		}

		// Mouse position in screen pixels; the host sets it.
		public static Vector3 mousePosition { get; set; }

		// Clears the one-frame "down"/"up" states (the engine loop calls it after each frame).
		internal static void EndFrame()
		{
			s_keysDown.Clear();
			s_keysUp.Clear();
			s_buttonsDown.Clear();
			s_buttonsUp.Clear();
		}

		internal static void ResetAll()
		{
			EndFrame();
			s_keysHeld.Clear();
			s_buttonsHeld.Clear();
			mousePosition = Vector3.zero;
		}

		// ---- Game side ----

		public static bool GetKey(KeyCode key)
		{
			return s_keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_keysUp.Contains(key);
		}

		// Keys by the engine's names: "a", ",", ".", "joystick 1 button 0"...
		private static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case ",": return KeyCode.Comma;
				case ".": return KeyCode.Period;
			}
			if (name != null && name.StartsWith("joystick "))
			{
				string[] parts = name.Split(' ');
				int stick, button;
				if (parts.Length == 4 && parts[2] == "button" && int.TryParse(parts[1], out stick) && int.TryParse(parts[3], out button))
					return KeyCode.Joystick1Button0 + (stick - 1) * 20 + button;
			}
			KeyCode key;
			if (name != null && name.Length == 1 && Enum.TryParse(name, true, out key))
				return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(string name)
		{
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static bool GetButton(string buttonName)
		{
			return s_buttonsHeld.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return s_buttonsDown.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return s_buttonsUp.Contains(buttonName);
		}

		// No axis (the scroll wheel) is turned here.
		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static bool anyKeyDown
		{
			get { return s_keysDown.Count > 0 || s_buttonsDown.Count > 0; }
		}

		// No joystick is plugged in here.
		public static string[] GetJoystickNames()
		{
			return new string[0];
		}
	}
}
