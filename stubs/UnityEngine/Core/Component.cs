// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: parts attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		// Lifecycle bookkeeping (kept by the engine loop).
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_live;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject == null ? null : m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject == null ? base.name : m_gameObject.name; }
			set
			{
				if (m_gameObject == null)
					base.name = value;
				else
					m_gameObject.name = value;
			}
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_gameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_gameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return m_gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_gameObject.GetComponentInParent<T>();
		}

		// Whether the component should take part in the frame now: its object is active in a scene
		// and, for a Behaviour, it is enabled.
		// Calls the named method on every script of this object and its active children.
		public void BroadcastMessage(string methodName)
		{
			foreach (MonoBehaviour script in GetComponentsInChildren<MonoBehaviour>())
				script.CallMessage(script.Messages.Find(methodName));
		}

		internal virtual bool ShouldBeLive()
		{
			return !m_beingDestroyed && m_gameObject != null && m_gameObject.IsRunning;
		}

		// Hooks for the engine's own components (physics, rendering...): called when the component
		// starts or stops taking part in the scene, and when it is destroyed.
		internal virtual void OnEngineEnable() { }
		internal virtual void OnEngineDisable() { }
		internal virtual void OnEngineDestroy() { }

		// Scripts (MonoBehaviour) receive the messages; the engine's components ignore them.
		internal virtual void SendAwake() { }
		internal virtual void SendOnEnable() { }
		internal virtual void SendOnDisable() { }
		internal virtual void SendOnDestroy() { }

	}

	public class Behaviour : Component
	{
		[NonSerialized] private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (m_gameObject != null && !m_destroyed)
					Lifecycle.RefreshComponent(this);
			}
		}

		// Sets the flag without sending messages (used when cloning).
		internal void SetEnabledSilently(bool value)
		{
			m_enabled = value;
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}

		internal override bool ShouldBeLive()
		{
			return m_enabled && base.ShouldBeLive();
		}
	}
}
