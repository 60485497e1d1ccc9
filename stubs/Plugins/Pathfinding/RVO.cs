// Stand-in for the A* Pathfinding Project's local avoidance (the game imports its namespace; nothing in it is called).
using UnityEngine;

namespace Pathfinding.RVO
{
	public class RVOController : MonoBehaviour
	{
	}
}
