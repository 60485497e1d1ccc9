// Stand-in for Rewired's Unity UI integration (the game imports its namespace; nothing in it is called).
using UnityEngine;

namespace Rewired.Integration.UnityUI
{
	public class RewiredStandaloneInputModule : MonoBehaviour
	{
	}
}
