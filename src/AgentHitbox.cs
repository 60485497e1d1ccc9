using UnityEngine;

public class AgentHitbox : MonoBehaviour
{
}
