// Stand-in for SimpleJSON: the game imports its namespace but calls nothing in it, so only its node type is here.
namespace SimpleJSON
{
	public class JSONNode
	{
	}
}
