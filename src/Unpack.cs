namespace CyvoVia
{
	/// <summary>
	/// 传感器应答校验 / Checks sensor replies: the last two payload bytes are the big-endian
	/// CRC-16 of the bytes before them. Commands carry the CRC-16 of their first 8 bytes.
	/// </summary>
	class Unpack : Utils.AbstractUnpackClass
	{
		public override bool verifyPacket(byte[] payload, int len)
		{
			if (len < 2)
				return false;
			ushort crc = crcObj.crc16Calc(payload, len - 2);
			return crc == (ushort)((payload[len - 2] << 8) | payload[len - 1]);
		}

		public override ushort cmdcrc16(byte[] cmd, int len)
		{
			return crcObj.crc16Calc(cmd, len);
		}
	}
}
