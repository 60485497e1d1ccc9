// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener and AudioType (playing state kept, nothing heard:
// a source plays for its clip's length, at its pitch, on unscaled time).
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private bool m_Loop;
		[SerializeField] private float m_MaxDistance = 500f;
		[SerializeField] private float m_SpatialBlend;
		[SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;

		[NonSerialized] private bool m_playing;
		[NonSerialized] private bool m_paused;
		// Seconds of the clip played before the current stretch, and when the current stretch began.
		[NonSerialized] private float m_playedBefore;
		[NonSerialized] private float m_stretchStart;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public float maxDistance
		{
			get { return m_MaxDistance; }
			set { m_MaxDistance = value; }
		}

		public float spatialBlend
		{
			get { return m_SpatialBlend; }
			set { m_SpatialBlend = Mathf.Clamp01(value); }
		}

		public AudioMixerGroup outputAudioMixerGroup
		{
			get { return m_OutputAudioMixerGroup; }
			set { m_OutputAudioMixerGroup = value; }
		}

		private float Played
		{
			get
			{
				float t = m_playedBefore;
				if (m_playing && !m_paused)
					t += (Time.unscaledTime - m_stretchStart) * Math.Abs(m_Pitch);
				return t;
			}
		}

		// Playing until the clip has run out (a looping one plays on).
		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_paused || m_Clip == null)
					return false;
				if (m_Loop)
					return true;
				if (Played < m_Clip.length)
					return true;
				m_playing = false;
				return false;
			}
		}

		public void Play()
		{
			if (m_Clip == null || !isActiveAndEnabled)
				return;
			m_playing = true;
			m_paused = false;
			m_playedBefore = 0f;
			m_stretchStart = Time.unscaledTime;
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
			m_playedBefore = 0f;
		}

		public void Pause()
		{
			if (!m_playing || m_paused)
				return;
			m_playedBefore = Played;
			m_paused = true;
		}

		public void UnPause()
		{
			if (!m_playing || !m_paused)
				return;
			m_paused = false;
			m_stretchStart = Time.unscaledTime;
		}
	}

	public sealed class AudioClip : Object
	{
		[SerializeField] private float m_Length;

		internal AudioClip() { }

		// Seconds of sound.
		public float length
		{
			get { return m_Length; }
		}

		// A clip read from the bytes of a RIFF WAVE file (its length from the format and data chunks).
		internal static AudioClip FromWav(byte[] data, string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name ?? string.Empty;
			if (data == null || data.Length < 12 || data[0] != 'R' || data[1] != 'I' || data[2] != 'F' || data[3] != 'F')
				return clip;
			int byteRate = 0;
			long dataSize = -1;
			int pos = 12;
			while (pos + 8 <= data.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
				long size = BitConverter.ToUInt32(data, pos + 4);
				if (size > data.Length)
					size = data.Length;
				if (id == "fmt " && pos + 16 <= data.Length)
					byteRate = BitConverter.ToInt32(data, pos + 8 + 8);
				else if (id == "data")
					dataSize = Math.Min(size, data.Length - (pos + 8));
				pos += 8 + (int)size + (int)(size & 1);
			}
			if (byteRate > 0 && dataSize > 0)
				clip.m_Length = (float)dataSize / byteRate;
			return clip;
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }
}
