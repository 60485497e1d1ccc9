// Stand-in for UnityEngine.Animator and Animation (the state played and the parameters are kept; nothing moves; a
// state's animation event, when the scene data gives one, is called on time).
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
		// An animation event of a state's clip (the scene data gives it, as the clip's asset would): once the state has
		// played for m_EventTime seconds, the named method of the object's scripts is called.
		[SerializeField] private string m_EventState;
		[SerializeField] private float m_EventTime;
		[SerializeField] private string m_EventFunction;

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
			if (stateName != m_EventState || string.IsNullOrEmpty(m_EventFunction))
				return;
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
			{
				if (script.Messages.Find(m_EventFunction) == null)
					continue;
				script.CancelInvoke(m_EventFunction);
				script.Invoke(m_EventFunction, m_EventTime * (1f - m_stateTime) / m_Speed);
			}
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
