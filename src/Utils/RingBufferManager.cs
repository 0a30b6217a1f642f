/*
 * Keeps bytes in a fixed array as a circular queue running from head for count bytes. Every member
 * locks the same object, so the receive thread and readers can share it. A reader peeks with
 * ReadBuffer and then drops the same bytes with Clear(len).
 */
using System;

namespace Utils
{
    /// <summary>
    /// 环形缓冲区 / A byte FIFO shared by a receive thread (WriteBuffer) and the callers
    /// (ReadBuffer, then Clear). ReadBuffer copies without removing. When full, the oldest
    /// bytes are dropped.
    /// </summary>
    public class RingBufferManager
    {
        private byte[] buffer;
        private int head = 0;   //最旧数据位置
        private int count = 0;  //数据数量
        private object locker = new object();

        public RingBufferManager(int size)
        {
            buffer = new byte[size];
        }

        public int GetDataCount()
        {
            lock (locker) return count;
        }

        public void WriteBuffer(byte[] src, int offset, int len)
        {
            lock (locker)
            {
                for (int i = 0; i < len; i++)
                {
                    // Writes after the newest byte; with size 4, head 1 and count 3, the next byte
                    // goes to (1+3)%4 = 0.
                    buffer[(head + count) % buffer.Length] = src[offset + i];
                    // When full, the write has just overwritten the oldest byte, so head moves on
                    // and count stays at the size.
                    if (count < buffer.Length)
                        count++;
                    else
                        head = (head + 1) % buffer.Length;
                }
            }
        }

        //复制最旧的len字节，不移除//
        public void ReadBuffer(byte[] dst, int offset, int len)
        {
            lock (locker)
            {
                // Asking for more than is held throws, so callers cap len at GetDataCount first,
                // as UARTTransportClass.read does.
                if (len > count)
                    throw new ArgumentOutOfRangeException("len");
                for (int i = 0; i < len; i++)
                    dst[offset + i] = buffer[(head + i) % buffer.Length];
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                head = 0;
                count = 0;
            }
        }

        //移除最旧的len字节//
        public void Clear(int len)
        {
            lock (locker)
            {
                // Removing more than is held empties the buffer instead of letting count go
                // negative.
                len = Math.Min(len, count);
                head = (head + len) % buffer.Length;
                count -= len;
            }
        }
    }
}
