using UnityEngine;
using Rewired;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

[NetworkSettings(channel = 0, sendInterval = 0.1f)]
public partial class ObjectMult : NetworkBehaviour {
}
