// Stand-in for Steamworks.NET's SteamManager helper: Steam is not running here, so it never initialises.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized
	{
		get { return false; }
	}
}
