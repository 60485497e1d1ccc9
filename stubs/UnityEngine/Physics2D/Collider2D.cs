// Stand-in for UnityEngine.Collider2D (base of the 2D collider shapes). Enabled colliders on running objects
// are kept in an index that the Physics2D queries and contacts are answered from.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField] private bool m_IsTrigger;
		[SerializeField] private Vector2 m_Offset;
		[SerializeField] private PhysicsMaterial2D m_Material;

		// Bookkeeping of the index (ColliderIndex).
		[NonSerialized] internal bool m_registered;
		[NonSerialized] internal int m_allIndex;
		[NonSerialized] internal bool m_placed;
		[NonSerialized] internal bool m_huge;
		[NonSerialized] internal int m_cx0, m_cy0, m_cx1, m_cy1;
		[NonSerialized] internal bool m_inBodyList;
		[NonSerialized] internal int m_queryStamp;

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Vector2 offset
		{
			get { return m_Offset; }
			set { m_Offset = value; m_shapeDirty = true; }
		}

		public PhysicsMaterial2D sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		// The body this collider moves with: one on its own object or the nearest parent.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_parent)
				{
					Rigidbody2D rb = t.m_gameObject.GetComponent<Rigidbody2D>();
					if (!ReferenceEquals(rb, null))
						return rb;
				}
				return null;
			}
		}

		// The attached body, looked up again when bodies come or go or the collider's parents change.
		[NonSerialized] private Rigidbody2D m_body;
		[NonSerialized] private int m_bodyVersion = -1;

		internal Rigidbody2D Body
		{
			get
			{
				if (m_bodyVersion != Rigidbody2D.s_version)
				{
					m_body = attachedRigidbody;
					m_bodyVersion = Rigidbody2D.s_version;
				}
				return m_body;
			}
		}

		public Bounds bounds
		{
			get
			{
				if (!m_registered)
					return new Bounds(transform.position, Vector3.zero);
				Shape2D s = GetShape();
				Vector2 c = (s.min + s.max) * 0.5f;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(s.max.x - s.min.x, s.max.y - s.min.y, 0f));
			}
		}

		// ---- The shape in world space ----

		[NonSerialized] private Shape2D m_shape;
		[NonSerialized] private Collider2D m_shapeOwner;
		[NonSerialized] private bool m_shapeDirty = true;
		[NonSerialized] private Transform[] m_chain;
		[NonSerialized] private Vector3[] m_chainPos;
		[NonSerialized] private Quaternion[] m_chainRot;
		[NonSerialized] private Vector3[] m_chainScale;
		[NonSerialized] private int m_chainLength;
		// Goes up each time the shape is worked out anew.
		[NonSerialized] internal int m_shapeVersion;

		// The shape from the transform's position, z rotation and scale. It is kept while the local values
		// of the transform and its parents stay the same.
		internal Shape2D GetShape()
		{
			if (m_shape == null || !ReferenceEquals(m_shapeOwner, this))
			{
				m_shapeOwner = this;
				m_shape = new Shape2D();
				m_chain = new Transform[4];
				m_chainPos = new Vector3[4];
				m_chainRot = new Quaternion[4];
				m_chainScale = new Vector3[4];
				m_chainLength = 0;
				m_shapeDirty = true;
			}
			if (!m_shapeDirty && ChainUnchanged())
				return m_shape;
			Transform tr = m_gameObject.m_transform;
			Vector3 pos = tr.position;
			Quaternion rot = tr.rotation;
			float angle = 2f * (float)Math.Atan2(rot.z, rot.w);
			Vector3 scale = tr.lossyScale;
			float sx = scale.x, sy = scale.y;
			float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
			float ox = m_Offset.x * sx, oy = m_Offset.y * sy;
			Vector2 center = new Vector2(pos.x + cos * ox - sin * oy, pos.y + sin * ox + cos * oy);
			BuildShape(m_shape, center, angle, Math.Abs(sx), Math.Abs(sy));
			RememberChain();
			m_shapeDirty = false;
			m_shapeVersion++;
			return m_shape;
		}

		internal virtual void BuildShape(Shape2D shape, Vector2 center, float angle, float sx, float sy)
		{
			shape.SetCircle(center, 0f);
		}

		// The shape is to be worked out again (its size or offset changed).
		internal void ShapeChanged()
		{
			m_shapeDirty = true;
		}

		private bool ChainUnchanged()
		{
			int i = 0;
			for (Transform t = m_gameObject.m_transform; !ReferenceEquals(t, null); t = t.m_parent, i++)
			{
				if (i >= m_chainLength || !ReferenceEquals(m_chain[i], t))
					return false;
				if (!t.GetLocalPosition().Equals(m_chainPos[i]) || !t.m_localRotation.Equals(m_chainRot[i]) || !t.m_localScale.Equals(m_chainScale[i]))
					return false;
			}
			return i == m_chainLength;
		}

		private void RememberChain()
		{
			int i = 0;
			bool parentsChanged = false;
			for (Transform t = m_gameObject.m_transform; !ReferenceEquals(t, null); t = t.m_parent, i++)
			{
				if (i >= m_chain.Length)
				{
					Array.Resize(ref m_chain, i * 2);
					Array.Resize(ref m_chainPos, i * 2);
					Array.Resize(ref m_chainRot, i * 2);
					Array.Resize(ref m_chainScale, i * 2);
				}
				if (i >= m_chainLength || !ReferenceEquals(m_chain[i], t))
					parentsChanged = true;
				m_chain[i] = t;
				m_chainPos[i] = t.GetLocalPosition();
				m_chainRot[i] = t.m_localRotation;
				m_chainScale[i] = t.m_localScale;
			}
			if (i != m_chainLength)
				parentsChanged = true;
			m_chainLength = i;
			if (parentsChanged)
				m_bodyVersion = -1;
		}

		// Whether the collider takes part in queries and contacts now (its body, if any, is simulated).
		internal bool IsSimulated
		{
			get
			{
				if (!m_registered || m_destroyed)
					return false;
				Rigidbody2D rb = Body;
				return ReferenceEquals(rb, null) || rb.simulated;
			}
		}

		// ---- Registration ----

		internal override void OnEngineEnable()
		{
			base.OnEngineEnable();
			ColliderIndex.Add(this);
		}

		internal override void OnEngineDisable()
		{
			base.OnEngineDisable();
			ColliderIndex.Remove(this);
		}

		internal override void OnEngineDestroy()
		{
			base.OnEngineDestroy();
			ColliderIndex.Remove(this);
		}
	}
}
