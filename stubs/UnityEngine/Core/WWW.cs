// Stand-in for UnityEngine.WWW: file:// addresses read the file; other addresses make a real HTTP request.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly string m_url;
		private byte[] m_bytes;
		private string m_error;
		private bool m_done;
		private Task<byte[]> m_request;

		public WWW(string url)
		{
			m_url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				try
				{
					m_bytes = File.ReadAllBytes(path);
				}
				catch (Exception e)
				{
					m_error = "Couldn't open file " + path + ": " + e.Message;
				}
				m_done = true;
				return;
			}
			try
			{
				m_request = s_client.GetByteArrayAsync(url);
			}
			catch (Exception e)
			{
				m_error = e.Message;
				m_done = true;
			}
		}

		// Done once the file was read or the request ended (well or not).
		public bool isDone
		{
			get
			{
				if (!m_done && m_request != null && m_request.IsCompleted)
				{
					if (m_request.Status == TaskStatus.RanToCompletion)
						m_bytes = m_request.Result;
					else
					{
						Exception e = m_request.Exception == null ? null : m_request.Exception.GetBaseException();
						m_error = e == null ? "Request cancelled" : e.Message;
					}
					m_done = true;
				}
				return m_done;
			}
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		// Null when all went well.
		public string error
		{
			get { return isDone ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return isDone && m_bytes != null ? m_bytes : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			string name = Path.GetFileNameWithoutExtension(m_url ?? string.Empty);
			// The threeD, stream and audioType arguments are ignored and the bytes are always read
			// as WAV; Unity decodes them by the given audio type.
			return AudioClip.FromWav(bytes, name);
		}
	}
}
