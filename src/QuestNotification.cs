using UnityEngine;
using System.Collections;

public class QuestNotification : MonoBehaviour
{
}
