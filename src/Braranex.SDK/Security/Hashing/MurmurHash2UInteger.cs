/*
 * Computes a 32-bit MurmurHash2 with uint arithmetic. Full blocks are read through a uint[] view
 * that overlays the input byte[], and the remaining 1 to 3 bytes are then mixed in one at a time
 * before the final avalanche.
 */
using System.Runtime.InteropServices;

namespace Braranex.SDK.Security.Hashing
{
	/// <summary>
	/// MurmurHash2, 32-bit implementation
	/// </summary>
	public class MurmurHash2UInt32Hack
	{
		/// <summary>
		/// Both array fields share offset 0, so after Bytes is set, UInts points at the same data
		/// read as 4-byte unsigned elements.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		struct BytetoUInt32Converter
		{
			[FieldOffset(0)]
			public byte[] Bytes;

			[FieldOffset(0)]
			public uint[] UInts;
		}

		const uint m = 0x5bd1e995;
		const int r = 24;

		public uint Hash(byte[] data)
		{
			return Hash(data, 0xc58f1a7b);
		}

		public uint Hash(byte[] data, uint seed)
		{
			int length = data.Length;
			if (length == 0)
				return 0;
			uint h = seed ^ (uint)length;
			int currentIndex = 0;

			BytetoUInt32Converter converter = new BytetoUInt32Converter();
			converter.Bytes = data;
			uint[] t = converter.UInts;

			while (length >= 4)
			{
				uint k = t[currentIndex++];
				k *= m;
				k ^= k >> r;
				k *= m;

				h *= m;
				h ^= k;
				length -= 4;
			}
			
			// The loop advanced currentIndex once per uint, so multiplying by 4 gives the byte
			// offset of the tail. For example, 10 bytes gives an offset of 8 and tail case 2.
			currentIndex *= 4;

			switch (length)
			{
				case 3:
					h ^= (ushort)(data[currentIndex++] | data[currentIndex++] << 8);
					h ^= (uint)data[currentIndex] << 16;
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
