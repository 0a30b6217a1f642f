using System;
using System.Collections.Generic;
using Utils;

namespace CyvoVia.Tests
{
    /// <summary>
    /// A transport that answers like a device: Answer gets every written block and returns the
    /// bytes the device sends back (null for none); Push sends unsolicited bytes (a stream).
    /// </summary>
    class TestTransport : AbstractTransportClass
    {
        public Func<byte[], byte[]> Answer = w => null;
        public List<byte[]> Written = new List<byte[]>();
        public bool CanOpen = true;
        RingBufferManager fifo = new RingBufferManager(1 << 16);

        public TestTransport() : base("TEST") { }

        public void Push(byte[] data)
        {
            fifo.WriteBuffer(data, 0, data.Length);
            OnTransportEvent(new TransportEventArgs(TransportEventType.Transport_Event_DataRecvd, data, data.Length));
        }

        public void Lose()
        {
            bConnect = false;
            OnTransportEvent(new TransportEventArgs(TransportEventType.Transport_Event_Closed, new byte[0], 0));
        }

        public override bool connect() { return bConnect = bConnect || CanOpen; }
        public override void disconnect() { bConnect = false; }
        protected override bool open() { return true; }
        protected override void close() { }
        public override void setTransportPara(object ParaObj) { }
        public override void getTransportPara(out object ParaObj) { ParaObj = null; }
        public override void clearInFIFO() { fifo.Clear(); }
        public override int getInFIFO() { return fifo.GetDataCount(); }

        public override int write(byte[] w_buff, int pos, int len)
        {
            if (!bConnect) return 0;
            byte[] w = new byte[len];
            Array.Copy(w_buff, pos, w, 0, len);
            Written.Add(w);
            byte[] reply = Answer(w);
            if (reply != null) Push(reply);
            return len;
        }

        public override int read(byte[] r_buff, int pos, int len, int timeout_ms)
        {
            if (!bConnect) return 0;
            len = Math.Min(len, fifo.GetDataCount());
            fifo.ReadBuffer(r_buff, pos, len);
            fifo.Clear(len);
            return len;
        }

        static CRCClass crc = new CRCClass();

        /// <summary>A UART sensor reply: 0x0A, n, payload, big-endian CRC-16 of the payload.</summary>
        public static byte[] UartReply(params byte[] payload)
        {
            ushort c = crc.crc16_calc(payload, payload.Length);
            byte[] r = new byte[payload.Length + 4];
            r[0] = 0x0A;
            r[1] = (byte)(payload.Length + 2);
            Array.Copy(payload, 0, r, 2, payload.Length);
            r[r.Length - 2] = (byte)(c >> 8);
            r[r.Length - 1] = (byte)c;
            return r;
        }

        /// <summary>A UART sample payload for a distance in mm (11 bytes).</summary>
        public static byte[] Sample(int mm)
        {
            return new byte[] { 0, 0, 0, (byte)(mm >> 8), (byte)mm, 0x01, 0xF4, 2, 30, 0, 5 };
        }

        /// <summary>A received CAN record: STM32-style standard-ID word (little-endian) + 8 data bytes.</summary>
        public static byte[] CanRecord(uint frameId, params byte[] data)
        {
            uint word = frameId << 21;
            byte[] r = new byte[12];
            BitConverter.GetBytes(word).CopyTo(r, 0);
            Array.Copy(data, 0, r, 4, Math.Min(8, data.Length));
            return r;
        }
    }
}
