// Stand-in for UnityEngine.Animator and Animation (the state played and the parameters are kept; nothing moves).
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
