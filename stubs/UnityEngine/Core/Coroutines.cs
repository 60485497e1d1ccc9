// Stand-in for the engine's coroutine types: Coroutine, YieldInstruction and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A yield instruction that waits while keepWaiting is true (checked once a frame).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_waitUntil;

		public WaitForSecondsRealtime(float time)
		{
			m_waitUntil = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < m_waitUntil; }
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	// A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum WaitKind
		{
			None,
			NextFrame,
			Seconds,
			EndOfFrame,
			FixedUpdate,
			OtherCoroutine,
			Operation
		}

		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_methodName;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();

		internal bool m_finished;
		internal WaitKind m_wait;
		internal int m_waitFrame;
		internal double m_waitTime;
		internal Coroutine m_waitCoroutine;
		internal AsyncOperation m_waitOperation;
		private bool m_running;

		// As the engine's delayed calls: a waiting coroutine is queued with the time it is due (now, or when its
		// seconds end), and those ready in a frame go on in that order, the earlier queued first.
		internal double m_dueTime;
		internal long m_queued;
		private static long s_queued;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_root = routine;
			m_methodName = methodName;
			m_stack.Push(routine);
		}

		internal void Stop()
		{
			m_finished = true;
			m_stack.Clear();
			m_wait = WaitKind.None;
		}

		// Whether the coroutine may go on now, in the given part of the frame.
		internal bool IsReady(WaitKind phase, int frame, double time)
		{
			if (m_finished || m_running)
				return false;
			switch (m_wait)
			{
				case WaitKind.NextFrame:
					return phase == WaitKind.NextFrame && frame > m_waitFrame;
				case WaitKind.Seconds:
					return phase == WaitKind.NextFrame && frame > m_waitFrame && time >= m_waitTime;
				case WaitKind.EndOfFrame:
					return phase == WaitKind.EndOfFrame;
				case WaitKind.FixedUpdate:
					return phase == WaitKind.FixedUpdate;
				case WaitKind.OtherCoroutine:
					return phase == WaitKind.NextFrame && (m_waitCoroutine == null || m_waitCoroutine.m_finished);
				case WaitKind.Operation:
					return phase == WaitKind.NextFrame && frame > m_waitFrame && (m_waitOperation == null || m_waitOperation.isDone);
				default:
					return false;
			}
		}

		// Runs the coroutine until its next yield (or its end).
		internal void Step()
		{
			if (m_finished)
				return;
			m_running = true;
			m_wait = WaitKind.None;
			try
			{
				while (!m_finished)
				{
					if (m_stack.Count == 0)
					{
						m_finished = true;
						m_running = false;
						EngineLoop.ResumeWaitersOf(this);
						return;
					}
					IEnumerator top = m_stack.Peek();
					bool moved;
					try
					{
						moved = top.MoveNext();
					}
					catch (Exception e)
					{
						Debug.LogException(e, m_owner);
						Stop();
						return;
					}
					if (m_finished)
						return;
					if (!moved)
					{
						m_stack.Pop();
						continue;
					}
					object y = top.Current;
					if (y == null)
					{
						WaitNextFrame();
						return;
					}
					WaitForSeconds ws = y as WaitForSeconds;
					if (ws != null)
					{
						m_wait = WaitKind.Seconds;
						m_waitFrame = Time.frameCount;
						m_waitTime = EngineLoop.s_time + ws.m_Seconds;
						return;
					}
					if (y is WaitForEndOfFrame)
					{
						m_wait = WaitKind.EndOfFrame;
						return;
					}
					if (y is WaitForFixedUpdate)
					{
						m_wait = WaitKind.FixedUpdate;
						return;
					}
					Coroutine other = y as Coroutine;
					if (other != null)
					{
						if (other.m_finished)
							continue;
						m_wait = WaitKind.OtherCoroutine;
						m_waitCoroutine = other;
						return;
					}
					AsyncOperation op = y as AsyncOperation;
					if (op != null)
					{
						m_wait = WaitKind.Operation;
						m_waitOperation = op;
						m_waitFrame = Time.frameCount;
						return;
					}
					IEnumerator nested = y as IEnumerator;
					if (nested != null)
					{
						m_stack.Push(nested);
						continue;
					}
					WaitNextFrame();
					return;
				}
			}
			finally
			{
				m_running = false;
				if (!m_finished && m_wait != WaitKind.None)
				{
					m_dueTime = m_wait == WaitKind.Seconds ? m_waitTime : EngineLoop.s_time;
					m_queued = ++s_queued;
				}
			}
		}

		internal static int CompareQueued(Coroutine a, Coroutine b)
		{
			int c = a.m_dueTime.CompareTo(b.m_dueTime);
			return c != 0 ? c : a.m_queued.CompareTo(b.m_queued);
		}

		private void WaitNextFrame()
		{
			m_wait = WaitKind.NextFrame;
			m_waitFrame = Time.frameCount;
		}
	}
}
