// Stand-in for UnityEngine.ParticleSystem (playing state and module settings kept, nothing drawn). The modules
// are handles: setting a value on one changes the system it came from.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] private float m_Duration = 5f;
		[SerializeField] private bool m_EmissionEnabled = true;
		[SerializeField] private float m_RateOverTime = 10f;
		[SerializeField] private float m_ShapeLength = 5f;
		// A system that does not loop stops by itself once its duration has passed.
		[SerializeField] private bool m_Looping = true;

		[NonSerialized] private bool m_playing;
		[NonSerialized] private bool m_paused;
		[NonSerialized] private float m_playStart;

		public bool isPlaying
		{
			get
			{
				if (m_playing && !m_paused && !m_Looping && Time.time - m_playStart >= m_Duration)
					m_playing = false;
				return m_playing && !m_paused;
			}
		}

		public void Play()
		{
			m_playing = true;
			m_paused = false;
			m_playStart = Time.time;
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
		}

		public void Pause()
		{
			if (m_playing)
				m_paused = true;
		}

		// Particles a second (the older way of setting the emission rate).
		public float emissionRate
		{
			get { return m_RateOverTime; }
			set { m_RateOverTime = value; }
		}

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }

		public struct MainModule
		{
			private readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }

			public float duration
			{
				get { return m_System.m_Duration; }
				set { m_System.m_Duration = value; }
			}
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;
			internal EmissionModule(ParticleSystem system) { m_System = system; }

			public bool enabled
			{
				get { return m_System.m_EmissionEnabled; }
				set { m_System.m_EmissionEnabled = value; }
			}

			public MinMaxCurve rateOverTime
			{
				get { return new MinMaxCurve(m_System.m_RateOverTime); }
				set { m_System.m_RateOverTime = value.constant; }
			}
		}

		public struct ShapeModule
		{
			private readonly ParticleSystem m_System;
			internal ShapeModule(ParticleSystem system) { m_System = system; }

			public float length
			{
				get { return m_System.m_ShapeLength; }
				set { m_System.m_ShapeLength = value; }
			}
		}

		// A value the system may vary over time; kept here as a constant.
		public struct MinMaxCurve
		{
			private float m_Constant;

			public MinMaxCurve(float constant) { m_Constant = constant; }

			public float constant
			{
				get { return m_Constant; }
				set { m_Constant = value; }
			}

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
	}
}
