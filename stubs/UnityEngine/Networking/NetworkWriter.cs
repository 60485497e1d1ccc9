// Stand-in for UnityEngine.Networking.NetworkWriter: writes a network message into a byte buffer (little-endian).
using System;
using System.Buffers.Binary;
using System.Text;

namespace UnityEngine.Networking
{
	public class NetworkWriter
	{
		private byte[] m_Buffer = new byte[64];
		private int m_Position;

		// The bytes written so far.
		public byte[] ToArray()
		{
			byte[] result = new byte[m_Position];
			Array.Copy(m_Buffer, result, m_Position);
			return result;
		}

		// A message starts with two shorts: its length (filled in by FinishMessage) and its type.
		internal void StartMessage(short msgType)
		{
			m_Position = 0;
			Write((short)0);
			Write(msgType);
		}

		// Puts the length of the message body (everything after the two leading shorts) in front.
		internal void FinishMessage()
		{
			BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(m_Buffer, 0, 2), (ushort)(m_Position - 4));
		}

		private Span<byte> Reserve(int count)
		{
			if (m_Position + count > m_Buffer.Length)
			{
				int size = m_Buffer.Length * 2;
				while (size < m_Position + count)
					size *= 2;
				Array.Resize(ref m_Buffer, size);
			}
			Span<byte> span = new Span<byte>(m_Buffer, m_Position, count);
			m_Position += count;
			return span;
		}

		internal void Write(byte value)
		{
			Reserve(1)[0] = value;
		}

		// Packed unsigned integer: 7 bits a byte, low bits first, the high bit set while more bytes follow.
		public void WritePackedUInt32(uint value)
		{
			while (value >= 0x80)
			{
				Write((byte)(value | 0x80));
				value >>= 7;
			}
			Write((byte)value);
		}

		public void Write(short value)
		{
			BinaryPrimitives.WriteInt16LittleEndian(Reserve(2), value);
		}

		public void Write(ushort value)
		{
			BinaryPrimitives.WriteUInt16LittleEndian(Reserve(2), value);
		}

		public void Write(float value)
		{
			BinaryPrimitives.WriteSingleLittleEndian(Reserve(4), value);
		}

		public void Write(bool value)
		{
			Write((byte)(value ? 1 : 0));
		}

		// A string is its UTF-8 byte count as a ushort, then the bytes; null is written as "".
		public void Write(string value)
		{
			if (value == null)
			{
				Write((ushort)0);
				return;
			}
			int count = Encoding.UTF8.GetByteCount(value);
			if (count > ushort.MaxValue)
				throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
			Write((ushort)count);
			Encoding.UTF8.GetBytes(value, Reserve(count));
		}

		// A byte array with its length in front as a ushort; null is written as an empty array.
		public void WriteBytesFull(byte[] buffer)
		{
			if (buffer == null)
			{
				Write((ushort)0);
				return;
			}
			if (buffer.Length > ushort.MaxValue)
				throw new IndexOutOfRangeException("WriteBytesFull: buffer too long: " + buffer.Length);
			Write((ushort)buffer.Length);
			buffer.CopyTo(Reserve(buffer.Length));
		}

		public void Write(Vector2 value)
		{
			Write(value.x);
			Write(value.y);
		}

		public void Write(Vector3 value)
		{
			Write(value.x);
			Write(value.y);
			Write(value.z);
		}

		public void Write(Quaternion value)
		{
			Write(value.x);
			Write(value.y);
			Write(value.z);
			Write(value.w);
		}

		public void Write(Color value)
		{
			Write(value.r);
			Write(value.g);
			Write(value.b);
			Write(value.a);
		}

		public void Write(NetworkInstanceId value)
		{
			WritePackedUInt32(value.Value);
		}
	}
}
