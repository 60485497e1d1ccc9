/*
 * Logs the Steam persona name at start once SteamManager has initialized.
 */
using UnityEngine;

using Steamworks;

public class SteamScript : MonoBehaviour {
	void Start () {	
		if (SteamManager.Initialized) {
			string name = SteamFriends.GetPersonaName();
			Debug.Log(name);
		}
	}
}
