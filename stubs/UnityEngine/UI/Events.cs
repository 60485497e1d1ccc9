// Stands in for the engine's UnityEngine.Events module (UnityEvent, UnityAction): listeners are kept and called on Invoke.
// Persistent listeners (a method of an object, as scenes and prefabs keep them) are copied with the event, and a copy
// of an object calls the copy's component.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
	}

	[Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		// What a scene or prefab keeps: a public method without arguments of target.
		public void AddPersistentListener(Object target, string methodName)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		// Calls the persistent listeners, then the others, in the order they were added; changes made while invoking
		// apply from the next Invoke. As the engine does, an error in a persistent listener is logged and the rest go on.
		public void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target == null)
					continue;
				try
				{
					call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null).Invoke(call.target, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
			}
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}
