// Stand-in for UnityEngine.Transform: position, rotation and scale of an object, and the object hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Vector3 m_localPosition = Vector3.zero;
		[NonSerialized] internal Quaternion m_localRotation = Quaternion.identity;
		[NonSerialized] internal Vector3 m_localScale = Vector3.one;
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();

		internal Transform() { }

		private static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n <= 0f)
				return Quaternion.identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		private static float SafeDiv(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// ---- Local values ----

		public Vector3 localPosition
		{
			get { return GetLocalPosition(); }
			set { SetLocalPosition(value); }
		}

		internal virtual Vector3 GetLocalPosition()
		{
			return m_localPosition;
		}

		internal virtual void SetLocalPosition(Vector3 value)
		{
			m_localPosition = value;
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		// ---- World values ----

		public Vector3 position
		{
			get { return m_parent == null ? GetLocalPosition() : m_parent.TransformPoint(GetLocalPosition()); }
			set { SetLocalPosition(m_parent == null ? value : m_parent.InverseTransformPoint(value)); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// Multiplies the scales axis by axis and ignores the parents' rotation, unlike Unity,
			// which derives it from the full world matrix.
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		// ---- Space conversion ----

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = GetLocalPosition() + m_localRotation * Vector3.Scale(m_localScale, position);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
			Vector3 r = Inverse(m_localRotation) * (p - GetLocalPosition());
			return new Vector3(SafeDiv(r.x, m_localScale.x), SafeDiv(r.y, m_localScale.y), SafeDiv(r.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// ---- Moving ----

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
				position = position + translation;
			else
				position = position + TransformDirection(translation);
		}

		// ---- Hierarchy ----

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_children.Count)
				throw new UnityException("Transform child out of bounds");
			return m_children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (!IsAlive(p))
				p = null;
			if (ReferenceEquals(p, m_parent))
				return;
			for (Transform t = p; t != null; t = t.m_parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot set the parent of " + name + " to one of its own children.");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasRunning = m_gameObject.IsRunning;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null)
				p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				if (p == null)
					m_localScale = worldScale;
				else
				{
					Vector3 ps = p.lossyScale;
					m_localScale = new Vector3(SafeDiv(worldScale.x, ps.x), SafeDiv(worldScale.y, ps.y), SafeDiv(worldScale.z, ps.z));
				}
			}
			if (wasRunning != m_gameObject.IsRunning)
				Lifecycle.RefreshHierarchy(m_gameObject);
		}

		public Transform Find(string n)
		{
			if (n == null)
				return null;
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (!child.m_destroyed && child.m_gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return new ChildEnumerator(this);
		}

		private sealed class ChildEnumerator : IEnumerator
		{
			private readonly Transform m_outer;
			private int m_index = -1;

			public ChildEnumerator(Transform outer)
			{
				m_outer = outer;
			}

			public object Current
			{
				get { return m_outer.GetChild(m_index); }
			}

			public bool MoveNext()
			{
				m_index++;
				return m_index < m_outer.childCount;
			}

			public void Reset()
			{
				m_index = -1;
			}
		}

		// Turns this object's Transform into a RectTransform, keeping its values and place.
		internal void ReplaceWithRectTransform()
		{
			RectTransform rt = new RectTransform();
			GameObject go = m_gameObject;
			rt.m_gameObject = go;
			rt.m_localRotation = m_localRotation;
			rt.m_localScale = m_localScale;
			rt.m_parent = m_parent;
			if (m_parent != null)
				m_parent.m_children[m_parent.m_children.IndexOf(this)] = rt;
			rt.m_children.AddRange(m_children);
			foreach (Transform child in m_children)
				child.m_parent = rt;
			rt.SetLocalPosition(GetLocalPosition());
			m_children.Clear();
			m_parent = null;
			go.m_components[go.m_components.IndexOf(this)] = rt;
			go.m_transform = rt;
			EngineLoop.RegisterComponent(rt);
			m_destroyed = true;
		}
	}
}
