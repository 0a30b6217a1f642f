/*
 * Sends framed commands to a motor controller through the transport object held by the base class
 * and decodes the replies. Each motor, switch and PWM operation calls simpleCommunication. That
 * method clears pending input, frames the request with dataPackaging, writes it, reads the header
 * and then the rest of the reply, and checks it with packetParser. Callers treat an empty array as
 * failure, require payload byte 2 to echo the command code, and read any data from byte 3 on.
 * connect sets bConnect only after the transport opens and the device reports the expected ID.
 */
using System;

namespace CyvoVia
{
    class Moto_device : AbstractMoto
    {
        /// <summary>
        /// Frame layout: the two head bytes, one length byte, the payload, a CRC-16 low byte then
        /// high byte over the payload, and the two stop bytes.
        /// </summary>
        const int PACKET_HEAD1 = 0xf6;
        const int PACKET_HEAD2 = 0x6f;
        const int PACKET_STOP1 = 0x6f;
        const int PACKET_STOP2 = 0xf6;
        /// <summary>
        /// Bytes a frame adds around its payload: 2 head + 1 length + 2 CRC + 2 stop = 7. Both tx
        /// buffer sizes and the expected reply size are built from it.
        /// </summary>
        const int DATAOUT_APPEND_INFO = 7;

        const UInt16 MOTO_DEVICE_ID = 21047;

        /// <summary>
        /// Each code goes in payload byte 2 of a request, and a valid reply carries the same code
        /// back in its payload byte 2.
        /// </summary>
        const int COMMAND_GET_DEVICE_ID = 1;
        const int COMMAND_MOTO_RUN = 2;
        const int COMMAND_GET_MOTO_STATE = 3;
        const int COMMAND_MOTO_STOP = 4;
        const int COMMAND_SET_PWM_PERIOD = 5;
        const int COMMAND_RUN_TO_ZERO = 6;
        const int COMMAND_RUN_TO_TERM = 7;
        const int COMMAND_GET_SWITCH_STATE = 8;

        const int VALID_DATA_COMMAND_BYTE_OFFSET = 2;

        /// <summary>
        /// Both simpleCommunication overloads hold this lock, so one request and its reply cannot
        /// interleave with another caller's.
        /// </summary>
        object transport_lock = new object();

        public Moto_device(String type) : base(type)
        {

        }

        /// <summary>
        /// Returns false without a transport. Returns true at once if already connected, so a
        /// repeated call does not query the ID again.
        /// </summary>
        public override Boolean connect()
        {
            if (transportObj == null)
                return false;
            if (bConnect)
                return true;

            if (transportObj.connect())
            {
                // getDeviceID returns 0xffff on any failed or mismatched reply, which never equals
                // the expected ID.
                UInt16 id = getDeviceID();
                if (id == MOTO_DEVICE_ID)
                {
                    bConnect = true;
                    return true;
                }
                else
                {
                    // A device that answers with the wrong ID is closed again, so the transport is
                    // not left open while bConnect stays false.
                    transportObj.disconnect();
                    return false;
                }
            }
            else
                return false;
        }

        public override void disconnect()
        {
            if (transportObj == null)
                return;
            if (!bConnect)
                return;
            // The flag is cleared before the transport is closed, and a second call returns early
            // because the flag is already false.
            bConnect = false;
            transportObj.disconnect();
        }

        public override Boolean getDeviceVersion(ref Utils.AbstractDeviceClass.version_t v)
        {
            // Copies the version held in the base class field. No device query is made, so this
            // always returns true.
            v = device_ver;

            return true;
        }

        /// <summary>
        /// Frames the first size bytes of data in place; data must have room for size + 7 bytes.
        /// The CRC is taken before the shift, so it covers only the payload.
        /// </summary>
        void dataPackaging(byte[] data, int size)
        {
            int i = size;
            UInt32 crcValue = CRC16Util.CRC16_CCITT_Cal(data, 0, size);
            // Copies from the last byte backwards so each byte moves 3 places right before
            // anything overwrites it. For size 3, bytes 0..2 move to 3..5, the CRC goes to 6..7
            // and the stop bytes to 8..9.
            for (; i > 0; i--)
            {
                data[i + 2] = data[i - 1];
            }
            data[0] = PACKET_HEAD1;
            data[1] = PACKET_HEAD2;
            data[2] = (byte)(size);
            data[size + 3] = (byte)(crcValue & 0xff);
            data[size + 4] = (byte)(crcValue >> 8);
            data[size + 5] = PACKET_STOP1;
            data[size + 6] = PACKET_STOP2;
        }

        /// <summary>
        /// packetSize must be the length byte plus 7. The method returns a copy of the payload
        /// (address, ack, command, data), or an empty array if the head, stop bytes or CRC do not
        /// match.
        /// </summary>
        byte[] packetParser(byte[] packet, int packetSize)
        {
            int i;
            UInt32 crcValue = 0;
            UInt32 receivedCrcValue = 0;

            if ((packet[0] == PACKET_HEAD1) && (packet[1] == PACKET_HEAD2) && (packet[packetSize - 2] == PACKET_STOP1) && (packet[packetSize - 1] == PACKET_STOP2))
            {
                i = packet[2];
                // The CRC sits just before the two stop bytes, low byte first, mirroring
                // dataPackaging.
                receivedCrcValue = (UInt32)(packet[packetSize - 3] << 8 | packet[packetSize - 4]);
                crcValue = CRC16Util.CRC16_CCITT_Cal(packet, 3, i);
                if (receivedCrcValue == crcValue)
                {
                    byte[] newByteArr = new byte[i];
                    Array.Copy(packet, 3, newByteArr, 0, i);
                    return newByteArr;
                }
            }
            return new byte[0];
        }

        void clearInFifo()
        {
            transportObj.clearInFIFO(); // clear device side OUT FIFO
        }

        byte[] simpleCommunication(int addr, int cmd, byte[] args, int arg_pos, int arg_len, int timeout_ms)
        {
            lock (transport_lock)
            {
                // The payload is the address, ack and command bytes plus arg_len argument bytes,
                // and the 7 framing bytes are added around it.
                byte[] tx = new byte[3 + arg_len + DATAOUT_APPEND_INFO];
                if (transportObj == null)
                    return new byte[0];

                // assemble command packet!
                transportObj.clearInFIFO(); // clear device side OUT FIFO
                // The motor number or 0 is sent as the packet address. The ack byte is always 0 in
                // requests.
                tx[0] = (byte)addr; // packet addr
                tx[1] = 0; // packet ack
                tx[2] = (byte)(cmd & 0xff); // packet cmd

                // Arguments are copied from index 0 of args into payload positions 3 onward,
                // before framing shifts them.
                Array.Copy(args, 0, tx, 3, arg_len);
                dataPackaging(tx, 3 + arg_len);

                transportObj.write(tx, 0, tx.Length);


                lock (transport_lock)
                {
                    // A zero timeout sends the command without reading any reply and returns
                    // empty, which callers treat as failure.
                    if (timeout_ms == 0)
                        return new byte[0];
                        byte[] rx = new byte[1024];
                    // Reads the two head bytes and the length byte first; the length decides how
                    // much more to read. Each read waits up to timeout_ms + 100 ms.
                    if (transportObj.read(rx, 0, 3, (timeout_ms + 100)) == 0)
                        return new byte[0];

                    if ((rx[0] != PACKET_HEAD1) || (rx[1] != PACKET_HEAD2))
                    {
                        System.Console.WriteLine("error packet\n");
                        return new byte[0];
                    }

                    int rx_data_len = rx[2];
                    int byte_read_num = 0;

                    // The rest of the frame is the payload plus 2 CRC and 2 stop bytes. The length
                    // byte is at most 255, so the frame fits in the 1024-byte buffer.
                    byte_read_num = transportObj.read(rx, 3, rx_data_len + 4, (timeout_ms + 100));
                    if (byte_read_num == 0)
                        return new byte[0];
                    // For a 5-byte payload, packetSize is 12, placing the stop bytes at 10..11 and
                    // the CRC at 8..9.
                    int packetSize = rx[2] + DATAOUT_APPEND_INFO;
                    return packetParser(rx, packetSize);
                }
            }
        }

        /// <summary>
        /// Same exchange with no arguments, so the frame is always 10 bytes.
        /// </summary>
        byte[] simpleCommunication(int addr, int cmd, int timeout_ms)
        {
            lock (transport_lock)
            {
                byte[] tx = new byte[3 + DATAOUT_APPEND_INFO];
                if (transportObj == null)
                    return new byte[0];

                // assemble command packet!
                transportObj.clearInFIFO(); // clear device side OUT FIFO
                tx[0] = (byte)addr; // packet addr
                tx[1] = 0; // packet ack
                tx[2] = (byte)(cmd & 0xff); // packet cmd

                dataPackaging(tx, 3);

                transportObj.write(tx, 0, tx.Length);


                lock (transport_lock)
                {
                    if (timeout_ms == 0)
                        return new byte[0];
                    byte[] rx = new byte[1024];
                    if (transportObj.read(rx, 0, 3, (timeout_ms + 100)) == 0)
                        return new byte[0];

                    if ((rx[0] != PACKET_HEAD1) || (rx[1] != PACKET_HEAD2))
                    {
                        System.Console.WriteLine("error packet\n");
                        return new byte[0];
                    }

                    int rx_data_len = rx[2];
                    int byte_read_num = 0;

                    byte_read_num = transportObj.read(rx, 3, rx_data_len + 4, (timeout_ms + 100));

                    if (byte_read_num == 0)
                        return new byte[0];
                    int packetSize = rx[2] + DATAOUT_APPEND_INFO;
                    return packetParser(rx, packetSize);
                }
            }
        }

        /// <summary>
        /// Sends to address 0 with a 100 ms timeout and returns 0xffff on any failure.
        /// </summary>
        ushort getDeviceID()
        {
            ushort id;
            byte[] rx = simpleCommunication(0, COMMAND_GET_DEVICE_ID, 100);
            if (rx.Length == 0)
                return 0xffff;

            if (rx[2] != COMMAND_GET_DEVICE_ID)
                return 0xffff;

            // The ID is little-endian in data bytes 3..4. For example, bytes 0x37 and 0x52 give
            // 0x5237 = 21047.
            id = (ushort)(rx[3]| (ushort)(rx[4] << 8));

            return id;
        }

        public override int getMotoState(byte moto)
        {
            int position;
            byte[] rx = simpleCommunication(moto, COMMAND_GET_MOTO_STATE, 100);
            if (rx.Length == 0)
                return -1;

            if (rx[2] != COMMAND_GET_MOTO_STATE)
                return -1;

            // The 32-bit value is little-endian in bytes 3..6. An all-0xff reply gives -1, the
            // same value returned on failure.
            position = (int)(rx[3] | ((uint)rx[4] << 8) | ((uint)rx[5] << 16) | ((uint)rx[6] << 24));

            return position;
        }


        /// <summary>
        /// Request data is the direction byte followed by the pulse count, little-endian. For
        /// example, 1000 pulses is sent as E8 03 00 00.
        /// </summary>
        public override Boolean motoRunSync(byte moto, MOTO_DIR dir, uint pulses, int timeout)
        {
            byte[] tx = new byte[5];
            tx[0] = (byte)(dir);
            tx[1] = (byte)(pulses & 0xff);
            tx[2] = (byte)(pulses >> 8);
            tx[3] = (byte)(pulses >> 16);
            tx[4] = (byte)(pulses >> 24);


            byte[] rx = simpleCommunication(moto, COMMAND_MOTO_RUN, tx, 0, 5, 100);
            if (rx.Length == 0)
                return false;

            if (rx[2] != COMMAND_MOTO_RUN)
                return false;

            // Zero timeout polls every 10 ms with no limit until the state reads 0. A failed read
            // returns -1 and ends the wait as a failure.
            int state;
            if (timeout == 0)
            {
                while ((state = getMotoState(moto)) != 0)
                {
                    if (state == -1)
                        return false;
                    System.Threading.Thread.Sleep(10);
                }
            }
            else
            {
                // The timeout is a deadline that includes the time spent in each state query.
                // Running out before the state reads 0 returns false.
                DateTime deadline = DateTime.Now.AddMilliseconds(timeout);
                // A failed query (-1) does not end this loop early; the loop keeps polling until
                // the state reads 0 or the deadline passes.
                while (getMotoState(moto) != 0)
                {
                    if (DateTime.Now >= deadline)
                        return false;
                    System.Threading.Thread.Sleep(5);
                }
            }

            return true;
        }

        /// <summary>
        /// Sends the same run request as motoRunSync but returns as soon as the device echoes the
        /// command, without waiting for the motor to finish.
        /// </summary>
        public override Boolean motoRunAsync(byte moto, MOTO_DIR dir, uint pulses)
        {
            byte[] tx = new byte[5];
            tx[0] = (byte)(dir);
            tx[1] = (byte)(pulses & 0xff);
            tx[2] = (byte)(pulses >> 8);
            tx[3] = (byte)(pulses >> 16);
            tx[4] = (byte)(pulses >> 24);

            byte[] rx = simpleCommunication(moto, COMMAND_MOTO_RUN, tx, 0, 5, 100);
            if (rx.Length == 0)
                return false;

            if (rx[2] != COMMAND_MOTO_RUN)
                return false;

            return true;
        }

        /// <summary>
        /// Succeeds only when the device echoes the stop code; no motor state is checked afterward.
        /// </summary>
        public override Boolean motoStop(byte moto)
        {
            byte[] rx = simpleCommunication(moto, COMMAND_MOTO_STOP, 100);
            if (rx.Length == 0)
                return false;

            if (rx[2] != COMMAND_MOTO_STOP)
                return false;

            return true;
        }


        public override Boolean motoRunToOrignPos(byte moto)
        {
            byte[] rx = simpleCommunication(moto, COMMAND_RUN_TO_ZERO, 100);
            if (rx.Length == 0)
                return false;

            if (rx[2] != COMMAND_RUN_TO_ZERO)
                return false;

            return true;
        }

        /// <summary>
        /// Sends the dir byte as the only argument. On any failure state is set to 0xff, so the out
        /// value is always assigned.
        /// </summary>
        public override Boolean getSwitchState(byte moto, byte dir, out byte state)
        {
            byte[] arg = new byte[1];
            arg[0] = dir;
            byte[] rx = simpleCommunication(moto, COMMAND_GET_SWITCH_STATE, arg, 0, 1, 100);
            if (rx.Length == 0)
            {
                state = 0xff;
                return false;
            }

            if (rx[2] != COMMAND_GET_SWITCH_STATE)
            {
                state = 0xff;
                return false;
            }

            // The switch state is the first data byte after the echoed command.
            state = rx[3];
            return true;
        }

        public override Boolean motoRunToTermination(byte moto)
        {
            byte[] rx = simpleCommunication(moto, COMMAND_RUN_TO_TERM, 100);
            if (rx.Length == 0)
                return false;

            if (rx[2] != COMMAND_RUN_TO_TERM)
                return false;

            return true;
        }

        /// <summary>
        /// Sent to address 0, so it is not tied to one motor. The period goes low byte first; for
        /// example, 1000 is sent as E8 03.
        /// </summary>
        public override Boolean setPWMPeriod(ushort period)
        {
            byte[] tx = new byte[2];
            tx[0] = (byte)(period& 0xff);
            tx[1] = (byte)(period >> 8);
            byte[] rx = simpleCommunication(0, COMMAND_SET_PWM_PERIOD, tx, 0, 2, 100);
            if (rx.Length == 0)
                return false;

            if (rx[2] != COMMAND_SET_PWM_PERIOD)
                return false;

            return true;
        }
    }
}
