// Stand-in for the engine's script lifecycle: Awake/OnEnable/OnDisable/OnDestroy as objects are added, activated and destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each component's awoken and live flags in step with whether its object runs. Awake
	/// comes once, when the object first runs or when the component is added to a running object.
	/// Enable and Disable follow each change, and Start is queued with EngineLoop on first
	/// enabling. Destroying an object flags its whole hierarchy first, then disables everything,
	/// then sends OnDestroy, detaches the root and marks all of it destroyed.
	/// </summary>
	internal static class Lifecycle
	{
		// A component was just attached to its object.
		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.m_gameObject;
			if (!go.IsRunning)
				return;
			Awake(c);
			if (!c.m_destroyed && c.ShouldBeLive() && !c.m_live)
				Enable(c);
		}

		// A Behaviour's enabled flag changed.
		internal static void RefreshComponent(Component c)
		{
			bool should = c.ShouldBeLive();
			if (should && !c.m_awoken)
				Awake(c);
			should = c.ShouldBeLive();
			if (should && !c.m_live)
				Enable(c);
			else if (!should && c.m_live)
				Disable(c);
		}

		internal static void CollectHierarchy(GameObject root, List<GameObject> list)
		{
			list.Add(root);
			foreach (Transform child in root.m_transform.m_children.ToArray())
				CollectHierarchy(child.m_gameObject, list);
		}

		// An object's active flag (or its place in the hierarchy) changed: wake, enable or disable
		// the components of it and its children to match.
		internal static void RefreshHierarchy(GameObject root)
		{
			List<GameObject> objects = new List<GameObject>();
			CollectHierarchy(root, objects);
			foreach (GameObject go in objects)
			{
				if (go.m_destroyed)
					continue;
				if (go.IsRunning)
				{
					foreach (Component c in go.m_components.ToArray())
					{
						if (c.m_destroyed || !go.IsRunning)
							continue;
						if (!c.m_awoken)
							Awake(c);
						if (!c.m_destroyed && c.ShouldBeLive() && !c.m_live)
							Enable(c);
					}
				}
				else
				{
					foreach (Component c in go.m_components.ToArray())
					{
						if (c.m_live)
							Disable(c);
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null)
							EngineLoop.StopCoroutinesOf(mb);
					}
				}
			}
		}

		private static void Awake(Component c)
		{
			c.m_awoken = true;
			c.SendAwake();
		}

		private static void Enable(Component c)
		{
			c.m_live = true;
			c.OnEngineEnable();
			c.SendOnEnable();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.m_started)
				EngineLoop.QueueStart(mb);
		}

		private static void Disable(Component c)
		{
			c.m_live = false;
			c.SendOnDisable();
			c.OnEngineDisable();
		}

		// Destroys an object now: OnDisable and OnDestroy for its scripts, then it becomes null.
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed || obj.m_beingDestroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				DestroyComponent(c);
				return;
			}
			obj.DestroyInternal();
		}

		private static void DestroyComponent(Component c)
		{
			c.m_beingDestroyed = true;
			if (c.m_live)
				Disable(c);
			if (c.m_destroyed)
				return;
			if (c.m_awoken)
				c.SendOnDestroy();
			c.OnEngineDestroy();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				EngineLoop.StopCoroutinesOf(mb);
			if (c.m_gameObject != null)
				c.m_gameObject.m_components.Remove(c);
			c.DestroyInternal();
		}

		private static void DestroyGameObject(GameObject root)
		{
			List<GameObject> objects = new List<GameObject>();
			CollectHierarchy(root, objects);
			foreach (GameObject go in objects)
			{
				go.m_beingDestroyed = true;
				foreach (Component c in go.m_components)
					c.m_beingDestroyed = true;
			}
			foreach (GameObject go in objects)
				foreach (Component c in go.m_components.ToArray())
					if (c.m_live)
						Disable(c);
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (c.m_destroyed)
						continue;
					if (c.m_awoken)
						c.SendOnDestroy();
					c.OnEngineDestroy();
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
						EngineLoop.StopCoroutinesOf(mb);
				}
			}
			Transform t = root.m_transform;
			if (t.m_parent != null)
			{
				t.m_parent.m_children.Remove(t);
				t.m_parent = null;
			}
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.m_components)
					c.DestroyInternal();
				go.DestroyInternal();
			}
		}
	}
}
