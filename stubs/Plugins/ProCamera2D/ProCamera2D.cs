// Stand-in for ProCamera2D (the game imports its namespace; nothing in it is called).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2D : MonoBehaviour
	{
	}
}
