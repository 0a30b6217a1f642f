/*
 * Declares the contract shared by the byte transports. A transport takes its parameters, connects
 * and disconnects, reads with a timeout from an input FIFO, and writes. It reports received bytes,
 * an opened port or a lost port through one TransportEvent carrying a type field. Subclasses keep
 * the connection state in bConnect and raise events through OnTransportEvent.
 */
using System;

namespace Utils
{
    /// <summary>
    /// 传输层基类 / Base of the byte transports (UART, USB-to-CAN). Received data, an opened port
    /// and a lost port are reported through TransportEvent.
    /// </summary>
    public abstract class AbstractTransportClass
    {
        public enum TransportEventType
        {
            Transport_Event_DataRecvd,
            Transport_Event_Opened,
            Transport_Event_Closed
        }

        public class TransportEventArgs : EventArgs
        {
            public TransportEventType e_type;
            public byte[] arg;
            /// <summary>
            /// count is the number of bytes in arg; the UART transport passes an exact-size array,
            /// or 0 with an empty array for Closed.
            /// </summary>
            public int count;

            public TransportEventArgs(TransportEventType e_type, byte[] arg, int count)
            {
                this.e_type = e_type;
                this.arg = arg;
                this.count = count;
            }
        }

        public delegate void TransportEventHandler_Delegate(object sender, TransportEventArgs e);
        public event TransportEventHandler_Delegate TransportEvent;

        //传输类型名称//
        protected string type;
        //连接状态，接收线程运行时为true//
        protected volatile bool bConnect = false;

        public AbstractTransportClass(string type)
        {
            this.type = type;
        }

        //触发传输层事件//
        protected void OnTransportEvent(TransportEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot make the call hit null.
            TransportEventHandler_Delegate handler = TransportEvent;
            if (handler != null)
                handler(this, e);
        }

        public abstract void setTransportPara(object ParaObj);
        public abstract void getTransportPara(out object ParaObj);
        public abstract bool connect();
        public abstract void disconnect();
        protected abstract bool open();
        protected abstract void close();
        //从接收FIFO读取len字节，最多等待timeout_ms，返回实际读到的字节数//
        public abstract int read(byte[] r_buff, int pos, int len, int timeout_ms);
        public abstract int write(byte[] w_buff, int pos, int len);
        public abstract void clearInFIFO();
        public abstract int getInFIFO();
    }
}
