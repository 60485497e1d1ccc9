// Stand-in for UnityEngine.RectTransform: a Transform for UI keeping its anchors, pivot, size and anchored position.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		[NonSerialized] private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		[NonSerialized] private Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		[NonSerialized] private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		[NonSerialized] private Vector2 m_sizeDelta = new Vector2(100f, 100f);
		[NonSerialized] private Vector2 m_anchoredPosition;

		internal RectTransform() { }

		public Vector2 anchorMin
		{
			get { return m_anchorMin; }
			set { m_anchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_anchorMax; }
			set { m_anchorMax = value; }
		}

		public Vector2 pivot
		{
			get { return m_pivot; }
			set { m_pivot = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_sizeDelta; }
			set { m_sizeDelta = value; }
		}

		// The parent's rectangle in the parent's local space (none when the parent is not a RectTransform).
		private Rect ParentRect
		{
			get
			{
				RectTransform p = m_parent as RectTransform;
				return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
			}
		}

		// The point in the parent's space that the anchored position is measured from.
		private Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				float ax = m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x;
				float ay = m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y;
				return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
			}
		}

		// Position of the pivot relative to the anchors. It is what is kept; the local position
		// follows from it and the parent's rectangle.
		public Vector2 anchoredPosition
		{
			get { return m_anchoredPosition; }
			set { m_anchoredPosition = value; }
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 r = AnchorReference;
			return new Vector3(m_anchoredPosition.x + r.x, m_anchoredPosition.y + r.y, m_localPosition.z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			Vector2 r = AnchorReference;
			m_anchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
			m_localPosition = new Vector3(0f, 0f, value.z);
		}

		// The rectangle in this transform's own space (its pivot at the origin).
		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = m_sizeDelta.x + pr.width * (m_anchorMax.x - m_anchorMin.x);
				float h = m_sizeDelta.y + pr.height * (m_anchorMax.y - m_anchorMin.y);
				return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
			}
		}

		public Vector2 offsetMin
		{
			get
			{
				Vector2 a = anchoredPosition;
				return new Vector2(a.x - m_sizeDelta.x * m_pivot.x, a.y - m_sizeDelta.y * m_pivot.y);
			}
			set
			{
				Vector2 max = offsetMax;
				SetOffsets(value, max);
			}
		}

		public Vector2 offsetMax
		{
			get
			{
				Vector2 a = anchoredPosition;
				return new Vector2(a.x + m_sizeDelta.x * (1f - m_pivot.x), a.y + m_sizeDelta.y * (1f - m_pivot.y));
			}
			set
			{
				Vector2 min = offsetMin;
				SetOffsets(min, value);
			}
		}

		private void SetOffsets(Vector2 min, Vector2 max)
		{
			m_sizeDelta = new Vector2(max.x - min.x, max.y - min.y);
			anchoredPosition = new Vector2(min.x + m_sizeDelta.x * m_pivot.x, min.y + m_sizeDelta.y * m_pivot.y);
		}

		// Corners of the rectangle in world space: bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}

		// Copies the rectangle's own values (used by Instantiate).
		internal void CopyRectFrom(RectTransform other)
		{
			m_anchorMin = other.m_anchorMin;
			m_anchorMax = other.m_anchorMax;
			m_pivot = other.m_pivot;
			m_sizeDelta = other.m_sizeDelta;
			m_anchoredPosition = other.m_anchoredPosition;
			m_localPosition = other.m_localPosition;
		}
	}
}
