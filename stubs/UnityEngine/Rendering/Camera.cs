// Stand-in for UnityEngine.Camera: an orthographic camera whose screen, viewport and world mapping is real
// (from its position, orthographic size, viewport rect and the screen size); nothing is drawn.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);
		[NonSerialized] private float m_aspect = -1f;

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		// The part of the screen drawn to, from 0 to 1.
		public Rect rect
		{
			get { return m_NormalizedViewPortRect; }
			set { m_NormalizedViewPortRect = value; }
		}

		private Rect PixelRect
		{
			get
			{
				Rect r = m_NormalizedViewPortRect;
				float w = Screen.width, h = Screen.height;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}

		// Width over height of the view, unless set.
		public float aspect
		{
			get
			{
				if (m_aspect > 0f)
					return m_aspect;
				Rect p = PixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { m_aspect = value; }
		}

		private static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform tr = transform;
			Vector3 d = Inverse(tr.rotation) * (position - tr.position);
			float halfH = m_OrthographicSize;
			float halfW = halfH * aspect;
			return new Vector3((d.x / halfW + 1f) * 0.5f, (d.y / halfH + 1f) * 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform tr = transform;
			float halfH = m_OrthographicSize;
			float halfW = halfH * aspect;
			Vector3 d = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
			return tr.position + tr.rotation * d;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = PixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = PixelRect;
			float vx = p.width != 0f ? (position.x - p.x) / p.width : 0f;
			float vy = p.height != 0f ? (position.y - p.y) / p.height : 0f;
			return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
		}
	}
}
