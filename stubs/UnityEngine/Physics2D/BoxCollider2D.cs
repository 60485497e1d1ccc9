// Stand-in for UnityEngine.BoxCollider2D (box shape of the given size around the offset).

namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; ShapeChanged(); }
		}

		internal override void BuildShape(Shape2D shape, Vector2 center, float angle, float sx, float sy)
		{
			shape.SetBox(center, m_Size.x * 0.5f * sx, m_Size.y * 0.5f * sy, angle);
		}
	}
}
