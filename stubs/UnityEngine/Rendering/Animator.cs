// Stand-in for UnityEngine.Animator and Animation (the state played and the parameters are kept; nothing moves). The
// events of a played state's clip call their functions on the object's scripts when the clip reaches them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[SerializeField] private float m_Speed = 1f;
		[SerializeField] private AnimatorCullingMode m_CullingMode;
		[NonSerialized] internal readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
		[NonSerialized] internal string m_stateName;
		[NonSerialized] internal int m_stateLayer;
		[NonSerialized] internal float m_stateTime;

		// The clip events of the states, as the engine reads them from the clips: "State time Function", the time in
		// the clip's seconds (its clip taken as one second long, so the normalized time).
		[SerializeField] private string[] m_Events;
		private static readonly List<Animator> s_withEvents = new List<Animator>();

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public AnimatorCullingMode cullingMode
		{
			get { return m_CullingMode; }
			set { m_CullingMode = value; }
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		// Starts the named state on the layer (-1: the first one holding it) at the normalized time.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_stateName = stateName;
			m_stateLayer = layer < 0 ? 0 : layer;
			m_stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			if (m_Events != null && !s_withEvents.Contains(this))
				s_withEvents.Add(this);
		}

		// Each frame the enabled animators' states run on at their speed; an event whose time is passed calls its
		// function on the scripts of the animator's object (an event may start another state, which stops the rest).
		internal static void RunEvents(float deltaTime)
		{
			foreach (Animator a in s_withEvents.ToArray())
			{
				if (a == null)
				{
					s_withEvents.Remove(a);
					continue;
				}
				if (!a.isActiveAndEnabled)
					continue;
				string state = a.m_stateName;
				float from = a.m_stateTime;
				a.m_stateTime += deltaTime * a.m_Speed;
				float to = a.m_stateTime;
				foreach (string e in a.m_Events)
				{
					string[] parts = e.Split(' ');
					float time = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
					if (parts[0] != state || time <= from || time > to)
						continue;
					foreach (MonoBehaviour script in a.GetComponents<MonoBehaviour>())
						script.CallMessage(script.Messages.Find(parts[2]));
					if (a.m_stateName != state || a.m_stateTime != to)
						break;
				}
			}
		}

		internal static void ResetEvents()
		{
			s_withEvents.Clear();
		}

		public void SetInteger(string name, int value)
		{
			m_ints[name] = value;
		}
	}

	public sealed class Animation : Behaviour
	{
	}

	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
}
