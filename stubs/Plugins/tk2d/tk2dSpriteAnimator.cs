// Stand-in for 2D Toolkit's sprite animator (the game only finds it on objects; nothing of it is called).
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
}
