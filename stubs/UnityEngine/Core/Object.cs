// Stand-in for UnityEngine.Object: the engine's base object, with the engine's null (a destroyed object equals null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextInstanceId;

		private int m_instanceId;
		private string m_name;

		// Set when the object has been destroyed; from then on it compares equal to null.
		[NonSerialized] internal bool m_destroyed;

		// Set while the object's destruction is under way (its OnDisable/OnDestroy run).
		[NonSerialized] internal bool m_beingDestroyed;

		// Objects the engine keeps alive across scene loads.
		[NonSerialized] internal bool m_dontDestroyOnLoad;

		public Object()
		{
			m_instanceId = --s_nextInstanceId;
			m_name = string.Empty;
		}

		public virtual string name
		{
			// A destroyed object still gives back its stored name here, unlike Unity, which throws
			// a MissingReferenceException when the name of a destroyed object is read.
			get { return m_name; }
			set { m_name = value; }
		}

		// Gives an object made without its constructor (by the cloner) an id and a name.
		internal void InitUninitialized()
		{
			m_instanceId = --s_nextInstanceId;
			if (m_name == null)
				m_name = string.Empty;
		}

		public int GetInstanceID()
		{
			return m_instanceId;
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return CompareObjects(this, (Object)other);
		}

		public override string ToString()
		{
			if (m_destroyed)
				return "null";
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_destroyed;
		}

		private static bool CompareObjects(Object a, Object b)
		{
			bool aNull = !IsAlive(a);
			bool bNull = !IsAlive(b);
			if (aNull && bNull)
				return true;
			if (aNull || bNull)
				return false;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		// ---- Destruction ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj))
				return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		// Called by the loop when the object is really destroyed.
		internal virtual void DestroyInternal()
		{
			m_destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (!IsAlive(target))
				return;
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
			{
				// Only root objects survive a load; the engine moves the root.
				go.transform.root.gameObject.m_dontDestroyOnLoad = true;
				go.m_dontDestroyOnLoad = true;
			}
			else
			{
				target.m_dontDestroyOnLoad = true;
			}
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return ObjectCloner.Clone(original, null, false, default(Vector3), default(Quaternion), false);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, false, default(Vector3), default(Quaternion), false);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCloner.Clone(original, null, true, position, rotation, true);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, true, position, rotation, true);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		// ---- Finding ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindObjects(type, true))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindObjects(typeof(T), false))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Object o in EngineLoop.FindObjects(type, false))
				list.Add(o);
			return list.ToArray();
		}
	}
}
