/*
 * Turns arrays into and out of Unity networking messages for the game's commands and RPCs. A
 * writer and its reader must be paired by element type and called at the same point in the
 * message, because the reader takes whatever count comes next and then reads that many elements.
 * The array a reader returns is never null: a null array is sent as count zero, so it arrives as a
 * zero-length array. Int and short elements go through the packed uint encoding. Strings,
 * booleans, vectors and instance ids use the writer's own overloads. Every method below the
 * readers only hands its single array to the array writer for its element type.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Unity
{
	/// <summary>
	/// The array readers and writers that the networking code's commands and RPCs use: a ushort count,
	/// then each element; a null array is written as an empty one.
	/// </summary>
	public class GeneratedNetworkCode
	{
		/// <summary>
		/// Each element goes through NetworkWriter.Write(string); _ReadArrayString_None reads it
		/// back.
		/// </summary>
		public static void _WriteArrayString_None(NetworkWriter writer, string[] value)
		{
			if (value == null)
			{
				// Only the count is sent, with no elements after it, so the reader makes an empty
				// array.
				writer.Write((ushort)0);
				return;
			}
			writer.Write((ushort)value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				writer.Write(value[i]);
			}
		}

		public static string[] _ReadArrayString_None(NetworkReader reader)
		{
			// The count is read as a ushort and widened to int, so the array size runs from 0 to
			// 65535 and is never negative.
			int count = reader.ReadUInt16();
			string[] array = new string[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = reader.ReadString();
			}
			return array;
		}

		/// <summary>
		/// Each int is cast to uint and packed, so small non-negative values take fewer bytes. A
		/// negative value such as -1 becomes 4294967295 and takes the longest form.
		/// </summary>
		public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			writer.Write((ushort)value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				writer.WritePackedUInt32((uint)value[i]);
			}
		}

		public static int[] _ReadArrayInt32_None(NetworkReader reader)
		{
			int count = reader.ReadUInt16();
			int[] array = new int[count];
			for (int i = 0; i < count; i++)
			{
				// The cast back to int undoes the writer's cast: 4294967295 becomes -1 again.
				array[i] = (int)reader.ReadPackedUInt32();
			}
			return array;
		}

		/// <summary>
		/// Each bool is written through the writer's bool overload, one after another after the
		/// count.
		/// </summary>
		public static void _WriteArrayBoolean_None(NetworkWriter writer, bool[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			writer.Write((ushort)value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				writer.Write(value[i]);
			}
		}

		public static bool[] _ReadArrayBoolean_None(NetworkReader reader)
		{
			int count = reader.ReadUInt16();
			bool[] array = new bool[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = reader.ReadBoolean();
			}
			return array;
		}

		/// <summary>
		/// Each vector is written through the Vector2 overload; _ReadArrayVector2_None reads it
		/// back with ReadVector2.
		/// </summary>
		public static void _WriteArrayVector2_None(NetworkWriter writer, Vector2[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			writer.Write((ushort)value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				writer.Write(value[i]);
			}
		}

		public static Vector2[] _ReadArrayVector2_None(NetworkReader reader)
		{
			int count = reader.ReadUInt16();
			Vector2[] array = new Vector2[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = reader.ReadVector2();
			}
			return array;
		}

		/// <summary>
		/// Shorts are widened and packed like ints. For example, -2 is sent as 4294967294, and the
		/// reader's cast to short gives -2 back.
		/// </summary>
		public static void _WriteArrayInt16_None(NetworkWriter writer, short[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			writer.Write((ushort)value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				writer.WritePackedUInt32((uint)value[i]);
			}
		}

		public static short[] _ReadArrayInt16_None(NetworkReader reader)
		{
			int count = reader.ReadUInt16();
			short[] array = new short[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = (short)reader.ReadPackedUInt32();
			}
			return array;
		}

		/// <summary>
		/// Each id goes through the writer's NetworkInstanceId overload. The reader below takes it
		/// back with ReadNetworkId.
		/// </summary>
		public static void _WriteArrayNetworkInstanceId_None(NetworkWriter writer, NetworkInstanceId[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			writer.Write((ushort)value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				writer.Write(value[i]);
			}
		}

		public static NetworkInstanceId[] _ReadArrayNetworkInstanceId_None(NetworkReader reader)
		{
			int count = reader.ReadUInt16();
			NetworkInstanceId[] array = new NetworkInstanceId[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = reader.ReadNetworkId();
			}
			return array;
		}

		/// <summary>
		/// Each named writer from here on adds nothing of its own, so its data must be read with
		/// the _ReadArray method of the same element type.
		/// </summary>
		public static void WriteSpawnGasContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteAddItemsPlayerStartItems(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteAddItemsPlayerStartNetIds(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteAddTraitsPlayerStartTraits(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteAddItemContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteAddItemChunks(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteAddItemSectors(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		/// <summary>
		/// Contents, chunks and sectors go out as three separate arrays, each with its own count,
		/// and are read back in the same order.
		/// </summary>
		public static void WriteGiveItemContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteGiveItemChunks(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteGiveItemSectors(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteTakeItemFromPlayerContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteTakeItemFromPlayerChunks(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteTakeItemFromPlayerSectors(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteDropItemContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteDropItemChunks(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteDropItemSectors(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillItemContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteSpillItemChunks(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillItemSectors(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		/// <summary>
		/// The SpillMultipleItems writers each send one array of their own, with its own count, in
		/// the order the calls are made.
		/// </summary>
		public static void WriteSpillMultipleItemsNetIds(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillMultipleItemsNames(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteSpillMultipleItemsCounts(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillMultipleItemsContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteSpillMultipleItemsChunks(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillMultipleItemsSectors(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillMultipleItemsSlotNumbers(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillMultipleItemsTypes(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void WriteSpillMultipleItemsIsWeapon(NetworkWriter writer, bool[] value)
		{
			_WriteArrayBoolean_None(writer, value);
		}

		public static void WriteSpillMultipleItemsTiedToItemCodes(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillMultipleItemsIdentifiedContents(NetworkWriter writer, bool[] value)
		{
			_WriteArrayBoolean_None(writer, value);
		}

		public static void WriteSpillMultipleItemsSpecificChunks(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteSpillMultipleItemsSpecificSectors(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		public static void WriteEquipItemWithContentContents(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		/// <summary>
		/// Writes a string array: the count, then each string.
		/// </summary>
		public static void gtv(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		/// <summary>
		/// grq through grz and gsa each write a Vector2 array in the same form: the count, then
		/// each vector.
		/// </summary>
		public static void grq(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void grr(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void grs(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void grt(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void gru(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void grv(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void grw(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void grx(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void gry(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		public static void grz(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		/// <summary>
		/// Writes a string array, like gtv.
		/// </summary>
		public static void gtw(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void gsa(NetworkWriter writer, Vector2[] value)
		{
			_WriteArrayVector2_None(writer, value);
		}

		/// <summary>
		/// Writes an int array, with each element packed as described for _WriteArrayInt32_None.
		/// </summary>
		public static void gtc(NetworkWriter writer, int[] value)
		{
			_WriteArrayInt32_None(writer, value);
		}

		/// <summary>
		/// gtx, guh and guj each write a string array in the same form: the count, then each
		/// string.
		/// </summary>
		public static void gtx(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void guh(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}

		public static void guj(NetworkWriter writer, string[] value)
		{
			_WriteArrayString_None(writer, value);
		}
	}
}
