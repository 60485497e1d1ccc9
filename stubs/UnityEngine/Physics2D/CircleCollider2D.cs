// Stand-in for UnityEngine.CircleCollider2D (circle shape of the given radius around the offset).
using System;

namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		[SerializeField] private float m_Radius = 0.5f;

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; ShapeChanged(); }
		}

		internal override void BuildShape(Shape2D shape, Vector2 center, float angle, float sx, float sy)
		{
			shape.SetCircle(center, m_Radius * Math.Max(sx, sy));
		}
	}
}
