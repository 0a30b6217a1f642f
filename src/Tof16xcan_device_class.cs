/*
 * Drives distance sensors on a CAN bus through a transport object. Each command is one 8-byte
 * frame: the first data byte carries the target sensor ID in its high nibble (0xF0 for broadcasts)
 * and the second byte is a command code. Each reply arrives as 12-byte records, each a 4-byte
 * header holding the frame type bit and frame ID followed by 8 data bytes. Most request methods
 * follow one path: CanWriteData clears the transport input and sends, CanReadData waits for a
 * fixed byte count, and the reply counts only if it matches Select_sensor_device_info and usually
 * carries status 0x01. Continuous measurements take another path: once notifications are enabled,
 * transport events feed a ring buffer that is scanned for two-record pairs, which are decoded and
 * passed to observers whose filter matches. Select_sensor_device_info is shared by every addressed
 * command, must name the sensor before connect, and is updated by the ID and frame setters from
 * the sensor's reply.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Utils;

namespace CyvoVia
{
    /// <summary>
    /// Each request method blocks for up to its read timeout: 500 ms in most, and 1000 ms in
    /// SetTerminalRes and GetSensorInfo. Broadcast methods loop over up to 15 such reads, and the
    /// search first drains stale input at 200 ms per read.
    /// </summary>
    class Tof16xcan_device_class : AbstractDeviceClass, InterfaceSubject
    {

        /// <summary>
        /// Caps both the number of replies read after a broadcast and the length of
        /// Select_sensor_device_list_info, so a search records at most 15 sensors.
        /// </summary>
        public const int CAN_SENSOR_MAX_NUM = 15;
        /// <summary>
        /// These values are passed as the rid of notifications. Observers can then tell decoded
        /// distance samples, connect, disconnect, sent frames and received raw data apart without
        /// inspecting the payload.
        /// </summary>
        public const int RID_DISTANCE_DATA = 0x01;
        public const int RID_DEVICECONNECT = 0x02;
        public const int RID_DEVICEDISCONNECT = 0x03;
        public const int RID_DEVICESENDDATA = 0x04;
        public const int RID_DEVICERECVDATA = 0x05;

        /// <summary>
        /// Maps to bit 0x04 of the first header byte of each 12-byte record: clear for standard
        /// 11-bit IDs, set for extended 29-bit IDs (see CANFrameTypeDefToByte).
        /// </summary>
        public enum CANFrameTypeDef
        {
            STANDARD_FRAME = 0,
            EXTEND_FRAME
        }

        /// <summary>
        /// Filled both by SingleShot and by the transport event handler from the same 24-byte,
        /// two-record reply. Both leave irq_flag, irq_ctrl, detection_mode, afe_temp and phase at
        /// 0, so only the first seven fields carry data.
        /// </summary>
        public struct SampleDataTypeDef
        {
            public byte senser_id;
            public CANFrameTypeDef frame_type;
            public UInt32 frame_id;
            /// <summary>
            /// Raw big-endian 16-bit value divided by 1000; for example 0x04,0xD2 (1234) becomes
            /// 1.234.
            /// </summary>
            public float distance;
            public float recv_signal_intensity;
            public byte env_infrared_intensity;
            public UInt16 accuracy_instruction;
            public byte irq_flag;
            public byte irq_ctrl;
            public byte detection_mode;
            public byte afe_temp;
            public Int16 phase;
        }

        /// <summary>
        /// Returned by GetSensorInfo. The UUID is 16 bytes gathered from four reply records, and
        /// only the year, month, day, major and minor fields of version are set.
        /// </summary>
        public struct SensorInfoTypeDef
        {
            public byte sensor_id;
            /// <summary>
            /// Sized to 16 by GetSensorInfo; in a default-constructed struct it is null.
            /// </summary>
            public byte[] UUID;
            public version_t version;
        }

        /// <summary>
        /// Returned by GetMiscParams, where each float is a fixed-point value divided by 100, 1000
        /// or 10000. The setters in this class that write the same fields multiply by the same
        /// factor before sending.
        /// </summary>
        public struct SensorMiscParamsTypeDef
        {
            public Int16 distamce_offset;
            public float afe_temp_base;
            public float afe_temp_offset;
            public float afe_temp;
            public float sensitivity;
            public float mag_thre;
            public UInt16 over_range;
            public float temp_p1;
            public float temp_p2;
            public float temp_p3;
            public UInt16 phase_base;
            public bool profile_sel;
        }

        /// <summary>
        /// Returned by GetCANParamTable. The booleans and the frame type come from bytes that must
        /// be exactly 0x00 or 0xFF, and data_out_freq_div is forced to 1 when the sensor reports 0
        /// or 255.
        /// </summary>
        public struct SensorParamTypeDef
        {
            public CANFrameTypeDef can_frame_type;
            public bool is_terminal_res_en;
            public bool is_start_sensor_sample;
            public byte start_sensor_preheat_time;
            public UInt32 timeout;
            public UInt32 can_frame_id;
            public byte data_out_freq_div;
        }

        /// <summary>
        /// Identifies one sensor on the bus. sensor_id is compared with the high nibble of a
        /// reply's first data byte, and frame_type and frame_id with its header. Addressed commands
        /// send sensor_id &lt;&lt; 4 cast to a byte, so only the low four bits of sensor_id reach
        /// the frame.
        /// </summary>
        public struct CANBUSDeviceInfoTypeDef
        {
            public byte sensor_id;
            public CANFrameTypeDef frame_type;
            public UInt32 frame_id;
        }

        /// <summary>
        /// Each entry pairs an observer with a bit mask of ISubjectEvent values; nothing prevents
        /// the same observer from being listed more than once.
        /// </summary>
        private List<IObserver_t> observerList = new List<IObserver_t>();
        /// <summary>
        /// Gates the transport event handler and the connect/disconnect notifications. It does not
        /// gate the raw sent and received notifications raised by CanWriteData and CanReadData.
        /// </summary>
        private bool enableNotify = false;

        /// <summary>
        /// A 1 MiB ring that only the transport event handler fills, and only while enableNotify is
        /// true. SingleShot and ContinuousShot empty it so the measurement scan restarts on new
        /// data.
        /// </summary>
        RingBufferManager R_CAN_FIFO = new RingBufferManager(1048576);
        /// <summary>
        /// Every addressed command targets this sensor and every reply is matched against it. Set
        /// it before connect, because connect probes the device with StopSample using these values.
        /// </summary>
        public CANBUSDeviceInfoTypeDef Select_sensor_device_info = new CANBUSDeviceInfoTypeDef();
        /// <summary>
        /// Written by Search_CAN_Connect_Sensor slot by slot in reply order. Entries are not reset
        /// between searches, so slots beyond the latest replies keep what an earlier search stored.
        /// </summary>
        public CANBUSDeviceInfoTypeDef[] Select_sensor_device_list_info = new CANBUSDeviceInfoTypeDef[CAN_SENSOR_MAX_NUM];

        public Tof16xcan_device_class(string dev_type) : base(dev_type)
        {

        }
        // 将字符串转换为 CANFrameTypeDef 类型，需要传入语言类型参数
        public CANFrameTypeDef StringToCANFrameTypeDef(string value, SharedObjects.language_enum_t language)
        {
            // Any text other than the exact extended-frame label of the chosen language yields
            // STANDARD_FRAME, including null or the label of the other language.
            if (language == SharedObjects.language_enum_t.ZH_CN)
                return value == "扩展帧" ? CANFrameTypeDef.EXTEND_FRAME : CANFrameTypeDef.STANDARD_FRAME;
            else
                return value == "Extend Frame" ? CANFrameTypeDef.EXTEND_FRAME : CANFrameTypeDef.STANDARD_FRAME;
        }
        // 将 CANFrameTypeDef 类型转换为字符串，需要传入语言类型参数
        public string CANFrameTypeDefToString(CANFrameTypeDef value, SharedObjects.language_enum_t language)
        {
            // Any value other than EXTEND_FRAME, including an integer cast outside the enum, is
            // shown as a standard frame.
            if (language == SharedObjects.language_enum_t.ZH_CN)
                return value == CANFrameTypeDef.EXTEND_FRAME ? "扩展帧" : "标准帧";
            else
                return value == CANFrameTypeDef.EXTEND_FRAME ? "Extend Frame" : "Standard Frame";
        }

        public byte CANFrameTypeDefToByte(CANFrameTypeDef value)
        {
            // Gives the pattern that (header byte 0 & 0x04) must equal, so callers compare the
            // masked byte directly. An extended header byte such as 0x0C masks to 0x04 and matches
            // EXTEND_FRAME.
            return (byte)((value == CANFrameTypeDef.EXTEND_FRAME) ? 0x04 : 0x00);
        }

        public void addObserver(InterfaceObserver observer, ISubjectEvent filt)
        {
            IObserver_t tmp = new IObserver_t();
            tmp.observer = observer;
            tmp.filt = filt;
            // No check is made for an existing entry. Adding the same observer twice makes it
            // receive each event twice, and removeObserver must then be called twice.
            observerList.Add(tmp);
        }

        public void removeObserver(InterfaceObserver observer)
        {
            // Stops after the first match, so each call removes one registration.
            for (int i = 0; i < observerList.Count; i++)
            {
                if (observerList[i].observer == observer)
                {
                    observerList.RemoveAt(i);
                    Console.WriteLine("one observer removed\n");
                    return;
                }
            }
        }

        /// <summary>
        /// Builds one argument object and hands the same instance to every interested observer,
        /// synchronously on the calling thread. A slow observer therefore delays the request or
        /// scan that raised the event.
        /// </summary>
        public void notifyObservers(ISubjectEvent e_type, Object data, int len, int rid)
        {
            ISubjectEventArgs arg = new ISubjectEventArgs();
            arg.e_type = e_type;
            arg.data = data;
            arg.len = len;
            arg.rid = rid;
            for (int i = 0; i < observerList.Count; i++)
            {
                // An observer receives the event when its filter shares any bit with e_type; a
                // filter of 0 receives nothing.
                if ((e_type & observerList[i].filt) != 0)
                    observerList[i].observer.newEventHandler(arg);
            }
        }

        public void setEnableNotify(bool enable)
        {
            // Set this to true before connect if connect notifications and streamed samples are
            // wanted. connect checks it before announcing the device, and the event handler
            // returns without buffering anything while it is false.
            this.enableNotify = enable;
        }

        public int CanWriteData(byte[] write_buff, int pos, int len)
        {
            // Observers see the frame before it is sent, so they are told even when the write then
            // fails. They get the array and len but not pos, so they read it from its start.
            notifyObservers(ISubjectEvent.ISubject_Event_SentData_Raw, write_buff, len, RID_DEVICESENDDATA);
            try
            {
                // Dropping unread input here makes the following CanReadData start with bytes that
                // arrive after this write. The single-read request methods rely on this because
                // they inspect only the first records they get.
                this.transportObj.clearInFIFO();
                return this.transportObj.write(write_buff, pos, len);
            }
            catch
            {
                // Any exception, such as one from a missing transport, is reported as 0 bytes
                // written. Callers ignore the result and detect failure from the missing reply
                // instead.
                return 0;
            }
        }

        public int CanReadData(byte[] r_buff, int pos, int len, int timeout_ms)
        {
            try
            {
                // Callers treat any count other than the len they asked for as a failed reply.
                int cnt = this.transportObj.read(r_buff, pos, len, timeout_ms);
                int i;
                // Each CAN record is 12 bytes, a 4-byte header followed by 8 data bytes, and only
                // the data bytes of whole records are forwarded. For example, cnt 36 gives 3
                // records and 24 forwarded bytes; a trailing partial record is left out of the
                // notification but still counted in the return value.
                int packs = cnt / 12;
                byte[] data = new byte[packs * 8];

                for (i = 0; i < packs; i++)
                {
                    // Offsets are counted from the start of r_buff, not from pos, which matches
                    // every caller here passing pos 0. The data of record i starts at 4 + 12·i.
                    Array.Copy(r_buff, 4 + i * 12, data, i * 8, 8);
                }
                // When fewer than 12 bytes arrive, observers still receive a notification,
                // carrying an empty array.
                notifyObservers(ISubjectEvent.ISubject_Event_RecvdData_Raw, data, packs * 8, RID_DEVICERECVDATA);
                return cnt;
            }
            catch
            {
                // Exceptions, including one from a missing transport, read as 0 bytes, which every
                // caller treats as no reply.
                return 0;
            }
        }

        /// <summary>
        /// For data events the bytes are appended to R_CAN_FIFO, and the ring is scanned for the
        /// pair of records that makes up one continuous-mode measurement. Open and close events run
        /// connect or disconnect. Exceptions are swallowed, so a failure silently drops the rest of
        /// this event's scan.
        /// </summary>
        private void TransportObj_can_TransportEvent(Object sender, AbstractTransportClass.TransportEventArgs e)
        {
            // buff holds either the 6-byte probe or a 24-byte pair; temp_data collects the 16 data
            // bytes of a pair for the raw notification.
            byte[] buff = new byte[10240];
            byte[] temp_data = new byte[16];
            // With notifications off, nothing is buffered, so data that arrives before
            // setEnableNotify(true) is lost rather than queued.
            if (enableNotify == false)
                return;

            // Decoded samples go out under this event type, separate from the raw event types, so
            // an observer can filter for decoded samples alone.
            ISubjectEvent received_data = ISubjectEvent.ISubject_Event_DataRecvd;
            try
            {
                if (e.e_type == AbstractTransportClass.TransportEventType.Transport_Event_DataRecvd)
                {
                    // Appending before scanning lets a pair split across two events be completed
                    // on a later event.
                    this.R_CAN_FIFO.WriteBuffer(e.arg, 0, e.count);

                    // The header of the first record plus its first two data bytes (6 bytes) are
                    // enough to decide whether this is the start of a measurement pair. Every
                    // record buffered by this event is scanned before it returns.
                    while (R_CAN_FIFO.GetDataCount() > 6)
                    {
                        this.R_CAN_FIFO.ReadBuffer(buff, 0, 6);
                        // Decodes the frame ID from the 4-byte header. For a standard frame, the
                        // low 3 bits come from the top of byte 2 and the high 8 bits from byte 3,
                        // masked to 11 bits: bytes 2 = 0x40 and 3 = 0x20 give 2 | 0x100 = 0x102.
                        // For an extended frame, bits 3 to 7 of byte 0 are the lowest 5 bits, and
                        // bytes 1, 2 and 3 follow at shifts 5, 13 and 21.
                        UInt32 frame_id = (buff[0] & 0x04) == 0 ? (UInt32)((((buff[2] >> 5) | ((uint)buff[3]) << 3) & 0x7FF)) :
                        (UInt32)((buff[0] >> 3) | ((uint)buff[1] << 5) | ((uint)buff[2] << 13) | ((uint)buff[3] << 21));
                        // A record starts a pair only if its type bit and frame ID match the
                        // selected sensor. Its first data byte must hold the selected sensor ID in
                        // the high nibble with index 0 in the low nibble, and its second data byte
                        // must be 0x24, the code ContinuousShot sends.
                        if (((buff[0] & 0x04) != CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                            || (frame_id != Select_sensor_device_info.frame_id)
                            || ((buff[4] >> 4) != Select_sensor_device_info.sensor_id)
                            || ((buff[4] & 0x0F) != 0)
                            || (buff[5] != 0x24))
                        {
                            // Discarding 6 bytes puts the next probe halfway into this record and
                            // the one after that at the next record, so the scan keeps 12-byte
                            // alignment while it searches.
                            this.R_CAN_FIFO.Clear(6);
                            continue;
                        }
                        // The header matched but the second record has not fully arrived. Leaving
                        // every byte in place lets the next event resume with this same record.
                        if (R_CAN_FIFO.GetDataCount() < 24)
                            break;
                        else
                        {
                            // The pair is removed from the ring in full whether or not it
                            // validates. A first record followed by anything other than its
                            // index-1 partner is therefore dropped together with that partner.
                            this.R_CAN_FIFO.ReadBuffer(buff, 0, 24);
                            this.R_CAN_FIFO.Clear(24);
                            UInt32 frame_id_0 = (buff[0] & 0x04) == 0 ? (UInt32)((((buff[2] >> 5) | ((uint)buff[3]) << 3) & 0x7FF)) :
                            (UInt32)((buff[0] >> 3) | ((uint)buff[1] << 5) | ((uint)buff[2] << 13) | ((uint)buff[3] << 21));
                            UInt32 frame_id_1 = (buff[12] & 0x04) == 0 ? (UInt32)((((buff[14] >> 5) | ((uint)buff[15]) << 3) & 0x7FF)) :
                            (UInt32)((buff[12] >> 3) | ((uint)buff[13] << 5) | ((uint)buff[14] << 13) | ((uint)buff[15] << 21));
                            // Re-checks record 0 and requires record 1, at offset 12, to carry the
                            // same type bit, frame ID and sensor ID, index 1 in its low nibble and
                            // the same 0x24 code.
                            if (((buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                                && (frame_id_0 == Select_sensor_device_info.frame_id)
                                && ((buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                                && ((buff[4] & 0x0F) == 0)
                                && (buff[5] == 0x24)
                                && ((buff[12] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                                && (frame_id_1 == Select_sensor_device_info.frame_id)
                                && ((buff[16] >> 4) == Select_sensor_device_info.sensor_id)
                                && ((buff[16] & 0x0F) == 1)
                                && (buff[17] == 0x24))
                            {
                                // Forwards the 8 data bytes of each record as 16 raw bytes, the
                                // same header stripping that CanReadData applies.
                                Array.Copy(buff, 4, temp_data, 0, 8);
                                Array.Copy(buff, 16, temp_data, 8, 8); 
                                notifyObservers(ISubjectEvent.ISubject_Event_RecvdData_Raw, temp_data, 16, RID_DEVICERECVDATA);

                                SampleDataTypeDef out_data = new SampleDataTypeDef();
                                out_data.senser_id = (byte)(buff[4] >> 4);
                                out_data.frame_type = (buff[0] & 0x04) == 0 ? CANFrameTypeDef.STANDARD_FRAME : CANFrameTypeDef.EXTEND_FRAME;
                                out_data.frame_id = frame_id_0;
                                // Distance is the big-endian value in data bytes 3 and 4 of record
                                // 0 divided by 1000; 0x04,0xD2 gives 1.234.
                                out_data.distance = (float)((buff[7] * 256 + buff[8])) / 1000;
                                // Intensity is the 16-bit value in data bytes 5 and 6, shifted
                                // left by data byte 7 and then divided by 10000. For example,
                                // 0x00,0x64 with shift 2 gives 400 and so 0.04.
                                out_data.recv_signal_intensity = (float)((buff[9] * 256 + buff[10]) << buff[11]) / 10000;
                                // Record 1 supplies the ambient infrared byte (its data byte 3)
                                // and a 16-bit accuracy value (data bytes 4 and 5).
                                out_data.env_infrared_intensity = buff[19];
                                out_data.accuracy_instruction = (UInt16)(buff[20] * 256 + buff[21]);
                                // These fields are not carried in the pair and are set to 0.
                                out_data.irq_flag = 0;
                                out_data.irq_ctrl = 0;
                                out_data.detection_mode = 0;
                                out_data.afe_temp = 0;
                                out_data.phase = 0;
                                // Observers receive the struct boxed as data with len 0 and rid
                                // RID_DISTANCE_DATA. The raw bytes went out just before, under
                                // RID_DEVICERECVDATA.
                                notifyObservers(received_data, out_data, 0, RID_DISTANCE_DATA);

                            }

                        }
                    }
                }
                else if (e.e_type == AbstractTransportClass.TransportEventType.Transport_Event_Opened)
                {
                    // An opened transport triggers the full connect, which probes the sensor and
                    // subscribes this handler.
                    connect();
                }
                else if (e.e_type == AbstractTransportClass.TransportEventType.Transport_Event_Closed)
                {
                    // disconnect also clears transportObj, so after a close connect returns false
                    // until a transport is assigned again.
                    disconnect();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Succeeds only when the transport opens and the selected sensor answers StopSample. On
        /// success it subscribes this class to transport events and marks the device connected; on
        /// failure it closes the transport again.
        /// </summary>
        public override bool connect()
        {
            if (this.transportObj == null)
                return false;
            // devIsOnline addresses Select_sensor_device_info, so that field must name a reachable
            // sensor before connecting; the probe also sends that sensor a stop command.
            if (this.transportObj.connect() == true && devIsOnline() == true)
            {
                // Removed first, so a second connect does not subscribe the handler twice.
                this.transportObj.TransportEvent -= new AbstractTransportClass.TransportEventHandler_Delegate(TransportObj_can_TransportEvent);
                this.transportObj.TransportEvent += new AbstractTransportClass.TransportEventHandler_Delegate(TransportObj_can_TransportEvent);

                // The connect event is announced only when notifications are enabled, but the
                // probe's raw frames have already gone to observers either way.
                if (enableNotify)
                    notifyObservers(ISubjectEvent.ISubject_Event_DevConnect, new byte[0], 0, RID_DEVICECONNECT);
                // bConnect becomes true only after the probe succeeded and the handler was
                // attached.
                this.bConnect = true;
                return true;
            }
            else
            {
                // A failed probe closes the transport, so a later attempt starts from a closed
                // port.
                transportObj.disconnect();
                return false;
            }

        }

        /// <summary>
        /// Closes and forgets the transport, so connect returns false until a new transport is
        /// assigned. CAN_Disconnect keeps the transport and disconnect_revise skips the
        /// notification.
        /// </summary>
        public override void disconnect()
        {
            if (this.transportObj != null)
            {
                this.transportObj.disconnect();
            }
            this.bConnect = false;
            this.transportObj = null;

            // Observers are told after the transport is already gone.
            if (enableNotify)
                notifyObservers(ISubjectEvent.ISubject_Event_DevDisconnect, new byte[0], 0, RID_DEVICEDISCONNECT);
        }

        /// <summary>
        /// Sends StopSample twice, 100 ms apart, and uses only the second result. CanWriteData
        /// clears the input before the second write, so anything received in those 100 ms,
        /// including a late reply to the first stop, is discarded before the second reply is read.
        /// </summary>
        public bool devIsOnline()
        {
            StopSample();
            System.Threading.Thread.Sleep(100);
            if(StopSample() == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the same probe as connect but neither subscribes the event handler nor notifies
        /// observers. Streamed samples are decoded only if an earlier connect already attached the
        /// handler.
        /// </summary>
        public bool connect_revise()
        {
            if (this.transportObj == null)
                return false;
            if (this.transportObj.connect() == true && devIsOnline() == true)
            {
                this.bConnect = true;
                return true;
            }
            else
            {
                transportObj.disconnect();
                return false;
            }

        }

        /// <summary>
        /// Like disconnect, but no observer is notified; the transport is still dropped.
        /// </summary>
        public void disconnect_revise()
        {
            if (this.transportObj != null)
            {
                this.transportObj.disconnect();
            }
            this.bConnect = false;
            this.transportObj = null;
        }

        /// <summary>
        /// Checks the bus with a broadcast stop instead of probing the selected sensor, so it
        /// succeeds as long as any sensor acknowledges. It neither subscribes the event handler nor
        /// notifies observers.
        /// </summary>
        public bool CAN_Try_Connect()
        {
            if (this.transportObj == null)
                return false;
            if (this.transportObj.connect() == true && Stop_All_Sample() == true)
            {
                this.bConnect = true;
                return true;
            }
            else
            {
                transportObj.disconnect();
                return false;
            }
        }

        /// <summary>
        /// Broadcasts a stop and collects up to 15 replies, 500 ms each. The result becomes true
        /// once any reply has 0x01 in data byte 3. Replies are not matched to a sensor or frame ID,
        /// and the loop ends at the first timeout.
        /// </summary>
        public bool Stop_All_Sample()
        {
            bool isstopsuccessful = false;
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = 0xF0;
            buff[1] = 0x30;
            CanWriteData(buff, 0, 8);
            for (int i = 0; i < CAN_SENSOR_MAX_NUM; i++)
            {
                if (CanReadData(out_buff, 0, 12, 500) == 12)
                {
                    if (out_buff[7] == 0x01)
                    {
                        isstopsuccessful = true;
                        
                    }
                    else
                    {
                        
                    }
                }else
                {
                    // A timeout ends collection early and returns what was seen so far.
                    return isstopsuccessful;
                }
            }
            return isstopsuccessful;
        }

        /// <summary>
        /// Broadcasts the 0x24 continuous-sample command without waiting for replies. The event
        /// handler decodes only pairs from Select_sensor_device_info, so samples from other sensors
        /// are scanned and dropped.
        /// </summary>
        public void Start_All_Sample()
        {
            byte[] buff = new byte[8];

            buff[0] = 0xF0;
            buff[1] = 0x24;
            CanWriteData(buff, 0, 8);
        }

        /// <summary>
        /// Returns how many sensors answered the search broadcast with status 0x01, and records
        /// each one's ID, frame type and frame ID in the list.
        /// </summary>
        public int Search_CAN_Connect_Sensor()
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            int search_sensor_num = 0;

            buff[0] = 0xF0;
            buff[1] = 0xFF;
            buff[2] = 0x00;
            buff[3] = 0xB0;

            // Drains up to 20 stale records at 200 ms each. If a 21st record arrives, the bus is
            // treated as busy (for example, sensors are streaming) and 0 is returned without
            // sending the search.
            int flush_cnt = 0;
            do
            {
                flush_cnt++;
            } while ((CanReadData(out_buff, 0, 12, 200) == 12) && (flush_cnt < 22));
            // With an idle bus flush_cnt is 1 here; it reaches 22 only after 21 consecutive full
            // records.
            if (flush_cnt > 21)
            {
                return search_sensor_num;
            }
            CanWriteData(buff, 0, 8);

            // Reads replies until 15 have arrived or one read times out after 500 ms.
            for (int i = 0; i < CAN_SENSOR_MAX_NUM; i++)
            {
                if (CanReadData(out_buff, 0, 12, 500) == 12)
                {
                    if (out_buff[7] == 0x01)
                    {
                        // Slot i follows reply order, not search_sensor_num. After a reply without
                        // status 0x01, slot i keeps its earlier contents and the filled slots are
                        // no longer contiguous.
                        Select_sensor_device_list_info[i].sensor_id = (byte)(out_buff[4] >> 4);

                        if ((out_buff[0] & 0x04) == 0)
                        {
                            Select_sensor_device_list_info[i].frame_type = CANFrameTypeDef.STANDARD_FRAME;
                            Select_sensor_device_list_info[i].frame_id = (uint)((out_buff[2] >> 5) | (uint)out_buff[3] << 3) & 0x7FF;
                        }
                        else
                        {
                            Select_sensor_device_list_info[i].frame_type = CANFrameTypeDef.EXTEND_FRAME;
                            Select_sensor_device_list_info[i].frame_id = (uint)(out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21);
                        }

                        search_sensor_num++;
                    }
                }
                else
                {
                    break;
                }
            }
            return search_sensor_num;
        }

        /// <summary>
        /// Closes the port but keeps transportObj, unlike disconnect, so CAN_Try_Connect can reopen
        /// it; no observer is notified.
        /// </summary>
        public void CAN_Disconnect()
        {
            if (this.transportObj != null)
            {
                this.transportObj.disconnect();
            }
            this.bConnect = false;
        }

        /// <summary>
        /// Changes the selected sensor's ID: command 0xFF with the new ID in data byte 2 goes to
        /// the current ID. The reply is matched on frame type, frame ID and status but not on
        /// sensor ID, and the ID it reports is then stored. Going from ID 2 to 5, the frame starts
        /// 0x20,0xFF,0x05, and a reply whose data byte 0 is 0x50 sets sensor_id to 5.
        /// </summary>
        public bool SetSensorID(byte id)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xFF;
            buff[2] = id;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                    && (frame_id == Select_sensor_device_info.frame_id)
                    && (out_buff[7] == 0x01))
                {
                    Select_sensor_device_info.sensor_id = (byte)(out_buff[4] >> 4);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends 0x30, the same command byte as StopSample, and on a full match stores the ID the
        /// field already held. Success therefore confirms the selected sensor answers and leaves
        /// Select_sensor_device_info unchanged.
        /// </summary>
        public bool GetSensorID()
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x30;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                    && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                    && (frame_id == Select_sensor_device_info.frame_id)
                    && (out_buff[7] == 0x01))
                {
                    Select_sensor_device_info.sensor_id = (byte)(out_buff[4] >> 4);
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Uses command 0xFE. The reply is matched on sensor ID and header only, with no status
        /// byte, and data bytes 3, 4 and 5 become decimal strings: 1,2,3 gives major "1", minor "2"
        /// and rev "3".
        /// </summary>
        public override bool getDeviceVersion(ref version_t v)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];
            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xFE;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                    && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                    && (frame_id == Select_sensor_device_info.frame_id))
                {
                    v.major = out_buff[7].ToString();
                    v.minor = out_buff[8].ToString();
                    v.rev = out_buff[9].ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sent as a broadcast with 0xF0, but a reply must still match the selected sensor's ID,
        /// frame type and frame ID to count as success.
        /// </summary>
        public bool RestoreCANFactorySetting()
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = 0xF0;
            buff[1] = 0xFF;
            buff[2] = 0x00;
            buff[3] = 0xA0;
            CanWriteData(buff, 0, 8);
            // Every sensor on the bus answers the broadcast, so the selected sensor's reply may
            // come after those of the others.
            for (int i = 0; i < CAN_SENSOR_MAX_NUM && CanReadData(out_buff, 0, 12, 500) == 12; i++)
            {
                // A reply that does not match uses up one of the 15 reads, and a timeout ends the
                // loop with false.
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sends command 0xFD with the time in data byte 2 as one unsigned byte, so 0 to 255.
        /// Success needs the full match and status 0x01.
        /// </summary>
        public bool SetStartSensorPreheatTime(byte time_s)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];
            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xFD;
            buff[2] = time_s;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                    && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                    && (frame_id == Select_sensor_device_info.frame_id)
                    && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sends 0xFB with 0x00 for standard or 0xFF for extended. The reply is matched on sensor
        /// ID, frame ID and status but not on the type bit, and the reply's type bit is then
        /// stored, so the selection follows the type the sensor now answers with.
        /// </summary>
        public bool SetCANInterfaceFrametype(CANFrameTypeDef type)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xFB;
            if (type == CANFrameTypeDef.STANDARD_FRAME)
                buff[2] = 0x00;
            else
                buff[2] = 0xFF;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (
                    ((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                    && (frame_id == Select_sensor_device_info.frame_id)
                    && (out_buff[7] == 0x01))
                {
                    Select_sensor_device_info.frame_type = (out_buff[0] & 0x04) == 0 ? CANFrameTypeDef.STANDARD_FRAME : CANFrameTypeDef.EXTEND_FRAME;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends 0xFC with the new ID big-endian in data bytes 2 to 5, so 0x123 goes out as
        /// 0x00,0x00,0x01,0x23. The reply is not matched on frame ID; the ID decoded from its
        /// header is stored, and later replies are matched against it.
        /// </summary>
        public bool SetCANInterfaceFrameID(uint frame_id)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xFC;
            buff[2] = (byte)(frame_id >> 24);
            buff[3] = (byte)(frame_id >> 16);
            buff[4] = (byte)(frame_id >> 8);
            buff[5] = (byte)(frame_id);
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                if (
                    ((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (out_buff[7] == 0x01))

                {
                    Select_sensor_device_info.frame_id = (uint)(((out_buff[0] & 0x04) == 0) ? (((out_buff[2] >> 5) | (out_buff[3] << 3)) & 0x7FF) :
                    (((out_buff[0] >> 3) | (out_buff[1] << 5) | (out_buff[2] << 13) | (out_buff[3] << 21))));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Command 0xF9 with 0xFF to enable or 0x00 to disable; success needs the full match and
        /// status 0x01.
        /// </summary>
        public bool StartSensorIsContinuousSample(bool en)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xF9;
            if (en == true)
                buff[2] = 0xFF;
            else
                buff[2] = 0x00;

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Command 0xF8 with 0xFF or 0x00; it waits 1000 ms for the reply instead of the usual 500.
        /// </summary>
        public bool SetTerminalRes(bool en)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xF8;
            if (en == true)
                buff[2] = 0xFF;
            else
                buff[2] = 0x00;

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 1000) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Command 0xFA with the 32-bit value big-endian in data bytes 2 to 5; 1000 is sent as
        /// 0x00,0x00,0x03,0xE8.
        /// </summary>
        public bool SetContinuousModeTimeoutWaitTime(uint timeout)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xFA;
            buff[2] = (byte)(timeout >> 24);
            buff[3] = (byte)(timeout >> 16);
            buff[4] = (byte)(timeout >> 8);
            buff[5] = (byte)(timeout);
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Command 0xF6 with the divider as one byte; GetCANParamTable reports 0 and 255 back as 1.
        /// </summary>
        public bool SetDataOutFreqDivider(byte value)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xF6;
            buff[2] = value;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                 (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sends 0xF7,0x01 and expects three records (36 bytes). The payload is the last five data
        /// bytes of each record, at offsets 7 to 11, 19 to 23 and 31 to 35, so multi-byte fields
        /// can straddle records.
        /// </summary>
        public bool GetCANParamTable(out SensorParamTypeDef sensor_param)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[36];

            sensor_param = new SensorParamTypeDef();

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xF7;
            buff[2] = 0x01;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 36, 500) == 36)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id))
                {
                    // Each flag byte must be exactly 0xFF or 0x00. Any other value returns false
                    // with sensor_param only partly filled.
                    if (out_buff[7] == 0xFF)
                    {
                        sensor_param.can_frame_type = CANFrameTypeDef.EXTEND_FRAME;
                    }
                    else if (out_buff[7] == 0x00)
                    {
                        sensor_param.can_frame_type = CANFrameTypeDef.STANDARD_FRAME;
                    }
                    else
                    {
                        return false;
                    }

                    if (out_buff[8] == 0xFF)
                    {
                        sensor_param.is_terminal_res_en = true;
                    }
                    else if (out_buff[8] == 0x00)
                    {
                        sensor_param.is_terminal_res_en = false;
                    }
                    else
                    {
                        return false;
                    }

                    if (out_buff[9] == 0xFF)
                    {
                        sensor_param.is_start_sensor_sample = true;
                    }
                    else if (out_buff[9] == 0x00)
                    {
                        sensor_param.is_start_sensor_sample = false;
                    }
                    else
                    {
                        return false;
                    }

                    sensor_param.start_sensor_preheat_time = out_buff[10];
                    // The timeout joins the last byte of record 0 with the first three payload
                    // bytes of record 1; 0x00,0x00,0x03,0xE8 gives 1000.
                    sensor_param.timeout = ((UInt32)(out_buff[11]) << 24) | ((UInt32)out_buff[19] << 16) | ((UInt32)out_buff[20] << 8) | out_buff[21];
                    // The frame ID likewise spans the last two payload bytes of record 1 and the
                    // first two of record 2.
                    sensor_param.can_frame_id = ((UInt32)(out_buff[22]) << 24) | ((UInt32)out_buff[23] << 16) | ((UInt32)out_buff[31] << 8) | out_buff[32];
                    // Because 0 and 255 are replaced by 1, the reported divider always lies
                    // between 1 and 254.
                    if ((out_buff[33] >= 1) && (out_buff[33] < 255))
                    {
                        sensor_param.data_out_freq_div = out_buff[33];
                    }
                    else
                    {
                        sensor_param.data_out_freq_div = 1;
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends 0x2E and waits up to 1000 ms for five records (60 bytes). Success needs the full
        /// header match and 0xB0 in data byte 3, not the usual 0x01.
        /// </summary>
        public bool GetSensorInfo(out SensorInfoTypeDef info)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[60];

            info = new SensorInfoTypeDef();
            info.UUID = new byte[16];
            info.version = new version_t();
            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x2E;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 60, 1000) == 60)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0xB0))
                {
                    info.sensor_id = (byte)(out_buff[4] >> 4);
                    // The UUID bytes come from the payload: four from record 0 after the status
                    // byte, five each from records 1 and 2, and two from record 3. The rest of
                    // record 3 holds year, month and day, and record 4 starts with major and
                    // minor.
                    info.UUID[0] = out_buff[8];
                    info.UUID[1] = out_buff[9];
                    info.UUID[2] = out_buff[10];
                    info.UUID[3] = out_buff[11];
                    info.UUID[4] = out_buff[19];
                    info.UUID[5] = out_buff[20];
                    info.UUID[6] = out_buff[21];
                    info.UUID[7] = out_buff[22];
                    info.UUID[8] = out_buff[23];
                    info.UUID[9] = out_buff[31];
                    info.UUID[10] = out_buff[32];
                    info.UUID[11] = out_buff[33];
                    info.UUID[12] = out_buff[34];
                    info.UUID[13] = out_buff[35];
                    info.UUID[14] = out_buff[43];
                    info.UUID[15] = out_buff[44];
                    // The version parts are stored as decimal strings; rev is left unset.
                    info.version.year = (out_buff[45]).ToString();
                    info.version.month = (out_buff[46]).ToString();
                    info.version.day = (out_buff[47]).ToString();
                    info.version.major = (out_buff[55]).ToString();
                    info.version.minor = (out_buff[56]).ToString();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requests one measurement with command 0x22 and expects the same two-record, 24-byte
        /// layout that the continuous scan decodes. Only the header and sensor ID of the first
        /// record are checked; record 1 is decoded without validation.
        /// </summary>
        public bool SingleShot(out SampleDataTypeDef data)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[24];
            data = new SampleDataTypeDef();
            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x22;

            // Emptying the ring and the transport input first keeps leftover streamed samples from
            // being read as the reply. If the transport is missing, the exception here is ignored
            // and the request then fails because CanWriteData and CanReadData return 0.
            if(R_CAN_FIFO.GetDataCount()>0)
            {
                R_CAN_FIFO.Clear();
            }
            try
            {
                if (this.transportObj.getInFIFO() > 0)
                {
                    this.transportObj.clearInFIFO();
                }
            }
            catch { }
            CanWriteData(buff, 0, 8);
            // Waits up to 500 ms for both records; receiving a single record counts as failure.
            if (CanReadData(out_buff, 0, 24, 500) == 24)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                   (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                    && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                    && (frame_id == Select_sensor_device_info.frame_id))
                {
                    data.senser_id = (byte)(out_buff[4] >> 4);
                    data.frame_type = (out_buff[0] & 0x04) == 0 ? CANFrameTypeDef.STANDARD_FRAME : CANFrameTypeDef.EXTEND_FRAME;
                    data.frame_id = frame_id;
                    // Decoded the same way as in the event handler: data bytes 3 and 4 over 1000,
                    // then the shifted intensity over 10000.
                    data.distance = (float)(out_buff[7] * 256 + out_buff[8]) / 1000;
                    data.recv_signal_intensity = (float)((out_buff[9] * 256 + out_buff[10]) << out_buff[11]) / 10000;
                    data.env_infrared_intensity = out_buff[19];
                    data.accuracy_instruction = (UInt16)(out_buff[20] * 256 + out_buff[21]);
                    data.irq_flag = 0;
                    data.irq_ctrl = 0;
                    data.detection_mode = 0;
                    data.afe_temp = 0;
                    data.phase = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tells the selected sensor to stream (0x24) without waiting for a reply. Samples then
        /// arrive only through the transport event handler, and reach observers only while
        /// notifications are on. The ring is emptied after the write, dropping whatever it held at
        /// that moment.
        /// </summary>
        public void ContinuousShot()
        {
            byte[] buff = new byte[8];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x24;
            CanWriteData(buff, 0, 8);
            if(R_CAN_FIFO.GetDataCount()>0)
            {
                R_CAN_FIFO.Clear();
            }
        }

        /// <summary>
        /// Sends 0x30 to the selected sensor and succeeds on a full match with status 0x01; connect
        /// depends on it through devIsOnline.
        /// </summary>
        public bool StopSample()
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x30;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Command 0x38 with the signed 16-bit offset big-endian; -10 is sent as 0xFF,0xF6.
        /// </summary>
        public bool SetDistanceDeviatCompensat(Int16 offset)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x38;
            buff[2] = (byte)(offset >> 8);
            buff[3] = (byte)(offset);
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        public bool SetTempOffset(float temp_offset)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            // Command 0x37 with the fixed byte 0x98, followed by the offset times 100 as a 16-bit
            // two's-complement value. GetMiscParams divides it by 100 when reading it back.
            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x37;
            buff[2] = 0x98;
            // Scaled by 100 and truncated to a 16-bit value. For example, 1.5 gives 150, which is
            // sent as 0x00,0x96.
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            temp_offset = (int)((decimal)temp_offset * 100);
            // A negative offset keeps its two's-complement bytes: -1.5 gives -150, which is sent
            // as 0xFF,0x6A.
            buff[3] = (byte)(((int)temp_offset) >> 8);
            buff[4] = (byte)((int)temp_offset);

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Command 0x3F. On a full match with status 0x01, the big-endian value in data bytes 4 and
        /// 5 is returned unscaled, whereas GetMiscParams divides its afe_temp by 100.
        /// </summary>
        public bool GetSensorAFEtemp(out UInt16 temp)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            temp = 0;
            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x3F;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    // For example, 0x0A,0x28 gives 2600.
                    temp = (ushort)(out_buff[8] * 256 + out_buff[9]);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Command 0x3D with the value times 100 in 16 bits. GetMiscParams reads sensitivity back
        /// as a signed 16-bit value divided by 100.
        /// </summary>
        public bool SetSensorOutFitSensitivity(float sensiticity)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x3D;
            // Scaled by 100 and truncated. For example, 0.75 gives 75, which is sent as 0x00,0x4B.
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            sensiticity = (int)((decimal)sensiticity * 100);
            buff[2] = (byte)(((int)sensiticity) >> 8);
            buff[3] = (byte)((int)sensiticity);

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Command 0x42 with the fixed byte 0x1C, followed by the threshold times 1000 in 16 bits.
        /// </summary>
        public bool SetMagThre(float mag_thre)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x42;
            buff[2] = 0x1C;
            // Scaled by 1000 and truncated, which matches the division by 1000 in GetMiscParams.
            // For example, 0.25 gives 250.
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            mag_thre = (int)((decimal)mag_thre * 1000);
            buff[3] = (byte)(((int)mag_thre) >> 8);
            buff[4] = (byte)((int)mag_thre);

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Command 0x43 with the fixed byte 0x1D and the value big-endian, unscaled, so 1000 goes
        /// out as 0x03,0xE8. GetMiscParams reports it back unchanged.
        /// </summary>
        public bool SetOverRange(UInt16 over_range)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x43;
            buff[2] = 0x1D;
            buff[3] = (byte)(over_range >> 8);
            buff[4] = (byte)(over_range);

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Command 0x34 with the fixed byte 0x67; GetMiscParams divides the same field by 10000
        /// when reading.
        /// </summary>
        public bool SetTempP1(float temp_p1)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x34;
            buff[2] = 0x67;
            // Scaled by 10000 into a 32-bit value, most significant byte first. For example,
            // 1.2345 gives 12345, which is sent as 0x00,0x00,0x30,0x39.
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            temp_p1 = (int)((decimal)temp_p1 * 10000);
            buff[3] = (byte)(((int)temp_p1) >> 24);
            buff[4] = (byte)(((int)temp_p1) >> 16);
            buff[5] = (byte)(((int)temp_p1) >> 8);
            buff[6] = (byte)((int)temp_p1);
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same encoding as SetTempP1, under command 0x35 with the fixed byte 0x47. The value is
        /// multiplied by 10000 and sent as 32 bits big-endian: -0.5 becomes -5000, sent as
        /// 0xFF,0xFF,0xEC,0x78.
        /// </summary>
        public bool SetTempP2(float temp_p2)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x35;
            buff[2] = 0x47;
            // Scaled as a decimal, so an input such as 0.59 gives 59 and not 58 from float rounding.
            temp_p2 = (int)((decimal)temp_p2 * 10000);
            buff[3] = (byte)(((int)temp_p2) >> 24);
            buff[4] = (byte)(((int)temp_p2) >> 16);
            buff[5] = (byte)(((int)temp_p2) >> 8);
            buff[6] = (byte)((int)temp_p2);

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Command 0x3E with 0xFF to enable or 0x00 to disable; success needs the full match and
        /// status 0x01.
        /// </summary>
        public bool LoadSensorParamEnable(bool en)
        {
            byte[] buff = new byte[8];

            byte[] out_buff = new byte[12];
            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x3E;
            if (en)
                buff[2] = 0xFF;
            else
                buff[2] = 0x00;

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sends 0xE0,0xF5 and expects eight records (96 bytes), with no status check. Values come
        /// from the five payload bytes of each record (offsets 7 to 11, 19 to 23 and so on), so
        /// several fields straddle two records. Only offsets up to 70 are decoded.
        /// </summary>
        public bool GetMiscParams(out SensorMiscParamsTypeDef misc_param)
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[96];

            misc_param = new SensorMiscParamsTypeDef();

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0xE0;
            buff[2] = 0xF5;

            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 96, 500) == 96)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id))
                {
                    // Read as unsigned and divided by 100, so 0x0A,0x28 gives 26.0.
                    misc_param.afe_temp_base = ((float)(out_buff[7] * 256 + out_buff[8]) / 100);
                    // Casting to Int16 before dividing makes the value signed: 0xFF,0x6A is -150
                    // and gives -1.5, matching what SetTempOffset sends.
                    misc_param.afe_temp_offset = ((float)(Int16)(out_buff[9] * 256 + out_buff[10]) / 100);
                    // Spans the last byte of record 0 and the first payload byte of record 1.
                    misc_param.distamce_offset = (Int16)(out_buff[11] * 256 + out_buff[19]);
                    // The four bytes form a signed int before the division, so a first byte of
                    // 0x80 or more gives a negative value; 0xFF,0xFF,0xEC,0x78 gives -0.5.
                    misc_param.temp_p1 = ((out_buff[20] << 24) | (out_buff[21] << 16) | (out_buff[22] << 8) | (out_buff[23])) / 10000f;
                    misc_param.temp_p2 = ((out_buff[31] << 24) | (out_buff[32] << 16) | (out_buff[33] << 8) | (out_buff[34])) / 10000f;
                    // temp_p3 uses the same byte layout but is divided by 100 instead of 10000.
                    misc_param.temp_p3 = ((out_buff[35] << 24) | (out_buff[43] << 16) | (out_buff[44] << 8) | (out_buff[45])) / 100f;
                    misc_param.phase_base = (ushort)(out_buff[46] * 256 + out_buff[47]);
                    misc_param.sensitivity = (Int16)(out_buff[55] * 256 + out_buff[56]) / 100f;
                    // Only 0xFF counts as selected; any other byte reads as false.
                    if (out_buff[57] == 0xFF)
                    {
                        misc_param.profile_sel = true;
                    }
                    else
                    {
                        misc_param.profile_sel = false;
                    }
                    misc_param.afe_temp = (float)(out_buff[58] * 256 + out_buff[59]) / 100;
                    misc_param.mag_thre = (float)(out_buff[67] * 256 + out_buff[68]) / 1000;
                    misc_param.over_range = (ushort)(out_buff[69] * 256 + out_buff[70]);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Command 0x18,0xF2 to the selected sensor; success needs the full match and status 0x01.
        /// The three settings methods after it perform the same check and differ only in their two
        /// command bytes.
        /// </summary>
        public bool SaveuserSetting()
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x18;
            buff[2] = 0xF2;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Command 0x17,0xF4, with the same match and status check as SaveuserSetting.
        /// </summary>
        public bool RestoreuserSetting()
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x17;
            buff[2] = 0xF4;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Command 0x33,0xFD, with the same match and status check as SaveuserSetting.
        /// </summary>
        public bool SavefactorySetting()
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x33;
            buff[2] = 0xFD;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Command 0x16,0xF3, addressed to the selected sensor alone, unlike the broadcast
        /// RestoreCANFactorySetting.
        /// </summary>
        public bool RestorefactorySetting()
        {
            byte[] buff = new byte[8];
            byte[] out_buff = new byte[12];

            buff[0] = (byte)(Select_sensor_device_info.sensor_id << 4);
            buff[1] = 0x16;
            buff[2] = 0xF3;
            CanWriteData(buff, 0, 8);
            if (CanReadData(out_buff, 0, 12, 500) == 12)
            {
                UInt32 frame_id = (out_buff[0] & 0x04) == 0 ? (UInt32)(((out_buff[2] >> 5) | ((uint)out_buff[3]) << 3) & 0x7FF) :
                                  (UInt32)((out_buff[0] >> 3) | ((uint)out_buff[1] << 5) | ((uint)out_buff[2] << 13) | ((uint)out_buff[3] << 21));
                if (((out_buff[4] >> 4) == Select_sensor_device_info.sensor_id)
                   && ((out_buff[0] & 0x04) == CANFrameTypeDefToByte(Select_sensor_device_info.frame_type))
                   && (frame_id == Select_sensor_device_info.frame_id)
                   && (out_buff[7] == 0x01))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
