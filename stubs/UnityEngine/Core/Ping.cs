// Stand-in for UnityEngine.Ping: an ICMP echo to an IP address (anything else is done at once with time -1).
using System;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Ping
	{
		private readonly Task<System.Net.NetworkInformation.PingReply> m_reply;

		public Ping(string address)
		{
			IPAddress ip;
			if (!IPAddress.TryParse(address, out ip))
				return;
			try
			{
				m_reply = new System.Net.NetworkInformation.Ping().SendPingAsync(ip, 5000);
			}
			catch (Exception)
			{
				m_reply = null;
			}
		}

		public bool isDone
		{
			get { return m_reply == null || m_reply.IsCompleted; }
		}

		// Round trip in milliseconds; -1 when there is no answer (yet).
		public int time
		{
			get
			{
				if (m_reply == null || !m_reply.IsCompleted || m_reply.Status != TaskStatus.RanToCompletion)
					return -1;
				System.Net.NetworkInformation.PingReply r = m_reply.Result;
				return r.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)r.RoundtripTime : -1;
			}
		}
	}
}
