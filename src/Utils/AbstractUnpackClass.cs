namespace Utils
{
    /// <summary>
    /// 拆包基类 / Base of the reply checkers; the CRC they use is handed in by setCRCObject.
    /// </summary>
    public abstract class AbstractUnpackClass
    {
        protected InterfaceCRC crcObj = null;

        public void setCRCObject(InterfaceCRC crc)
        {
            crcObj = crc;
        }

        //校验一帧负载（不含帧头）//
        public abstract bool verifyPacket(byte[] payload, int len);
        //计算命令前len字节的CRC16//
        public abstract ushort cmdcrc16(byte[] cmd, int len);
    }

    public interface InterfaceCRC
    {
        ushort crc16Calc(byte[] d_buff, int pos, int len);
        ushort crc16Calc(byte[] d_buff, int len);
        uint crc32Calc(byte[] d_buff, int pos, int len);
        uint crc32Calc(byte[] d_buff, int len);
        uint crc64Calc(byte[] d_buff, int pos, int len);
        uint crc64Calc(byte[] d_buff, int len);
    }
}
