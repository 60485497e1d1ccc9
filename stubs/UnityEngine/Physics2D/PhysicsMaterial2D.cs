// Stand-in for UnityEngine.PhysicsMaterial2D (a collider's surface settings; kept, not simulated).
namespace UnityEngine
{
	public sealed class PhysicsMaterial2D : Object
	{
	}
}
