// Stand-in for InControl (input library; the game imports its namespace; nothing in it is called).
namespace InControl
{
	public static class InputManager
	{
	}
}
