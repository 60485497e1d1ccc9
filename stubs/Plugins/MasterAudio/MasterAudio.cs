// Stand-in for Dark Tonic's Master Audio (the game imports its namespace; nothing in it is called).
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
	}
}
