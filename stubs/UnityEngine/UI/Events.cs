// Stands in for the engine's UnityEngine.Events module (UnityEvent, UnityAction): listeners are kept and called on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		// Calls the listeners in the order they were added; changes made while invoking apply
		// from the next Invoke.
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}
