// Stand-in for UnityEngine.MonoBehaviour: game scripts, with messages found by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds a script's message methods by name through MessageTable, which is cached per type, and
	/// calls them by reflection, logging any exceptions. A message that returns an IEnumerator is
	/// started as a coroutine. Coroutines and Invoke entries are handed to EngineLoop, which holds
	/// and runs them. A coroutine runs its first step at once, and only on an object that
	/// IsRunning. Invoke times count from Time.time, with negative delays taken as zero.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_started;
		[NonSerialized] internal bool m_startQueued;

		// ---- Messages ----

		internal MessageTable Messages
		{
			get { return MessageTable.For(GetType()); }
		}

		internal override void SendAwake()
		{
			CallMessage(Messages.Awake);
		}

		internal override void SendOnEnable()
		{
			CallMessage(Messages.OnEnable);
		}

		internal override void SendOnDisable()
		{
			CallMessage(Messages.OnDisable);
		}

		internal override void SendOnDestroy()
		{
			CallMessage(Messages.OnDestroy);
		}

		// Calls a message method; errors are logged, as the engine does, and the frame goes on.
		internal void CallMessage(MethodInfo method, params object[] args)
		{
			if (method == null)
				return;
			int n = method.GetParameters().Length;
			if (n > 0 && (args == null || args.Length != n))
				return;
			object result;
			try
			{
				result = method.Invoke(this, n == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, this);
				return;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e, this);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
				StartCoroutine(routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// ---- Coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			return StartCoroutineInternal(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, this);
				return null;
			}
			return StartCoroutineInternal(routine, methodName);
		}

		private Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
		{
			if (m_destroyed || m_gameObject == null || !m_gameObject.IsRunning)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine, methodName);
			EngineLoop.AddCoroutine(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_owner == this)
				routine.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in EngineLoop.CoroutinesOf(this))
				if (co.m_methodName == methodName)
					co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineLoop.CoroutinesOf(this))
				co.Stop();
		}

		// ---- Invoke ----

		public void Invoke(string methodName, float time)
		{
			AddInvoke(methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (repeatRate <= 0f)
			{
				Debug.LogError("InvokeRepeating: repeat rate has to be greater than 0");
				return;
			}
			AddInvoke(methodName, time, repeatRate);
		}

		private void AddInvoke(string methodName, float time, float repeatRate)
		{
			MethodInfo m = Messages.Find(methodName);
			if (m == null || m.GetParameters().Length != 0)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			EngineLoop.AddInvoke(new InvokeEntry(this, methodName, m, Time.time + Math.Max(0f, time), repeatRate));
		}

		public void CancelInvoke()
		{
			EngineLoop.CancelInvokes(this, null);
		}
	}

	// A pending Invoke/InvokeRepeating call.
	internal sealed class InvokeEntry
	{
		public readonly MonoBehaviour Owner;
		public readonly string MethodName;
		public readonly MethodInfo Method;
		public float Due;
		public readonly float RepeatRate;
		public bool Cancelled;

		public InvokeEntry(MonoBehaviour owner, string methodName, MethodInfo method, float due, float repeatRate)
		{
			Owner = owner;
			MethodName = methodName;
			Method = method;
			Due = due;
			RepeatRate = repeatRate;
		}
	}

	// The message methods a script type has, found by name as the engine does (private ones too,
	// and those of its base classes up to MonoBehaviour).
	internal sealed class MessageTable
	{
		private static readonly Dictionary<Type, MessageTable> s_tables = new Dictionary<Type, MessageTable>();

		private readonly Type m_type;
		private readonly Dictionary<string, MethodInfo> m_byName = new Dictionary<string, MethodInfo>();

		public readonly MethodInfo Awake;
		public readonly MethodInfo OnEnable;
		public readonly MethodInfo Start;
		public readonly MethodInfo Update;
		public readonly MethodInfo LateUpdate;
		public readonly MethodInfo FixedUpdate;
		public readonly MethodInfo OnDisable;
		public readonly MethodInfo OnDestroy;
		public readonly MethodInfo OnApplicationQuit;

		private MessageTable(Type type)
		{
			m_type = type;
			Awake = Find("Awake");
			OnEnable = Find("OnEnable");
			Start = Find("Start");
			Update = Find("Update");
			LateUpdate = Find("LateUpdate");
			FixedUpdate = Find("FixedUpdate");
			OnDisable = Find("OnDisable");
			OnDestroy = Find("OnDestroy");
			OnApplicationQuit = Find("OnApplicationQuit");
		}

		public static MessageTable For(Type type)
		{
			MessageTable t;
			if (!s_tables.TryGetValue(type, out t))
			{
				t = new MessageTable(type);
				s_tables[type] = t;
			}
			return t;
		}

		// The most derived instance method of that name taking no or one parameter.
		public MethodInfo Find(string name)
		{
			MethodInfo found;
			if (m_byName.TryGetValue(name, out found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = m_type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo best = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int n = m.GetParameters().Length;
					if (n == 0)
					{
						best = m;
						break;
					}
					if (n == 1 && best == null)
						best = m;
				}
				if (best != null)
				{
					found = best;
					break;
				}
			}
			m_byName[name] = found;
			return found;
		}
	}
}
