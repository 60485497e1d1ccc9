// Stand-in for the 2D physics enums of UnityEngine (ForceMode2D, CollisionDetectionMode2D).
namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
}
