using UnityEngine;

public class PathfindingAI : MonoBehaviour
{
}
