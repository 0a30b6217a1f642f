/*
 * Bridges a byte stream to a CAN bus through a serial adapter that speaks fixed 30-byte packets: a
 * two-byte header, a command byte, a byte-sum at index 28 and 0x88 at index 29. setTransportPara
 * must set the port and CAN settings first. open then starts a receive thread and sends the bus
 * setup command. The thread feeds raw bytes into R_FIFO_Temp, PackParse cuts them into frames and
 * pushes payloads into R_FIFO, and read drains R_FIFO. write splits outgoing data into 8-byte CAN
 * messages, one packet each.
 */
using Utils;
using System;
using System.IO.Ports;

namespace CyvoVia
{
	public class can_conf_t
	{
		public String portName;
		public int tBS1;
		public int tBS2;
		public int BRP;
		public int msgID;
	};
	class CANTransportClass:AbstractTransportClass
	{
		/// <summary>
		/// Set by setTransportPara. Enable_Can_bus and write dereference it, so a connect before
		/// any setTransportPara throws inside open and open returns false.
		/// </summary>
		can_conf_t CanPortConfig;
		SerialPort sp = new SerialPort();
		/// <summary>
		/// Holds decoded frame bytes waiting for read. It is filled by PackParse on the receive
		/// thread and drained by read on the caller's thread.
		/// </summary>
		RingBufferManager R_FIFO = new RingBufferManager(5 * 1024 * 1024);
		/// <summary>
		/// Holds raw serial bytes until PackParse finds a complete 30-byte frame in them.
		/// </summary>
		RingBufferManager R_FIFO_Temp = new RingBufferManager(5 * 1024 * 1024);
		System.Threading.Thread thread_t = null;
		bool thread_exit = false;
		/// <summary>
		/// A prebuilt command packet with command byte 0x05, which write sends before each block of
		/// data.
		/// </summary>
		byte[] Can_Reset_err_counter = new byte[30];

		public CANTransportClass(String type) : base(type)
		{
			Can_Reset_err_counter[0] = 0x55;
			Can_Reset_err_counter[1] = 0xAA;
			Can_Reset_err_counter[2] = 0x05;

			// The byte-sum wraps at 256: 0x55 + 0xAA + 0x05 = 0x104, so byte 28 holds 0x04.
			Can_Reset_err_counter[28] = GetSumForCommand(Can_Reset_err_counter);
			Can_Reset_err_counter[29] = 0x88;
		}

		/// <summary>
		/// Milliseconds since 1970-01-01 UTC.
		/// </summary>
		private static long GetTimeStamp()
		{
			return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
		}

		public override void clearInFIFO()
		{
			R_FIFO.Clear();
		}

		public override int getInFIFO()
		{
			return R_FIFO.GetDataCount();
		}

		protected override void close()
		{
		}

		public override bool connect()
		{
			if (bConnect == true)
				return true;
			else
				return open();
		}

		public override void disconnect()
		{
			// Clearing bConnect ends the receive loop. Closing the port makes a blocked Read throw
			// or time out within the 100 ms ReadTimeout, and the spin below waits until the thread
			// reports exit.
			if (bConnect == false)
				return;
			bConnect = false;
			try
			{
				if (sp.IsOpen)
					sp.Close();
			}
			catch (Exception ex) { }

			while (thread_exit == false)
			{
				;
			}
		}

		protected override bool open()
		{
			try
			{
				bConnect = false;
				// Removing the handler before adding it keeps a repeated open from subscribing it
				// twice.
				sp.ErrorReceived -= Sp_ErrorReceived;
				sp.ErrorReceived += Sp_ErrorReceived;
				sp.ReadTimeout = 100;
				sp.ReadBufferSize = 5 * 1024 * 1024;
				sp.Open();
				thread_t = new System.Threading.Thread(SpRecvThreadCallBack);
				thread_t.IsBackground = true;
				thread_t.Start();
				// The receive thread sets bConnect to true when it starts, so this spin waits for
				// the thread before the setup command is sent.
				while (bConnect == false)
				{
				}
				// Returns false only when the port is not open. Otherwise it returns true after
				// sending the packet and sleeping one second.
				return Enable_Can_bus();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				bConnect = false;
				return false;
			}
		}
		/// <summary>
		/// Only logs the serial error type; the connection state is left as it was.
		/// </summary>
		private void Sp_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			switch (e.EventType)
			{
				case SerialError.Frame:
					Console.WriteLine("Frame error");
					break;
				case SerialError.Overrun:
					Console.WriteLine("Overrun");
					break;
				case SerialError.RXOver:
					Console.WriteLine("RXOver");
					break;
				case SerialError.RXParity:
					Console.WriteLine("RXParity");
					break;
				case SerialError.TXFull:
					Console.WriteLine("TXFull");
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Reads one byte per call, and each byte triggers PackParse. Timeouts and other exceptions
		/// are ignored. A lost port (IOException or UnauthorizedAccessException) raises
		/// Transport_Event_Closed and ends the loop.
		/// </summary>
		void SpRecvThreadCallBack(object obj)
		{
			Console.WriteLine("read thread start");
			byte[] t_buff = new byte[1024 * 1024];
			bConnect = true;
			thread_exit = false;
			int len = 0;

			while (bConnect == true)
			{
				try
				{
					len = sp.Read(t_buff, 0, 1);
					if (len > 0)
					{
						R_FIFO_Temp.WriteBuffer(t_buff, 0, len);
						PackParse();
					}
				}
				catch (TimeoutException te)
				{
				}
				catch (System.IO.IOException io_e)
				{
					bConnect = false;
					TransportEventArgs te = new TransportEventArgs(TransportEventType.Transport_Event_Closed, new byte[0], 0);
					OnTransportEvent(te);
					break;
				}
				catch (UnauthorizedAccessException accessException)
				{
					bConnect = false;
					TransportEventArgs te = new TransportEventArgs(TransportEventType.Transport_Event_Closed, new byte[0], 0);
					OnTransportEvent(te);
					break;
				}
				catch (Exception ex)
				{
				}
			}
			thread_exit = true;
			Console.WriteLine("read thread exit");
		}
		/// <summary>
		/// Handles at most one frame per call. It either waits for more bytes, drops one or two
		/// bytes of a bad header, or consumes a whole 30-byte frame.
		/// </summary>
		private void PackParse()
		{
			byte[] Byte_read = new byte[1024 * 4];
			byte[] Can_array = new byte[12];

			if (R_FIFO_Temp.GetDataCount() < 3)
			{
				return;
			}

			R_FIFO_Temp.ReadBuffer(Byte_read, 0, 2);

			if (Byte_read[0] != 0xaa)
			{
				R_FIFO_Temp.Clear(1);
				return;
			}

			// If the second byte is 0xAA, only the first byte is dropped, so that 0xAA can start
			// the next header.
			if (Byte_read[1] != 0x55)
			{
				if (Byte_read[1] == 0xaa)
				{
					R_FIFO_Temp.Clear(1);
				}
				else
				{
					R_FIFO_Temp.Clear(2);
				}
				return;
			}

			if (R_FIFO_Temp.GetDataCount() < 30)
			{
				return;
			}
			// The header bytes sit again at Byte_read[0] and [1], so the frame's indices match the
			// layout comment below. Clear(30) then removes the frame even if its 0x88 trailer is
			// wrong.
			R_FIFO_Temp.ReadBuffer(Byte_read, 0, 30);
			R_FIFO_Temp.Clear(30);
			if (Byte_read[29] != 0x88)
			{
				return;
			}
			//CAN RECV FRAME MSG_DATA [11][12][13][14] [15][16][17][18]
			//             MSG_TYPE [3]
			//             len[7][8][9][10]

			byte cmd_id = Byte_read[2];
			switch (cmd_id)
			{
				case 0x03:
					{
						// The four words are big-endian, with the first byte as the most
						// significant.
						UInt32 RECVed_MSG_TYPE = (UInt32)(Byte_read[3] << 24) + (UInt32)(Byte_read[4] << 16) + (UInt32)(Byte_read[5] << 8) + Byte_read[6];
						UInt32 RECVed_MSG_DATAh = (UInt32)(Byte_read[7] << 24) + (UInt32)(Byte_read[8] << 16) + (UInt32)(Byte_read[9] << 8) + Byte_read[10];
						UInt32 RECVed_MSG_DATAl = (UInt32)(Byte_read[11] << 24) + (UInt32)(Byte_read[12] << 16) + (UInt32)(Byte_read[13] << 8) + Byte_read[14];
						UInt32 RECVed_ID = (UInt32)(Byte_read[15] << 24) + (UInt32)(Byte_read[16] << 16) + (UInt32)(Byte_read[17] << 8) + Byte_read[18];
						// Only frames with bit 1 of the message type clear are forwarded; others
						// are consumed silently.
						if ((RECVed_MSG_TYPE & 0x02) == 0x00)
						{
							// The low four bits of the first length word give the count, and that
							// count plus 4 bytes of Can_array is queued.
							UInt32 DATA_len = RECVed_MSG_DATAh & 0x0F;
							// Can_array repacks the fields little-endian: type at 0 to 3, ID at 4
							// to 7, and the second data word at 8 to 11.
							Can_array[0] = (byte)RECVed_MSG_TYPE;
							Can_array[1] = (byte)(RECVed_MSG_TYPE >> 8);
							Can_array[2] = (byte)(RECVed_MSG_TYPE >> 16);
							Can_array[3] = (byte)(RECVed_MSG_TYPE >> 24);
							Can_array[4] = (byte)RECVed_ID;
							Can_array[5] = (byte)(RECVed_ID >> 8);
							Can_array[6] = (byte)(RECVed_ID >> 16);
							Can_array[7] = (byte)(RECVed_ID >> 24);
							Can_array[8] = (byte)RECVed_MSG_DATAl;
							Can_array[9] = (byte)(RECVed_MSG_DATAl >> 8);
							Can_array[10] = (byte)(RECVed_MSG_DATAl >> 16);
							Can_array[11] = (byte)(RECVed_MSG_DATAl >> 24);

							R_FIFO.WriteBuffer(Can_array, 0, (int)DATA_len + 4);
							TransportEventArgs te = new TransportEventArgs(TransportEventType.Transport_Event_DataRecvd, Can_array, (int)DATA_len + 4);
							OnTransportEvent(te);
						}
					}
					break;
			}
		}

		public override int read(byte[] r_buff, int pos, int len, int timeout_ms)
		{
			if (bConnect == false)
				return 0;

			// Polls in 5 ms steps. On timeout, len shrinks to whatever is buffered, which may be
			// 0, but never grows past the length asked for.
			while (R_FIFO.GetDataCount() < len && timeout_ms > 0)
			{
				timeout_ms -= 5;
				System.Threading.Thread.Sleep(5);
			}

			// When the wait ran out, at most the buffered bytes are returned, which may be 0.
			if (timeout_ms <= 0)
				len = Math.Min(len, R_FIFO.GetDataCount());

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

				sp.Write(Can_Reset_err_counter, 0, 30);

				// For example, len 19 gives two full 8-byte messages and a last one carrying 3
				// bytes.
				int msg_n = len / 8;
				int remain_byte_n = len % 8;
				byte[] Send_Packet = new byte[30];
				Array.Clear(Send_Packet, 0, 30);
				Send_Packet[0] = 0x55;
				Send_Packet[1] = 0xaa;
				Send_Packet[2] = 0x03;	//CAN Send
				Send_Packet[29] = 0x88;
				// The 11-bit msgID fills bits 31 to 21 and bit 0 is set. For example, msgID 0x123
				// gives 0x24600001.
				UInt32 Msg_type = (uint)((CanPortConfig.msgID & 0x7FF) << 21) + (0 << 20) + (0 << 19) + 1;
				Send_Packet[3] = (byte)(Msg_type >> 24);
				Send_Packet[4] = (byte)(Msg_type >> 16);
				Send_Packet[5] = (byte)(Msg_type >> 8);
				Send_Packet[6] = (byte)(Msg_type);

				UInt32 len_word = 8;
				Send_Packet[7] = (byte)(len_word >> 24);
				Send_Packet[8] = (byte)(len_word >> 16);
				Send_Packet[9] = (byte)(len_word >> 8);
				Send_Packet[10] = (byte)(len_word);

				for (int i = 0; i < msg_n; i++)
				{
					// Each message's bytes are reversed into slots 11 to 18, so the first data
					// byte lands at index 18.
					Send_Packet[11] = w_buff[pos + i * 8 + 7];
					Send_Packet[12] = w_buff[pos + i * 8 + 6];
					Send_Packet[13] = w_buff[pos + i * 8 + 5];
					Send_Packet[14] = w_buff[pos + i * 8 + 4];
					Send_Packet[15] = w_buff[pos + i * 8 + 3];
					Send_Packet[16] = w_buff[pos + i * 8 + 2];
					Send_Packet[17] = w_buff[pos + i * 8 + 1];
					Send_Packet[18] = w_buff[pos + i * 8 + 0];
					Send_Packet[28] = GetSumForCommand(Send_Packet);	//sum
					sp.Write(Send_Packet, 0, 30);
					// Each packet is fully handed to the driver before the next one is built.
					while (sp.BytesToWrite != 0)
					{
						;
					}
				}

				if (remain_byte_n > 0)
				{
					// Clearing the payload slots keeps stale bytes from the last full message out
					// of the short packet.
					Array.Clear(Send_Packet, 11, 8);
					len_word = (uint)remain_byte_n;
					Send_Packet[7] = (byte)(len_word >> 24);
					Send_Packet[8] = (byte)(len_word >> 16);
					Send_Packet[9] = (byte)(len_word >> 8);
					Send_Packet[10] = (byte)(len_word);

					Send_Packet[18] = w_buff[pos + msg_n * 8 + 0];
					// Each pre-decrement admits one more byte. With 3 remaining, slots 18, 17 and
					// 16 are filled and the chain stops.
					if (--remain_byte_n > 0)
						Send_Packet[17] = w_buff[pos + msg_n * 8 + 1];
					if (--remain_byte_n > 0)
						Send_Packet[16] = w_buff[pos + msg_n * 8 + 2];
					if (--remain_byte_n > 0)
						Send_Packet[15] = w_buff[pos + msg_n * 8 + 3];
					if (--remain_byte_n > 0)
						Send_Packet[14] = w_buff[pos + msg_n * 8 + 4];
					if (--remain_byte_n > 0)
						Send_Packet[13] = w_buff[pos + msg_n * 8 + 5];
					if (--remain_byte_n > 0)
						Send_Packet[12] = w_buff[pos + msg_n * 8 + 6];
					if (--remain_byte_n > 0)
						Send_Packet[11] = w_buff[pos + msg_n * 8 + 7];

					Send_Packet[28] = GetSumForCommand(Send_Packet);	//sum
					sp.Write(Send_Packet, 0, 30);
					while (sp.BytesToWrite != 0)
					{
						;
					}
				}
			}
			catch (Exception ex)
			{
				// The port was lost or a write threw partway, so nothing counts as sent.
				return 0;
			}
			return len;
		}

		/// <summary>
		/// Sums bytes 0 to 27 modulo 256. The header, command and payload are all covered, and the
		/// trailer is not.
		/// </summary>
		byte GetSumForCommand(byte[] packet)
		{
			byte sum = 0;
			for (byte i = 0; i <= 27; i++)
			{
				sum += packet[i];
			}
			return sum;
		}
		/// <summary>
		/// Builds the bus setup command (0x01). tBS1 and tBS2 go in bytes 4 and 5, and BRP goes
		/// big-endian in bytes 6 and 7, so BRP 0x012C gives 0x01, 0x2C.
		/// </summary>
		bool Enable_Can_bus()
		{
			byte[] Send_Packet = new byte[30];

			Array.Clear(Send_Packet, 0, 30);
			Array.Clear(Can_Reset_err_counter, 0, 30);

			Send_Packet[0] = 0x55;
			Send_Packet[1] = 0xaa;
			Send_Packet[2] = 0x01;
			Send_Packet[3] = 0x00;
			Send_Packet[4] = (byte)(CanPortConfig.tBS1);
			Send_Packet[5] = (byte)(CanPortConfig.tBS2);
			Send_Packet[6] = (byte)(CanPortConfig.BRP >> 8);
			Send_Packet[7] = (byte)(CanPortConfig.BRP & 0xFF);
			Send_Packet[8] = 0x01;
			Send_Packet[28] = GetSumForCommand(Send_Packet);	//sum
			Send_Packet[29] = 0x88;
			if (sp.IsOpen)
			{
				sp.Write(Send_Packet, 0, 30);
				System.Threading.Thread.Sleep(1000);
				return true;
			}
			else
				return false;
		}

		public override void setTransportPara(object ParaObj)
		{
			can_conf_t can_cfg = ParaObj as can_conf_t;
			if (can_cfg == null)
				throw new System.ArgumentException();

			// The serial side is fixed at 460800 baud with 8 data bits, no parity and one stop
			// bit; only the port name comes from the caller.
			sp.PortName = can_cfg.portName;
			sp.BaudRate = 460800;
			sp.Parity = Parity.None;
			sp.StopBits = StopBits.One;
			sp.DataBits = 8;
			CanPortConfig = can_cfg;
		}

		public override void getTransportPara(out object ParaObj)
		{
			can_conf_t can_cfg = new can_conf_t();
			can_cfg.portName = sp.PortName;
			// The timing and msgID fields are those last set, so they can be set back unchanged.
			if (CanPortConfig != null)
			{
				can_cfg.tBS1 = CanPortConfig.tBS1;
				can_cfg.tBS2 = CanPortConfig.tBS2;
				can_cfg.BRP = CanPortConfig.BRP;
				can_cfg.msgID = CanPortConfig.msgID;
			}
			ParaObj = can_cfg;
		}
	}
}
