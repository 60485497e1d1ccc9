// Stand-in for UnityEngine.GameObject: a named, tagged, layered object holding components in a hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds an object's components in a list together with its Transform, and answers each
	/// component lookup by walking that list, plus the Transform parent and child links for the
	/// children and parent searches, skipping destroyed components. Activity, asset status and
	/// deferred building are read up the parent chain and combined in IsRunning. Changes go to
	/// Lifecycle, and scene searches use the objects registered with EngineLoop.
	/// </summary>
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_components = new List<Component>();
		[NonSerialized] internal Transform m_transform;
		[NonSerialized] internal bool m_activeSelf = true;
		[NonSerialized] internal string m_tag = "Untagged";
		[NonSerialized] internal int m_layer;
		[NonSerialized] internal bool m_isAsset;
		[NonSerialized] internal string m_sceneName;
		// Made while the host builds a scene: its scripts wake when the build is over.
		[NonSerialized] internal bool m_deferred;

		public bool isStatic;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			base.name = name;
			m_isAsset = EngineLoop.s_creatingAssets > 0;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineLoop.RegisterGameObject(this);
		}

		// Used by the cloner: a scene object whose transform is made by the caller.
		internal GameObject(string name, Transform transform)
		{
			base.name = name;
			m_transform = transform;
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineLoop.RegisterGameObject(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public string tag
		{
			get { return m_tag; }
			// Any string is stored here, undefined tags too, and null becomes "Untagged"; Unity
			// throws for a tag missing from its tag list.
			set { m_tag = value ?? "Untagged"; }
		}

		public int layer
		{
			get { return m_layer; }
			set
			{
				if (value < 0 || value > 31)
				{
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
					return;
				}
				m_layer = value;
			}
		}

		public bool CompareTag(string tag)
		{
			return m_tag == tag;
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform t = m_transform;
				while (t != null)
				{
					if (!t.m_gameObject.m_activeSelf)
						return false;
					t = t.m_parent;
				}
				return true;
			}
		}

		private bool InDeferredBuild
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (t.m_gameObject.m_deferred)
						return true;
				return false;
			}
		}

		// Whether the object belongs to the scene (not a prefab or other asset).
		internal bool IsAsset
		{
			get { return m_transform.root.m_gameObject.m_isAsset; }
		}

		// Active in a scene: its scripts run.
		internal bool IsRunning
		{
			get { return !m_destroyed && !m_beingDestroyed && activeInHierarchy && !IsAsset && !InDeferredBuild; }
		}

		public void SetActive(bool value)
		{
			// A destroyed object silently ignores this here, and AddComponent returns null for
			// one; Unity throws MissingReferenceException instead.
			if (m_destroyed || m_activeSelf == value)
				return;
			m_activeSelf = value;
			Lifecycle.RefreshHierarchy(this);
		}

		// ---- Components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (m_destroyed)
				return null;
			if (componentType == typeof(RectTransform))
			{
				if (!(m_transform is RectTransform))
					m_transform.ReplaceWithRectTransform();
				return m_transform;
			}
			if (componentType == typeof(Transform))
				return m_transform;
			if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			Lifecycle.ComponentAdded(c);
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			EngineLoop.RegisterComponent(c);
		}

		private static bool IsAliveComponent(Component c)
		{
			return !c.m_destroyed;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T && IsAliveComponent(c))
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && IsAliveComponent(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (IsAliveComponent(c) && TypeNameMatches(c.GetType(), type))
					return c;
			return null;
		}

		private static bool TypeNameMatches(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
				if (t.Name == name || t.FullName == name)
					return true;
			return false;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (c is T && IsAliveComponent(c))
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = FindInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		private Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && IsAliveComponent(c))
					return c;
			foreach (Transform child in m_transform.m_children)
			{
				if (!includeInactive && !child.m_gameObject.m_activeSelf)
					continue;
				Component found = child.m_gameObject.FindInChildren(type, includeInactive);
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		private void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_components)
				if (c is T && IsAliveComponent(c))
					list.Add((T)(object)c);
			foreach (Transform child in m_transform.m_children)
				child.m_gameObject.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				GameObject go = t.m_gameObject;
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components)
					if (c is T && IsAliveComponent(c))
						return (T)(object)c;
			}
			return default(T);
		}

		// ---- Finding ----

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') >= 0)
			{
				bool rooted = name.StartsWith("/");
				string path = rooted ? name.Substring(1) : name;
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (GameObject go in EngineLoop.SceneObjects())
				{
					if (go.name != first || (rooted && go.m_transform.m_parent != null))
						continue;
					if (!go.activeInHierarchy)
						continue;
					Transform t = rest == null ? go.m_transform : go.m_transform.Find(rest);
					if (t != null && t.m_gameObject.activeInHierarchy)
						return t.m_gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag simply finds nothing here; Unity throws for a tag missing from its
			// tag list.
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.m_tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
