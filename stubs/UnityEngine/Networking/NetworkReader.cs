// Stand-in for UnityEngine.Networking.NetworkReader: reads back what NetworkWriter wrote.
using System;
using System.Buffers.Binary;
using System.Text;

namespace UnityEngine.Networking
{
	public class NetworkReader
	{
		private readonly byte[] m_Buffer;
		private readonly int m_End;
		private int m_Position;

		public NetworkReader(byte[] buffer)
			: this(buffer, 0, buffer.Length)
		{
		}

		internal NetworkReader(byte[] buffer, int offset, int count)
		{
			m_Buffer = buffer;
			m_Position = offset;
			m_End = offset + count;
		}

		private ReadOnlySpan<byte> Take(int count)
		{
			if (count < 0 || m_Position + count > m_End)
				throw new IndexOutOfRangeException("NetworkReader: reading " + count + " bytes past the end of the buffer");
			ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(m_Buffer, m_Position, count);
			m_Position += count;
			return span;
		}

		internal byte ReadByte()
		{
			return Take(1)[0];
		}

		/// <summary>
		/// Decodes seven-bit groups, lowest first, a set top bit meaning another byte follows, at
		/// most five bytes; UnityEngine's packed form differs, taking a first byte of 240 or less
		/// as the whole value.
		/// </summary>
		public uint ReadPackedUInt32()
		{
			uint value = 0;
			for (int shift = 0; shift < 35; shift += 7)
			{
				byte b = ReadByte();
				value |= (uint)(b & 0x7F) << shift;
				if ((b & 0x80) == 0)
					return value;
			}
			throw new IndexOutOfRangeException("ReadPackedUInt32: malformed packed integer");
		}

		internal short ReadInt16()
		{
			return BinaryPrimitives.ReadInt16LittleEndian(Take(2));
		}

		public ushort ReadUInt16()
		{
			return BinaryPrimitives.ReadUInt16LittleEndian(Take(2));
		}

		public float ReadSingle()
		{
			return BinaryPrimitives.ReadSingleLittleEndian(Take(4));
		}

		public bool ReadBoolean()
		{
			return ReadByte() != 0;
		}

		public string ReadString()
		{
			ushort count = ReadUInt16();
			if (count == 0)
				return string.Empty;
			return Encoding.UTF8.GetString(Take(count));
		}

		public byte[] ReadBytesAndSize()
		{
			ushort count = ReadUInt16();
			return Take(count).ToArray();
		}

		public Vector2 ReadVector2()
		{
			return new Vector2(ReadSingle(), ReadSingle());
		}

		public Vector3 ReadVector3()
		{
			return new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
		}

		public Quaternion ReadQuaternion()
		{
			return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
		}

		public Color ReadColor()
		{
			return new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
		}

		public NetworkInstanceId ReadNetworkId()
		{
			return new NetworkInstanceId(ReadPackedUInt32());
		}
	}
}
