// Stand-in for UnityEngine.Networking.NetworkInstanceId: the id the server gives a spawned object.
using System;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Wraps an unsigned id that is compared and hashed by its value, where zero means empty and
	/// uint.MaxValue is Invalid.
	/// </summary>
	[Serializable]
	public struct NetworkInstanceId : IEquatable<NetworkInstanceId>
	{
		private readonly uint m_Value;

		public NetworkInstanceId(uint value)
		{
			m_Value = value;
		}

		public uint Value
		{
			get { return m_Value; }
		}

		public static NetworkInstanceId Invalid = new NetworkInstanceId(uint.MaxValue);

		// An object that has not been spawned has id zero.
		internal bool IsEmpty()
		{
			return m_Value == 0;
		}

		public bool Equals(NetworkInstanceId other)
		{
			return m_Value == other.m_Value;
		}

		public override bool Equals(object obj)
		{
			return obj is NetworkInstanceId && Equals((NetworkInstanceId)obj);
		}

		public override int GetHashCode()
		{
			return (int)m_Value;
		}

		public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b)
		{
			return a.m_Value == b.m_Value;
		}

		public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b)
		{
			return a.m_Value != b.m_Value;
		}

		public override string ToString()
		{
			return m_Value.ToString();
		}
	}
}
