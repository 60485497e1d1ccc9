// Stand-in for the zip library bundled with the A* Pathfinding Project (the game imports its namespace; nothing in it is called).
namespace Pathfinding.Ionic.Zip
{
	public class ZipFile
	{
	}
}
