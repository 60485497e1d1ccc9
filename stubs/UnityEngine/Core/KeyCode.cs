// Stand-in for UnityEngine.KeyCode: the keys the game and the stand-ins name (values as the engine numbers them).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Comma = 44,
		Period = 46,
		I = 105,
		L = 108,
		M = 109,
		R = 114,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
		Mouse3 = 326,
		Mouse4 = 327,
		Mouse5 = 328,
		Mouse6 = 329,
		Joystick1Button0 = 350,
		Joystick1Button6 = 356,
		Joystick2Button0 = 370,
		Joystick3Button0 = 390,
		Joystick4Button0 = 410
	}
}
