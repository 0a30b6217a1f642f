/*
 * Computes a CRC-16 with polynomial 0x1021 (4129) and a start value of 0xFFFF in two ways.
 * CRC16Util uses a 256-entry table and handles one byte per step, and CRCClass uses a 16-entry
 * table and handles one nibble per step. In CRCClass, only the overloads without a position work;
 * the rest throw NotSupportedException.
 */
using System;
using System.Security.Cryptography;


using Utils;

namespace CyvoVia
{
	internal static class CRC16Util
	{
		const ushort poly = 4129;
		static ushort[] table = new ushort[256];		//16bits
		static ushort initialValue = 0xFFFF;
		public enum InitialCrcValue
		{
			Zeros = 0,
			NonZero1 = 0xffff,
			NonZero2 = 0x1D0F,
		}
		public static ushort CRC16_CCITT_Cal(byte[] bytes,int pos,int dataLen)
		{
			var crc = initialValue;
			for (int i = 0; i < dataLen; ++i)
			{
				// The table index is the top byte of crc XORed with the next data byte, and the
				// rest of crc shifts up by eight.
				crc = (ushort)((crc << 8) ^ table[(((crc >> 8) ^ (0xff & bytes[i + pos])))]);
			}
			return crc;
		}
		/// <summary>
		/// Builds each table entry MSB-first by shifting the index through eight polynomial steps.
		/// It also selects NonZero1 as the start value.
		/// </summary>
		static CRC16Util()
		{
			InitialCrcValue InitialCrcValue = InitialCrcValue.NonZero1;
			initialValue = (ushort)InitialCrcValue;
			ushort temp, a;
			for (int i = 0; i < table.Length; ++i)
			{
				temp = 0;
				a = (ushort)(i << 8);
				for (int j = 0; j < 8; ++j)
				{
					if (((temp ^ a) & 0x8000) != 0)
					{
						temp = (ushort)((temp << 1) ^ poly);
					}
					else
					{
						temp <<= 1;
					}
					a <<= 1;
				}
				table[i] = temp;
			}
		}
	}
	class CRCClass : InterfaceCRC
	{
		private UInt16[] crc_ta_4 =
				{
					0x0000,0x1021,0x2042,0x3063,
					0x4084,0x50a5,0x60c6,0x70e7,
					0x8108,0x9129,0xa14a,0xb16b,
					0xc18c,0xd1ad,0xe1ce,0xf1ef
				};
		public ushort crc16_calc(byte[] ptr, int len)
		{
			Byte da;
			UInt16 crc;
			crc = 0xFFFF;
			int i = 0;
			while (len-- != 0)
			{
				// crc / 4096 takes the top four bits. The high nibble of the byte is folded in
				// first, then the low nibble.
				da = (Byte)(crc / 4096);
				crc <<= 4;
				crc ^= crc_ta_4[da ^ (ptr[i] / 16)];
				da = (Byte)(crc / 4096);
				crc <<= 4;
				crc ^= crc_ta_4[da ^ (ptr[i] & 0x0f)];
				i++;
			}
			return (crc);
		}

		public ushort crc16Calc(byte[] d_buff, int pos, int len)
		{
			throw new NotSupportedException();
		}

		public ushort crc16Calc(byte[] d_buff, int len)
		{
			return crc16_calc(d_buff, len);
		}

		public uint crc32Calc(byte[] d_buff, int pos, int len)
		{
			throw new NotSupportedException();
		}

		public uint crc32Calc(byte[] d_buff, int len)
		{
			throw new NotSupportedException();
		}

		public uint crc64Calc(byte[] d_buff, int pos, int len)
		{
			throw new NotSupportedException();
		}

		public uint crc64Calc(byte[] d_buff, int len)
		{
			throw new NotSupportedException();
		}
	}
}
