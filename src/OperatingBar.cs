using UnityEngine;

public class OperatingBar : MonoBehaviour
{
}
