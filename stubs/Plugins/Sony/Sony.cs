// Stand-in for the console SDK pieces the game imports (Sony.NP, SonySavedGames, TutoPS4): no console here.
namespace Sony.NP
{
	public static class Main
	{
	}
}

namespace SonySavedGames
{
	public static class SavedGames
	{
	}
}

namespace TutoPS4
{
	public static class TutoPS4Functions
	{
	}
}
