/*
 * Drives a distance sensor over a byte-stream transport. Each command method builds a 10-byte
 * frame: the start byte, a command byte, six argument bytes and two checksum bytes.
 * simpleCommunication sends the frame and reads back a length-prefixed reply, verifies its payload
 * and returns it. Most setters treat a first payload byte of 0x01 as acknowledgement, and the info
 * and port queries expect 0xB0. Streaming works apart from that path: ContinuousShot only writes
 * its command, and transport data events fill R_UART_FIFO, where TransportObj_uart_TransportEvent
 * cuts 15-byte frames and decodes samples. Observers registered with a bit filter get frames,
 * samples and connection events, and connect must pass a StopSample probe before the handler is
 * subscribed.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using static CyvoVia.Tof16xcan_device_class;
using static Utils.AbstractDeviceClass;
using static Utils.AbstractTransportClass;
using static Utils.ISubjectEvent;
using Utils;

namespace CyvoVia
{
    class Tof16xuart_device_Class : AbstractDeviceClass, InterfaceSubject
    {
        /// <summary>
        /// Runs on every transport event once connect has subscribed it. Data events feed the ring
        /// buffer and decode complete sample frames. Open and close events run connect or
        /// disconnect.
        /// </summary>
        private void TransportObj_uart_TransportEvent(object sender, TransportEventArgs e)
        {
            // Reused for both the two-byte header and the payload. Only the first 13 bytes are
            // touched per frame.
            byte[] recvd_data = new byte[10240];
            // Holds one rebuilt frame for the raw notification: start byte, length byte and 13
            // payload bytes, 15 in all.
            byte[] recvd_data_withHeader = new byte[15];
            // With notifications off, open and close events are ignored as well, so connect and
            // disconnect are not triggered from here either.
            if (enableNotify == false)
                return;
            if (e.e_type == TransportEventType.Transport_Event_DataRecvd)
            {
                // Incoming bytes are appended first, so a frame split across several data events
                // is reassembled in the ring buffer.
                R_UART_FIFO.WriteBuffer(e.arg, 0, e.count);
                // Every frame buffered by this event is taken before it returns.
                while (R_UART_FIFO.GetDataCount() >= 2)
                {
                    // read head
                    R_UART_FIFO.ReadBuffer(recvd_data, 0, 2);
                    // A header is accepted only with the start byte and a length byte of exactly
                    // 13, the size of a sample payload. Any other length is treated as noise.
                    if (recvd_data[0] != PACKET_START || recvd_data[1] != 13)
                    {
                        // On a mismatch one byte is dropped and the loop retries, so the scan
                        // slides forward a byte at a time until a header lines up.
                        R_UART_FIFO.Clear(1);
                        continue;
                    }
                    ushort data_len = recvd_data[1];
                    // Needs the two header bytes plus 13 payload bytes, 15 in all. With fewer
                    // buffered the method returns, and the partial frame stays in the buffer for
                    // the next event.
                    if (R_UART_FIFO.GetDataCount() < data_len + 2) return;
                    // read payload
                    R_UART_FIFO.Clear(2);
                    R_UART_FIFO.ReadBuffer(recvd_data, 0, data_len);
                    R_UART_FIFO.Clear(data_len);

                    // A frame that fails verifyPacket has already been cleared from the buffer, so
                    // it is lost silently and the scan continues with the next bytes.
                    if (unpackObj.verifyPacket(recvd_data, data_len))
                    {
                        recvd_data_withHeader[0] = PACKET_START;
                        recvd_data_withHeader[1] = (byte)(data_len);
                        Array.Copy(recvd_data, 0, recvd_data_withHeader, 2, data_len);
                        // Observers of raw received data get the whole 15-byte frame, not just the
                        // payload.
                        notifyObservers(ISubjectEvent.ISubject_Event_RecvdData_Raw, recvd_data_withHeader, data_len + 2, RID_DEVICERECVDATA);

                        SampleDataTypeDef sample_data_tmp = new SampleDataTypeDef();
                        sample_data_tmp.irq_flag = recvd_data[0];
                        sample_data_tmp.irq_ctrl = recvd_data[1];
                        sample_data_tmp.detection_mode = recvd_data[2];
                        sample_data_tmp.afe_temp = recvd_data[0];
                        // Big-endian, reinterpreted as signed: 0xFF 0x38 gives 65336, which the
                        // Int16 cast turns into -200.
                        sample_data_tmp.phase = (Int16)(recvd_data[1] * 256 + recvd_data[2]);
                        // Millimetre-style scaling by 1000: bytes 0x04 0xD2 give 1234, stored as
                        // 1.234.
                        sample_data_tmp.distance = (recvd_data[3] * 256 + recvd_data[4]) / 1000.0f;
                        // A 16-bit mantissa shifted left by the exponent in byte 7. For example,
                        // 0x01 0x00 with byte 7 = 2 gives 256 << 2 = 1024, which becomes 0.1024.
                        sample_data_tmp.recv_signal_intensity = ((recvd_data[5] * 256 + recvd_data[6]) << recvd_data[7]) / 10000.0f;
                        sample_data_tmp.env_infrared_intensity = recvd_data[8];
                        // Big-endian unsigned, unscaled.
                        sample_data_tmp.accuracy_instruction = (ushort)(recvd_data[9] * 256 + recvd_data[10]);
                        // The UART frame carries no sensor or frame id, so these fields get fixed
                        // values.
                        sample_data_tmp.senser_id = 0;
                        sample_data_tmp.frame_type = CANFrameTypeDef.STANDARD_FRAME;
                        sample_data_tmp.frame_id = 0;
                        // The last argument is a record id (RID_*) that observers can use to tell
                        // events apart.
                        notifyObservers(ISubjectEvent.ISubject_Event_DataRecvd, sample_data_tmp, 0, RID_DISTANCE_DATA);
                    }
                }
            }
            else if (e.e_type == TransportEventType.Transport_Event_Opened)
            {
                // Runs the full connect sequence again, including the StopSample probe.
                connect();
            }
            else if (e.e_type == TransportEventType.Transport_Event_Closed)
            {
                // disconnect sets transportObj to null, so later commands fail until a transport
                // is assigned again.
                disconnect();
            }
        }

        /// <summary>
        /// Sends one command and waits synchronously for its reply. It returns the payload without
        /// its two header bytes, or an empty array on any failure. Failures include a short read, a
        /// wrong start byte, a failed verification and any exception, such as a null transportObj
        /// after disconnect. The timeout is passed to each of the three reads separately.
        /// </summary>
        byte[] simpleCommunication(byte[] args, int arg_len, int timeout_ms)
        {
            byte[] header = new byte[2];
            byte[] recvd_data_withHeader = new byte[150];
            try
            {
                // Leftover bytes from earlier replies or streaming are flushed, so they are not
                // read as this reply.
                transportObj.clearInFIFO();
                // The raw sent notification goes out whatever enableNotify is, because
                // notifyObservers does not check that flag.
                notifyObservers(ISubjectEvent.ISubject_Event_SentData_Raw, args, arg_len, RID_DEVICESENDDATA);
                transportObj.write(args, 0, arg_len);
                // Start byte and length byte are read one at a time with the same timeout.
                int ret = transportObj.read(header, 0, 1, timeout_ms);
                if (ret != 1)
                {
                    return new byte[0];
                }
                // A wrong first byte ends the exchange at once. There is no resync here, unlike
                // the stream parser.
                if (PACKET_START != header[0])
                {
                    return new byte[0];
                }
                ret = transportObj.read(header, 0, 1, timeout_ms);
                if (ret != 1)
                {
                    return new byte[0];
                }
                // The length byte counts payload bytes only, so a payload is 0 to 255 bytes long.
                ushort data_len = header[0];
                byte[] recvd_payload = new byte[data_len];
                ret = transportObj.read(recvd_payload, 0, data_len, timeout_ms);
                if (ret != data_len)
                {
                    return new byte[0];
                }
                if (unpackObj.verifyPacket(recvd_payload, data_len))
                {
                    recvd_data_withHeader[0] = PACKET_START;
                    recvd_data_withHeader[1] = (byte)data_len;
                    Array.Copy(recvd_payload, 0, recvd_data_withHeader, 2, data_len);
                    notifyObservers(ISubjectEvent.ISubject_Event_RecvdData_Raw, recvd_data_withHeader, data_len + 2, RID_DEVICERECVDATA);
                    // Callers index the payload from 0, so result[0] is the first byte after the
                    // length byte.
                    return recvd_payload;
                }
                else
                {
                    return new byte[0];
                }
            }
            catch
            {
                return new byte[0];
            }
        }

        #region 设置与控制
        /// <summary>
        /// Reads the 16-byte id and five version bytes. The reply must start with the 0xB0 tag and
        /// hold 22 bytes in all. Version parts become decimal strings, so byte 0x17 becomes "23".
        /// </summary>
        public bool GetSensorInfo(out SensorInfoTypeDef info)
        {
            byte[] args = new byte[10];
            info = new SensorInfoTypeDef();
            info.UUID = new byte[16];
            info.version = new version_t();
            args[0] = PACKET_START;
            args[1] = 0x2E;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            // These checksum bytes are fixed constants instead of being computed with cmdcrc16.
            // Changing any earlier byte of this frame needs new checksum bytes.
            args[8] = 0xFC;
            args[9] = 0x3C;
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0xB0)
                {
                    info.UUID[0] = result[1];
                    info.UUID[1] = result[2];
                    info.UUID[2] = result[3];
                    info.UUID[3] = result[4];
                    info.UUID[4] = result[5];
                    info.UUID[5] = result[6];
                    info.UUID[6] = result[7];
                    info.UUID[7] = result[8];
                    info.UUID[8] = result[9];
                    info.UUID[9] = result[10];
                    info.UUID[10] = result[11];
                    info.UUID[11] = result[12];
                    info.UUID[12] = result[13];
                    info.UUID[13] = result[14];
                    info.UUID[14] = result[15];
                    info.UUID[15] = result[16];
                    info.version.year = result[17].ToString();
                    info.version.month = result[18].ToString();
                    info.version.day = result[19].ToString();
                    info.version.major = result[20].ToString();
                    info.version.minor = result[21].ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts streaming without waiting for a reply. Samples then arrive only through the data
        /// event handler, which decodes them and notifies observers, and nothing is decoded here.
        /// </summary>
        public void ContinuousShot()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x24;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x0F;
            args[9] = 0x72;
            // After the sensor was lost (disconnect drops the transport) there is nothing to start.
            if (transportObj == null)
                return;
            transportObj.clearInFIFO();
            notifyObservers(ISubjectEvent.ISubject_Event_SentData_Raw, args, args.Length, RID_DEVICESENDDATA);
            transportObj.write(args, 0, 10);
            // Emptying R_UART_FIFO after the write drops partial bytes buffered before the
            // command, so the stream parser starts fresh.
            if (R_UART_FIFO.GetDataCount() > 0)
            {
                R_UART_FIFO.Clear();
            }
        }

        /// <summary>
        /// Takes one measurement. The payload has the same 13-byte layout and decoding as a
        /// streamed sample, and at least 11 bytes are read from it. Any non-empty verified reply
        /// counts as success.
        /// </summary>
        public bool SingleShot(out SampleDataTypeDef data)
        {
            byte[] args = new byte[10];
            data = new SampleDataTypeDef();
            args[0] = PACKET_START;
            args[1] = 0x22;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0xAE;
            args[9] = 0x57;
            // Drops any partial streamed frame still waiting in the ring buffer. The reply itself
            // is read by simpleCommunication, not through this buffer.
            if (R_UART_FIFO.GetDataCount() > 0)
            {
                R_UART_FIFO.Clear();
            }
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                data.irq_flag = result[0];
                data.irq_ctrl = result[1];
                data.detection_mode = result[2];
                data.afe_temp = result[0];
                data.phase = (Int16)(result[1] * 256 + result[2]);
                data.distance = (result[3] * 256 + result[4]) / 1000.0f;
                data.recv_signal_intensity = ((result[5] * 256 + result[6]) << result[7]) / 10000.0f;
                data.env_infrared_intensity = result[8];
                data.accuracy_instruction = (ushort)(result[9] * 256 + result[10]);
                data.senser_id = 0;
                data.frame_type = CANFrameTypeDef.STANDARD_FRAME;
                data.frame_id = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Succeeds only when the reply's first byte is 0x01. devIsOnline and devIsOnline_revise
        /// also use this command as their presence probe.
        /// </summary>
        public bool StopSample()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x30;
            args[2] = 0x01;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0xBC;
            args[9] = 0x6F;
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The offset is sent big-endian in two's complement, so -5 becomes 0xFF 0xFB.
        /// GetMiscParams reads it back as distamce_offset.
        /// </summary>
        public bool SetDistanceDeviatCompensat(Int16 offset)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x38;
            args[2] = 0x1A;
            args[3] = (byte)(offset >> 8);
            args[4] = (byte)(offset);
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x00;
            args[9] = 0x00;
            // The checksum covers the first 8 bytes and is stored high byte first in bytes 8 and
            // 9. The same scheme is used by every command that computes its checksum.
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// GetMiscParams reads this value back from bytes 2 and 3, divided by 100.
        /// </summary>
        public bool SetTempOffset(float temp_offset)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x37;
            args[2] = 0xBF;
            // Sent in hundredths and truncated toward zero. For example, 1.237 is sent as 123
            // (0x00 0x7B). Values outside the Int16 range keep only their low 16 bits.
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            temp_offset = (int)((decimal)temp_offset * 100);
            int temp_offset_trans = (int)temp_offset;
            args[3] = (byte)(temp_offset_trans >> 8);
            args[4] = (byte)(temp_offset_trans);
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x00;
            args[9] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same command byte as GetMiscParams, with 0x01 instead of 0x00 in byte 2. The
        /// first two reply bytes are returned raw, big-endian and unscaled. There is no tag check,
        /// so any non-empty verified reply counts as success.
        /// </summary>
        public bool GetSensorAFEtemp(out UInt16 temp)
        {
            byte[] args = new byte[10];
            temp = 0;
            args[0] = PACKET_START;
            args[1] = 0x3F;
            args[2] = 0x01;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x36;
            args[9] = 0x86;
            byte[] result = simpleCommunication(args, args.Length, 500);
            if(result.Length!=0)
            {
                temp = (ushort)(result[0] * 256 + result[1]);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Sent in hundredths as 16 bits big-endian, so 1.5 becomes 150 (0x00 0x96). GetMiscParams
        /// reads it back from bytes 20 and 21, divided by 100.
        /// </summary>
        public bool SetSensorOutFitSensitivity(float sensiticity)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x3D;
            args[2] = 0xAA;
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            sensiticity = (int)((decimal)sensiticity * 100);
            int sensiticity_trans = (int)sensiticity;
            args[3] = (byte)(sensiticity_trans >> 8);
            args[4] = (byte)(sensiticity_trans);
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x00;
            args[9] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// GetMiscParams reads this back divided by 1000, so a later read returns the truncated
        /// value, for example 0.5004 reads back as 0.5.
        /// </summary>
        public bool SetMagThre(float mag_thre)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x42;
            args[2] = 0x1C;
            // Sent in thousandths, truncated to 16 bits. For example, 0.5 becomes 500 (0x01F4).
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            mag_thre = (int)((decimal)mag_thre * 1000);
            int mag_thre_trans = (int)mag_thre;
            args[3] = (byte)(mag_thre_trans >> 8);
            args[4] = (byte)(mag_thre_trans);
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x00;
            args[9] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sent unscaled and big-endian, so 3000 becomes 0x0B 0xB8. GetMiscParams reads it back
        /// from bytes 27 and 28.
        /// </summary>
        public bool SetOverRange(UInt16 over_range)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x43;
            args[2] = 0x1D;
            args[3] = (byte)(over_range >> 8);
            args[4] = (byte)(over_range);
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x00;
            args[9] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Negative values keep their two's-complement bytes, so -0.25 becomes -2500, sent as 0xFF
        /// 0xFF 0xF6 0x3C. GetMiscParams reverses this as a signed 32-bit value.
        /// </summary>
        public bool SetTempP1(float temp_p1)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x34;
            args[2] = 0xBE;
            // Sent in ten-thousandths as a 32-bit big-endian value. For example, 1.5 becomes 15000
            // (0x00003A98). The command byte is the only difference from SetTempP2.
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            temp_p1 = (int)((decimal)temp_p1 * 10000);
            int temp_p1_trans = (int)temp_p1;
            args[3] = (byte)(temp_p1_trans >> 24);
            args[4] = (byte)(temp_p1_trans >> 16);
            args[5] = (byte)(temp_p1_trans >> 8);
            args[6] = (byte)(temp_p1_trans);
            args[7] = 0x00;
            args[8] = 0x00;
            args[9] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same encoding as SetTempP1 except for command byte 0x35. GetMiscParams returns this
        /// coefficient as temp_p2.
        /// </summary>
        public bool SetTempP2(float temp_p2)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x35;
            args[2] = 0xBE;
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            temp_p2 = (int)((decimal)temp_p2 * 10000);
            int temp_p2_trans = (int)temp_p2;
            args[3] = (byte)(temp_p2_trans >> 24);
            args[4] = (byte)(temp_p2_trans >> 16);
            args[5] = (byte)(temp_p2_trans >> 8);
            args[6] = (byte)(temp_p2_trans);
            args[7] = 0x00;
            args[8] = 0x00;
            args[9] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Byte 2 is 0xFF to enable and 0x00 to disable. This is the same 0xFF convention
        /// GetMiscParams applies to profile_sel.
        /// </summary>
        public bool LoadSensorParamEnable(bool en)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x3E;
            if (en)
                args[2] = 0xFF;
            else
                args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Needs at least 29 payload bytes. Anything shorter returns false with misc_param left at
        /// its defaults. All fields are big-endian, and their scaling mirrors the matching setters.
        /// </summary>
        public bool GetMiscParams(out SensorMiscParamsTypeDef misc_param)
        {
            byte[] args = new byte[10];
            misc_param = new SensorMiscParamsTypeDef();
            args[0] = PACKET_START;
            args[1] = 0x3F;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            args[8] = 0x73;
            args[9] = 0x26;
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length >= 29)
            {
                misc_param.afe_temp_base = (float)((ushort)(result[0] * 256 + result[1])) / 100.0f;
                // The short cast makes this signed, so 0xFF 0x9C gives -100, which becomes -1.00.
                misc_param.afe_temp_offset = (float)((short)(result[2] * 256 + result[3])) / 100.0f;
                misc_param.distamce_offset = (Int16)(result[4] * 256 + result[5]);
                // The shifts are done on int, so the 32-bit result is signed. For example, 0x00
                // 0x00 0x3A 0x98 gives 15000, which becomes 1.5.
                misc_param.temp_p1 = (result[6] << 24 | result[7] << 16 | result[8] << 8 | result[9]) / 10000.0f;
                misc_param.temp_p2 = (result[10] << 24 | result[11] << 16 | result[12] << 8 | result[13]) / 10000.0f;
                // Unlike temp_p1 and temp_p2, this one is divided by 100.
                misc_param.temp_p3 = (result[14] << 24 | result[15] << 16 | result[16] << 8 | result[17]) / 100.0f;
                misc_param.phase_base = (UInt16)(result[18] * 256 + result[19]);
                misc_param.sensitivity = (float)((short)(result[20] * 256 + result[21])) / 100.0f;
                // Only 0xFF counts as true; any other byte gives false.
                if (result[22] == 0xFF)
                {
                    misc_param.profile_sel = true;
                }
                else
                {
                    misc_param.profile_sel = false;
                }
                // Unsigned hundredths, so 0x0B 0xB8 gives 3000, which becomes 30.00.
                misc_param.afe_temp = (float)(result[23] * 256 + result[24]) / 100.0f;
                misc_param.mag_thre = (float)(result[25] * 256 + result[26]) / 1000.0f;
                misc_param.over_range = (UInt16)(result[27] * 256 + result[28]);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns false when no transport is assigned. If the open or the StopSample probe fails,
        /// the transport is closed again. Only after success is the event handler subscribed and
        /// bConnect set, so streamed data is decoded only from then on.
        /// </summary>
        public override bool connect()
        {
            if (transportObj == null)
                return false;
            if (transportObj.connect() && devIsOnline())
            {
                transportObj.TransportEvent += TransportObj_uart_TransportEvent;
                if (enableNotify)
                    notifyObservers(ISubjectEvent.ISubject_Event_DevConnect, new byte[0], 0, RID_DEVICECONNECT);
                bConnect = true;
                return true;
            }
            else
            {
                transportObj.disconnect();
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Drops the transport reference after closing it, so a later connect returns false until a
        /// transport is assigned again. The disconnect notification is sent only when notifications
        /// are on.
        /// </summary>
        public override void disconnect()
        {
            if (transportObj != null)
            {
                transportObj.disconnect();
            }
            bConnect = false;
            transportObj = null;
            if (enableNotify)
                notifyObservers(ISubjectEvent.ISubject_Event_DevDisconnect, new byte[0], 0, RID_DEVICEDISCONNECT);
        }

        /// <summary>
        /// Sends StopSample twice, 100 ms apart. The first reply is ignored and only the second
        /// decides. The calling thread blocks for at least 100 ms plus both reply waits.
        /// </summary>
        public bool devIsOnline()
        {
            StopSample();
            System.Threading.Thread.Sleep(100);
            if (StopSample())
                return true;
            else
                return false;
        }

        public override bool getDeviceVersion(ref version_t v)
        {
            return false;
        }



        #region 校准设备连接检测
        /// <summary>
        /// Like connect, but it probes each port switch position and does not subscribe the event
        /// handler or notify observers. Streamed data is therefore not decoded after this kind of
        /// connect.
        /// </summary>
        public bool connect_revise()
        {
            if (transportObj == null)
                return false;
            if (transportObj.connect() && devIsOnline_revise())
            {
                bConnect = true;
                return true;
            }
            else
            {
                transportObj.disconnect();
                return false;
            }
        }

        /// <summary>
        /// Tries positions 1 to 8 in order and stops at the first where StopSample is acknowledged,
        /// leaving that position selected. If none answers it returns false, and position 8 was the
        /// last one sent. The result of SetUARTPortSwitch itself is ignored; only the probe
        /// decides.
        /// </summary>
        public bool devIsOnline_revise()
        {
            bool result = false;
            byte port_num = 0x00;
            for (port_num = 0x01; port_num <= 0x08; port_num++)
            {
                SetUARTPortSwitch(port_num);
                if (StopSample())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same as disconnect, but no observer notification is sent.
        /// </summary>
        public void disconnect_revise()
        {
            if (transportObj != null)
            {
                transportObj.disconnect();
            }
            bConnect = false;
            transportObj = null;
        }
        #endregion

        #region 用户配置参数
        /// <summary>
        /// Command 0x18 takes no arguments and succeeds only on a 0x01 acknowledgement.
        /// </summary>
        public bool SaveuserSetting()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x18;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Command 0x17 takes no arguments and succeeds only on a 0x01 acknowledgement.
        /// </summary>
        public bool RestoreuserSetting()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x17;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }
        #endregion

        #region 用户工厂参数
        /// <summary>
        /// Carries the fixed argument 0xBB in byte 2, unlike RestorefactorySetting, which sends
        /// none.
        /// </summary>
        public bool SavefactorySetting()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x33;
            args[2] = 0xBB;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        public bool RestorefactorySetting()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x16;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Writes one table entry: the position goes in byte 3, a fixed 0x01 in byte 4 and the
        /// value in byte 5. It shares command 0x47 with SaveNonLinearTable, which sends sub-command
        /// 0xB1 instead of 0xB0.
        /// </summary>
        public bool WriteNonLinearTable(byte tablepos, byte revise_value)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x47;
            args[2] = 0xB0;
            args[3] = tablepos;
            args[4] = 0x01;
            args[5] = revise_value;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        public bool SaveNonLinearTable()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x47;
            args[2] = 0xB1;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses a 2000 ms timeout per read and returns the payload minus its last two bytes, so a
        /// 42-byte payload gives 40 table bytes. Failure also returns an empty array, so callers
        /// cannot tell an empty table from an error.
        /// </summary>
        public byte[] GetNonLinearTable()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x46;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 2000);
            if (result.Length != 0)
            {
                byte[] table = new byte[result.Length - 2];
                Array.Copy(result, table, result.Length - 2);
                return table;
            }
            return new byte[0];
        }

        /// <summary>
        /// Uses the longer 2000 ms timeout, like GetNonLinearTable.
        /// </summary>
        public bool ClearNonLinearTable()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x49;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 2000);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The step size goes in byte 2 as a single unsigned byte.
        /// </summary>
        public bool SetTableStepSize(byte step_size)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0x50;
            args[2] = step_size;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Any non-empty verified reply counts as success, and step_size is its first byte. Without
        /// one, step_size stays 0.
        /// </summary>
        public bool GetTableStepSize(out byte step_size)
        {
            byte[] args = new byte[10];
            step_size = 0;
            args[0] = PACKET_START;
            args[1] = 0x51;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                step_size = result[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns reply byte 1 when the reply is acknowledged with 0x01, and 0 otherwise. A device
        /// that reports 0 therefore looks the same as a failure.
        /// </summary>
        public byte SetUARTPortSwitch(byte portnum)
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0xE1;
            args[2] = portnum;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0x01)
                    return result[1];
            }
            return 0x00;
        }
        /// <summary>
        /// Expects the 0xB0 tag, as GetSensorInfo does, and returns the byte after it, or 0 on any
        /// failure.
        /// </summary>
        public byte GetUARTPortSwitch()
        {
            byte[] args = new byte[10];
            args[0] = PACKET_START;
            args[1] = 0xE2;
            args[2] = 0x00;
            args[3] = 0x00;
            args[4] = 0x00;
            args[5] = 0x00;
            args[6] = 0x00;
            args[7] = 0x00;
            ushort crc_checksum = unpackObj.cmdcrc16(args, 8);
            args[8] = (byte)(crc_checksum >> 8);
            args[9] = (byte)(crc_checksum);
            byte[] result = simpleCommunication(args, args.Length, 500);
            if (result.Length != 0)
            {
                if (result[0] == 0xB0)
                    return result[1];
            }
            return 0x00;
        }

        /// <summary>
        /// Holds entries in registration order, and notifyObservers walks them by index.
        /// </summary>
        List<IObserver_t> observerList = new List<IObserver_t>();
        /// <summary>
        /// Starts false. Until setEnableNotify(true), the event handler ignores every transport
        /// event, and connect and disconnect send no notification.
        /// </summary>
        bool enableNotify = false;

        /// <summary>
        /// The first byte of every command frame and of every reply and stream frame.
        /// </summary>
        const byte PACKET_START = 0x0A;
        /// <summary>
        /// Sized with 1 &lt;&lt; 20, that is 1,048,576. It is filled only by the data event handler
        /// and emptied by it, ContinuousShot and SingleShot.
        /// </summary>
        RingBufferManager R_UART_FIFO = new RingBufferManager(1<<20);
        public Tof16xuart_device_Class(string dev_type) : base(dev_type)
        {

        }

        /// <summary>
        /// No duplicate check is made, so an observer added twice receives each matching event
        /// twice.
        /// </summary>
        public void addObserver(InterfaceObserver observer, ISubjectEvent filt)
        {
            IObserver_t eObserver = new IObserver_t();
            eObserver.observer = observer;
            eObserver.filt = filt;
            observerList.Add(eObserver);
        }

        /// <summary>
        /// Removes only the first entry for this observer. Any duplicates added earlier stay
        /// registered.
        /// </summary>
        public void removeObserver(InterfaceObserver observer)
        {
            for (int i = 0; i < observerList.Count; i++)
            {
                if (observerList[i].observer == observer)
                {
                    observerList.RemoveAt(i);
                    Console.WriteLine("one observer removed\n");
                    break;
                }
            }
        }

        /// <summary>
        /// Delivers synchronously on the caller's thread, running each matching handler before
        /// returning. An entry matches when its filter shares a bit with the event type. For
        /// example, filt = ISubject_Event_DataRecvd | ISubject_Event_DevConnect receives samples
        /// and connects but not raw frames.
        /// </summary>
        public void notifyObservers(ISubjectEvent e_type, object data, int len, int rid)
        {
            ISubjectEventArgs eData = new ISubjectEventArgs();
            eData.e_type = e_type;
            eData.data = data;
            eData.len = len;
            eData.rid = rid;
            for (int i = 0; i < observerList.Count; i++)
            {
                if ((e_type & observerList[i].filt) != 0) observerList[i].observer.newEventHandler(eData);
            }
        }

        /// <summary>
        /// Also controls whether transport open and close events are acted on, not only whether
        /// observers are notified.
        /// </summary>
        public void setEnableNotify(bool enable)
        {
            enableNotify = enable;
        }
    }
}
