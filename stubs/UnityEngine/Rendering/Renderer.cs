// Stand-in for UnityEngine.Renderer, SpriteRenderer and MeshRenderer (state kept, nothing drawn).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material m_Material;
		[SerializeField] private string m_SortingLayerName = "Default";
		[NonSerialized] private bool m_materialIsInstance;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; m_materialIsInstance = false; }
		}

		// The renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (!m_materialIsInstance)
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material((Shader)null);
					m_materialIsInstance = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_materialIsInstance = true; }
		}

		public string sortingLayerName
		{
			get { return m_SortingLayerName; }
			set { m_SortingLayerName = value; }
		}

		// The size of what is drawn, in the object's own space.
		internal virtual Bounds LocalBounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
		}

		// The world box around what is drawn: the local box moved, turned and scaled by the transform.
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Transform tr = transform;
				Vector3 scale = tr.lossyScale;
				float sx = scale.x, sy = scale.y;
				Quaternion q = tr.rotation;
				float angle = 2f * (float)Math.Atan2(q.z, q.w);
				float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
				float cx = local.center.x * sx, cy = local.center.y * sy;
				float ex = Math.Abs(local.extents.x * sx), ey = Math.Abs(local.extents.y * sy);
				Vector3 p = tr.position;
				Vector3 center = new Vector3(p.x + cos * cx - sin * cy, p.y + sin * cx + cos * cy, p.z);
				float wx = Math.Abs(cos) * ex + Math.Abs(sin) * ey;
				float wy = Math.Abs(sin) * ex + Math.Abs(cos) * ey;
				return new Bounds(center, new Vector3(wx * 2f, wy * 2f, 0f));
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite m_Sprite;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		internal override Bounds LocalBounds
		{
			get { return m_Sprite != null ? m_Sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
