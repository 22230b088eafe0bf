/*
 * Computes a 32-bit MurmurHash2 with signed int arithmetic. Full blocks are read through an int[]
 * view of the same array, and the 1 to 3 tail bytes are then read one at a time.
 */
using System.Runtime.InteropServices;

namespace Braranex.SDK.Security.Hashing
{
	/// <summary>
	/// MurmurHash2, 32-bit implementation
	/// </summary>
	public class MurmurHash2Int32Hack
	{
		/// <summary>
		/// Both fields sit at offset 0, so assigning Bytes makes Ints refer to the same array, read
		/// as 4-byte elements.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		struct BytetoInt32Converter
		{
			[FieldOffset(0)]
			public byte[] Bytes;

			[FieldOffset(0)]
			public int[] Ints;
		}

		const int m = 0x5bd1e995;
		const int r = 24;

		public int Hash(byte[] data)
		{
			return Hash(data, 207155623);
		}

		public int Hash(byte[] data, int seed)
		{
			int length = data.Length;
			if (length == 0)
				return 0;
			int h = seed ^ length;
			int currentIndex = 0;

			BytetoInt32Converter converter = new BytetoInt32Converter();
			converter.Bytes = data;
			int[] t = converter.Ints;

			while (length >= 4)
			{
				int k = t[currentIndex++];
				k *= m;
				k ^= k >> r;
				k *= m;

				h *= m;
				h ^= k;
				length -= 4;
			}

			// Inside the loop currentIndex counts ints, so multiplying by 4 turns it into a byte
			// offset. For example, 7 bytes gives one int, an offset of 4, and tail case 3.
			currentIndex *= 4;

			switch (length)
			{
				case 3:
					h ^= (ushort)(data[currentIndex++] | data[currentIndex++] << 8);
					h ^= data[currentIndex] << 16;
					h *= m;
					break;
				case 2:
					h ^= (ushort)(data[currentIndex++] | data[currentIndex] << 8);
					h *= m;
					break;
				case 1:
					h ^= data[currentIndex];
					h *= m;
					break;
			}

			h ^= h >> 13;
			h *= m;
			h ^= h >> 15;
			return h;
		}
	}
}
