/*
 * Carries bytes over a serial port for the AbstractTransportClass base. open builds a SerialPort
 * from the serial_port_conf_t given to setTransportPara, clears the FIFO and starts a background
 * thread. That thread copies each read into R_FIFO and raises a DataRecvd event, and read polls
 * the same FIFO. bConnect gates everything: disconnect clears it before closing so the thread's
 * loop ends, and the thread clears it itself when the port fails, then raises Closed once.
 */
using Utils;
using System;
using System.IO.Ports;

namespace CyvoVia
{
	public class serial_port_conf_t
	{
		public String portName;
		public int bauddRate;
		public int dataBits;
		public Parity parity;
		public StopBits stopBit;
	};
	/// <summary>
	/// 串口传输层 / Serial transport: a receive thread puts every byte into a FIFO for read() and
	/// raises Transport_Event_DataRecvd with the bytes received; a lost port raises
	/// Transport_Event_Closed. A new SerialPort is made on every open, so one object can try port
	/// after port.
	/// </summary>
	class UARTTransportClass : AbstractTransportClass
	{
		serial_port_conf_t PortConfig;
		SerialPort sp = null;
		/// <summary>
		/// Holds 1 MiB of received bytes; once full, the oldest bytes are overwritten.
		/// </summary>
		RingBufferManager R_FIFO = new RingBufferManager(1024 * 1024);
		System.Threading.Thread thread_t = null;

		public UARTTransportClass(String type) : base(type)
		{
		}

		public override void setTransportPara(object ParaObj)
		{
			serial_port_conf_t conf = ParaObj as serial_port_conf_t;
			// Any other type, or null, is refused before it can replace the current settings.
			if (conf == null)
				throw new System.ArgumentException();
			PortConfig = conf;
		}

		public override void getTransportPara(out object ParaObj)
		{
			ParaObj = PortConfig;
		}

		public override bool connect()
		{
			// When already connected it returns true without reopening, so repeated connect calls
			// keep the same port and thread.
			if (bConnect == true)
				return true;
			else
				return open();
		}

		public override void disconnect()
		{
			if (bConnect == false)
				return;
			// Cleared before close so the receive thread, whose Read then fails, does not report
			// this closing as a lost port.
			bConnect = false;
			close();
			//等待接收线程退出（在接收线程内调用时不等待）//
			if (thread_t != null && thread_t != System.Threading.Thread.CurrentThread)
				thread_t.Join(1000);
		}

		protected override bool open()
		{
			try
			{
				sp = new SerialPort(PortConfig.portName, PortConfig.bauddRate, PortConfig.parity, PortConfig.dataBits, PortConfig.stopBit);
				// With a 100 ms read timeout the receive thread wakes at least that often to
				// recheck bConnect.
				sp.ReadTimeout = 100;
				sp.Open();
				// Bytes left from an earlier port are dropped before the new thread starts filling
				// the buffer.
				R_FIFO.Clear();
				bConnect = true;
				thread_t = new System.Threading.Thread(SpRecvThreadCallBack);
				thread_t.IsBackground = true;
				thread_t.Start(sp);
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				// A failed open, such as an absent port name, closes whatever was opened and
				// reports false; the exception only goes to the console.
				close();
				bConnect = false;
				return false;
			}
		}

		protected override void close()
		{
			try
			{
				if (sp != null && sp.IsOpen)
					sp.Close();
			}
			catch (Exception) { }
		}

		void SpRecvThreadCallBack(object obj)
		{
			SerialPort port = (SerialPort)obj;
			byte[] t_buff = new byte[4096];
			while (bConnect == true)
			{
				try
				{
					//Mono下端口挂断时Read返回0（无数据时抛出超时）//
					int len = port.Read(t_buff, 0, t_buff.Length);
					if (len == 0)
						throw new System.IO.IOException();
					else
					{
						// A fresh array of exactly len bytes goes to the event, so handlers may
						// keep it while t_buff is reused by the next Read.
						byte[] data = new byte[len];
						Array.Copy(t_buff, data, len);
						R_FIFO.WriteBuffer(data, 0, len);
						OnTransportEvent(new TransportEventArgs(TransportEventType.Transport_Event_DataRecvd, data, len));
					}
				}
				catch (TimeoutException)
				{
				}
				catch (Exception)
				{
					//端口丢失//
					if (bConnect == true)
					{
						// Only the first failure while connected raises Closed; a failure after
						// disconnect just ends the thread.
						bConnect = false;
						close();
						OnTransportEvent(new TransportEventArgs(TransportEventType.Transport_Event_Closed, new byte[0], 0));
					}
					break;
				}
			}
		}

		public override int read(byte[] r_buff, int pos, int len, int timeout_ms)
		{
			if (bConnect == false)
				return 0;
			// Polls in 5 ms steps. For example, timeout_ms 12 sleeps at 12, 7 and 2, about 15 ms
			// in all, while timeout_ms 0 returns at once with what is buffered.
			while (R_FIFO.GetDataCount() < len && timeout_ms > 0)
			{
				timeout_ms -= 5;
				System.Threading.Thread.Sleep(5);
			}
			if (R_FIFO.GetDataCount() < len)
				len = R_FIFO.GetDataCount();
			// Copies and then removes; if fewer bytes arrived than asked, the smaller count is
			// returned, down to 0.
			R_FIFO.ReadBuffer(r_buff, pos, len);
			R_FIFO.Clear(len);
			return len;
		}

		public override int write(byte[] w_buff, int pos, int len)
		{
			try
			{
				if (bConnect == false)
					return 0;
				// Writes straight to the port on the caller's thread; any exception becomes a 0
				// return.
				sp.Write(w_buff, pos, len);
				return len;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public override void clearInFIFO()
		{
			R_FIFO.Clear();
		}

		public override int getInFIFO()
		{
			return R_FIFO.GetDataCount();
		}
	}
}
