// Stands in for the engine's UnityEngine.Events module (UnityEvent): listeners are kept and called on Invoke.
// The persistent listeners a scene or prefab sets up are kept with the event, so Instantiate copies them with their
// targets pointing into the copy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// A listener set up in the scene: the target's public method, with an argument given as text or none.
		public void AddPersistentListener(Object target, string methodName, string argument)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		// Calls the persistent listeners in the order they were added; changes made while invoking apply from the next
		// Invoke.
		public void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
				call.Invoke();
		}
	}

	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
		public string argument;

		// As the engine does, an error in a listener is logged and the game goes on.
		public void Invoke()
		{
			if (target == null)
				return;
			// A copy holds an empty text where the scene gave no argument.
			int count = string.IsNullOrEmpty(argument) ? 0 : 1;
			MethodInfo method = Array.Find(target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public),
				m => m.Name == methodName && m.GetParameters().Length == count);
			if (method == null)
				throw new MissingMethodException(target.GetType().Name, methodName);
			object[] args = null;
			if (count == 1)
			{
				Type type = method.GetParameters()[0].ParameterType;
				string text = argument.Length >= 2 && argument.StartsWith("\"") && argument.EndsWith("\"") ? argument.Substring(1, argument.Length - 2) : argument;
				args = new[] { type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture) };
			}
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}
}
