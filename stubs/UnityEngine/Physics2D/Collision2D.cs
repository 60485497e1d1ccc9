// Stand-in for UnityEngine.Collision2D (what OnCollisionEnter2D/Stay2D/Exit2D receive: the other collider).
namespace UnityEngine
{
	public class Collision2D
	{
		internal Collider2D m_Collider;
		internal Collider2D m_OtherCollider;

		// The collider hit.
		public Collider2D collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
	}
}
