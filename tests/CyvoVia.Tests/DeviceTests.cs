/*
 * Drives the sensor and motor device classes through TestTransport, whose Answer function turns
 * each recorded write into a reply and whose Push feeds received data. Tests that stream data
 * register the class itself as an observer, so every notified sample lands in events and is
 * checked by its distance. MotoFrame wraps a payload in the motor framing. Concat joins byte
 * arrays so several frames arrive in one receive event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Utils;
using Xunit;

namespace CyvoVia.Tests
{
    public class DeviceTests : InterfaceObserver
    {
        /// <summary>
        /// Expected first write of a UART connect; Written[0] must equal it byte for byte.
        /// </summary>
        static readonly byte[] StopSampleCmd = { 0x0A, 0x30, 0x01, 0, 0, 0, 0, 0, 0xBC, 0x6F };
        List<ISubjectEventArgs> events = new List<ISubjectEventArgs>();

        /// <summary>
        /// Notifications arrive within Push, so the asserts right after a Push already see them.
        /// </summary>
        public void newEventHandler(ISubjectEventArgs e) { events.Add(e); }

        /// <summary>A UART sensor built as TransportConfig builds it, answering StopSample.</summary>
        static Tof16xuart_device_Class UartSensor(TestTransport t)
        {
            // The CRCClass given to the Unpack is what lets a reply with a flipped last byte be
            // refused in the CRC test.
            Unpack unpack = new Unpack();
            unpack.setCRCObject(new CRCClass());
            Tof16xuart_device_Class dev = new Tof16xuart_device_Class("16xuart_device");
            dev.setTransportObj(t);
            dev.setUnpackObj(unpack);
            return dev;
        }

        [Fact]
        public void UartConnectProbesTwiceAndStreamedSampleReachesObserver()
        {
            // Only writes whose second byte is 0x30, as in StopSampleCmd, get a reply with payload
            // 0x01; everything else goes unanswered.
            TestTransport t = new TestTransport { Answer = w => w[1] == 0x30 ? TestTransport.UartReply(0x01) : null };
            Tof16xuart_device_Class dev = UartSensor(t);
            Assert.True(dev.connect());
            // connect writes twice before it reports success.
            Assert.Equal(2, t.Written.Count);
            Assert.Equal(StopSampleCmd, t.Written[0]);

            dev.addObserver(this, ISubjectEvent.ISubject_Event_DataRecvd);
            dev.setEnableNotify(true);
            byte[] frame = TestTransport.UartReply(TestTransport.Sample(1234));
            // The frame is cut after 6 bytes and pushed in two receive events, so no sample may be
            // reported until the second part completes it.
            t.Push(new ArraySegment<byte>(frame, 0, 6).ToArray());
            t.Push(new ArraySegment<byte>(frame, 6, frame.Length - 6).ToArray());
            ISubjectEventArgs e = Assert.Single(events);
            Assert.Equal(1, e.rid);
            // Sample(1234) comes out as 1.234, millimetres over 1000, compared to 3 decimals.
            Assert.Equal(1.234f, ((Tof16xcan_device_class.SampleDataTypeDef)e.data).distance, 3);

            // One receive event with a stray byte and two frames gives both samples at once.
            t.Push(Concat(new byte[] { 0x55 }, TestTransport.UartReply(TestTransport.Sample(1500)), TestTransport.UartReply(TestTransport.Sample(1600))));
            // The stray 0x55 is skipped, and both frames in the one push give samples after the
            // earlier 1.234.
            Assert.Equal(new[] { 1.234f, 1.5f, 1.6f }, events.Select(x => ((Tof16xcan_device_class.SampleDataTypeDef)x.data).distance));
        }

        [Fact]
        public void UartConnectFailsWithoutAnswerAndReplyWithWrongCrcIsRefused()
        {
            TestTransport t = new TestTransport();
            // With no Answer set nothing comes back, so connect reports false.
            Assert.False(UartSensor(t).connect());

            byte[] bad = TestTransport.UartReply(TestTransport.Sample(1000));
            // Flipping every bit of the last byte keeps the frame's length but makes its check
            // fail.
            bad[bad.Length - 1] ^= 0xFF;
            t = new TestTransport { Answer = w => w[1] == 0x30 ? TestTransport.UartReply(0x01) : w[1] == 0x22 ? bad : null };
            Tof16xuart_device_Class dev = UartSensor(t);
            Assert.True(dev.connect());
            Tof16xcan_device_class.SampleDataTypeDef data;
            // connect still succeeds because the 0x30 probe gets a good reply; only the corrupted
            // reply to 0x22 writes is refused.
            Assert.False(dev.SingleShot(out data));
        }

        [Fact]
        public void CanSearchFillsDeviceListFromReplies()
        {
            TestTransport t = new TestTransport();
            // Only a write starting 0xF0 0xFF is answered, with two CAN records in one reply.
            t.Answer = w => w[0] == 0xF0 && w[1] == 0xFF
                ? Concat(TestTransport.CanRecord(0x123, 0x30, 0xFF, 0, 0x01), TestTransport.CanRecord(0x745, 0x70, 0xFF, 0, 0x01))
                : null;
            t.connect();
            Tof16xcan_device_class dev = new Tof16xcan_device_class("16xcan_device");
            dev.setTransportObj(t);
            Assert.Equal(2, dev.Search_CAN_Connect_Sensor());
            // The sensor id is the high nibble of the byte after the frame id: 0x30 gives 3, 0x70
            // gives 7.
            Assert.Equal(3, dev.Select_sensor_device_list_info[0].sensor_id);
            Assert.Equal(0x123u, dev.Select_sensor_device_list_info[0].frame_id);
            Assert.Equal(7, dev.Select_sensor_device_list_info[1].sensor_id);
            Assert.Equal(0x745u, dev.Select_sensor_device_list_info[1].frame_id);
            Assert.Equal(Tof16xcan_device_class.CANFrameTypeDef.STANDARD_FRAME, dev.Select_sensor_device_list_info[1].frame_type);
        }

        [Fact]
        public void CanStreamTakesEveryPairOfTheSelectedSensorOnceAfterASecondConnect()
        {
            const uint fid = 0x123;
            TestTransport t = new TestTransport { Answer = w => w[1] == 0x30 ? TestTransport.CanRecord(fid, 0x20, 0x30, 0, 0x01) : null };
            Tof16xcan_device_class dev = new Tof16xcan_device_class("16xcan_device");
            dev.setTransportObj(t);
            dev.Select_sensor_device_info.sensor_id = 2;
            dev.Select_sensor_device_info.frame_id = fid;
            // Selected sensor 2 on frame id 0x123; the 0x30 probe is answered by a record from
            // that sensor.
            Assert.True(dev.connect());
            Assert.True(dev.connect());   // as the transport's Opened event does
            dev.addObserver(this, ISubjectEvent.ISubject_Event_DataRecvd);
            dev.setEnableNotify(true);

            // Each sample takes two records: index id<<4 carries the distance high byte first,
            // such as 1234 as 0x04 0xD2, and index (id<<4)|1 follows.
            Func<int, int, byte[]> pair = (id, mm) => Concat(
                TestTransport.CanRecord(fid, (byte)(id << 4), 0x24, 0, (byte)(mm >> 8), (byte)mm, 0x01, 0xF4, 2),
                TestTransport.CanRecord(fid, (byte)((id << 4) | 1), 0x24, 0, 30, 0, 5));
            // Sensor 1's pair must be ignored, and each of sensor 2's pairs reported exactly once
            // even after the double connect.
            t.Push(Concat(pair(1, 1000), pair(2, 1234), pair(2, 1300)));
            Assert.Equal(new[] { 1.234f, 1.3f }, events.Select(x => ((Tof16xcan_device_class.SampleDataTypeDef)x.data).distance));
        }

        [Fact]
        public void CanFactoryRestoreFindsTheSelectedSensorAmongTheBroadcastReplies()
        {
            // Only writes with 0xF0 first and 0xA0 at index 3 are answered, with replies from
            // sensors 1 and 2 on different frame ids.
            TestTransport t = new TestTransport { Answer = w => w[0] == 0xF0 && w[3] == 0xA0
                ? Concat(TestTransport.CanRecord(0x101, 0x10, 0xFF, 0, 0x01), TestTransport.CanRecord(0x202, 0x20, 0xFF, 0, 0x01))
                : null };
            t.connect();
            Tof16xcan_device_class dev = new Tof16xcan_device_class("16xcan_device");
            dev.setTransportObj(t);
            dev.Select_sensor_device_info.sensor_id = 2;
            dev.Select_sensor_device_info.frame_id = 0x202;
            // Succeeds because the reply from sensor 2 at 0x202, the selected one, is among the
            // replies.
            Assert.True(dev.RestoreCANFactorySetting());
        }

        [Fact]
        public void DecimalSettingsAreSentAsTyped()
        {
            TestTransport t = new TestTransport { Answer = w => w[1] == 0x30 ? TestTransport.UartReply(0x01) : null };
            Assert.True(UartSensor(t).connect());
            // 0.59f is held slightly below 0.59, so this checks that the byte sent is 59, as
            // typed, and not 58.
            UartSensor(t).SetSensorOutFitSensitivity(0.59f);
            Assert.Equal(new byte[] { 0x3D, 0xAA, 0, 59 }, t.Written.Last().Skip(1).Take(4));

            Tof16xcan_device_class can = new Tof16xcan_device_class("16xcan_device");
            can.setTransportObj(t);
            can.SetSensorOutFitSensitivity(0.59f);
            // The CAN form of the same setting has one byte fewer before the value.
            Assert.Equal(new byte[] { 0x3D, 0, 59 }, t.Written.Last().Skip(1).Take(3));
        }

        [Fact]
        public void CanTransportReadNeverReturnsMoreThanAskedFor()
        {
            CANTransportClass can = new CANTransportClass("CAN");
            // bConnect is protected, so reflection sets it to make read work without opening a
            // device.
            typeof(AbstractTransportClass).GetField("bConnect", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(can, true);
            TestUi.Get<RingBufferManager>(can, "R_FIFO").WriteBuffer(new byte[24], 0, 24);
            // With timeout 0 it returns at once: 12 of the 24 bytes are taken and 12 stay in the
            // FIFO.
            Assert.Equal(12, can.read(new byte[12], 0, 12, 0));
            Assert.Equal(12, can.getInFIFO());
        }

        [Fact]
        public void MotoRunSyncFailsWhenTheMotorStopsAnsweringOrOutlastsTheTimeout()
        {
            int state = 0;
            bool answers = true;
            // Replies echo bytes 3 and 5 of the write and carry state; writes with 2 at index 5
            // are answered even when answers is false.
            TestTransport t = new TestTransport { Answer = w => w[5] == 2 || answers ? MotoFrame(w[3], 0, w[5], (byte)state, 0, 0, 0) : null };
            t.connect();
            Moto_device moto = new Moto_device("");
            moto.setTransportObj(t);
            // Runs motoRunSync on a task and gives up after 5 s, so a hang yields null and fails
            // the assert instead of blocking the test run.
            Func<int, bool?> run = timeout =>
            {
                Task<bool> r = Task.Run(() => moto.motoRunSync(1, MOTO_DIR.MOTO_DIR_UP, 100, timeout));
                return r.Wait(5000) ? r.Result : (bool?)null;
            };
            Assert.True(run(0));
            state = 5;
            // With state 5, the run under a 300 ms timeout fails.
            Assert.False(run(300));
            answers = false;
            // With only writes whose index 5 is 2 still answered, the run fails.
            Assert.False(run(0));
        }

        [Fact]
        public void MotoConnectChecksDeviceIdThroughFraming()
        {
            foreach (ushort id in new ushort[] { 21047, 1234 })
            {
                // The reply carries the id low byte first, so 1234 goes out as 0xD2 0x04.
                TestTransport t = new TestTransport { Answer = w => MotoFrame(w[3], 0, w[5], (byte)id, (byte)(id >> 8)) };
                Moto_device moto = new Moto_device("");
                moto.setTransportObj(t);
                // connect succeeds only for id 21047.
                Assert.Equal(id == 21047, moto.connect());
                // The first write starts with the F6 6F header, length 3 and payload 0 0 1.
                Assert.Equal(new byte[] { 0xF6, 0x6F, 3, 0, 0, 1 }, new ArraySegment<byte>(t.Written[0], 0, 6).ToArray());
            }
        }

        internal static byte[] MotoFrame(params byte[] payload)
        {
            // The CRC covers only the payload and is appended low byte first.
            ushort crc = CRC16Util.CRC16_CCITT_Cal(payload, 0, payload.Length);
            // The frame is F6 6F, length, payload, CRC, then 6F F6, so a 3-byte payload gives 10
            // bytes.
            return Concat(new byte[] { 0xF6, 0x6F, (byte)payload.Length }, payload, new byte[] { (byte)crc, (byte)(crc >> 8), 0x6F, 0xF6 });
        }

        static byte[] Concat(params byte[][] parts)
        {
            List<byte> all = new List<byte>();
            foreach (byte[] p in parts) all.AddRange(p);
            return all.ToArray();
        }
    }
}
