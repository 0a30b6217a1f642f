/*
 * Runs MainForm on the test thread against a TestTransport placed in SharedObjects, then drives
 * its buttons and reads its controls by name. SharedObjects is a singleton, so the constructor
 * snapshots it. Dispose copies every public field back and restores the UI culture, so each test
 * starts from the same state. The collection attribute keeps these tests from running in parallel
 * with others that share it. Pump waits for work that goes through the message loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static CyvoVia.Tof16xcan_device_class;

namespace CyvoVia.Tests
{
    /// <summary>
    /// MainForm as TransportConfig hands it a device, with a test transport answering like a
    /// sensor. Message boxes are modal, so a WinForms timer closes them and records their text.
    /// </summary>
    [Collection("SharedObjects")]
    public class MainFormTests : IDisposable
    {
        SharedObjects global = SharedObjects.getInstance();
        /// <summary>
        /// MemberwiseClone is protected, so it is called through reflection; the copy is shallow,
        /// so objects its fields point to stay shared with the live instance.
        /// </summary>
        SharedObjects saved = (SharedObjects)typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SharedObjects.getInstance(), null);
        CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
        List<string> notes = new List<string>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so it still fires inside a modal box's own
        /// message loop while the test code is blocked.
        /// </summary>
        System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };
        MainForm form;

        public MainFormTests()
        {
            closer.Tick += (s, e) =>
            {
                // Boxes are matched by type name and their text is read from a private field, so
                // the closer needs no reference to that form type.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    notes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                    f.Close();
                }
            };
            closer.Start();
            global.isconnect = false;
            global.issample = false;
            // The form's title must end with this port name, as one test checks.
            global.assign_port = "TEST";
        }

        public void Dispose()
        {
            if (form != null && !form.IsDisposed) form.Close();
            closer.Dispose();
            // Only public instance fields are restored; properties and private state keep whatever
            // the test left.
            foreach (FieldInfo fi in typeof(SharedObjects).GetFields(BindingFlags.Public | BindingFlags.Instance))
                fi.SetValue(global, fi.GetValue(saved));
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        static void Pump(Func<bool> done)
        {
            // Runs at most 200 rounds of 10 ms, about 2 s, then returns even if done is still
            // false, leaving the caller's assert to report the failure.
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Searches nested containers and takes the first match; a missing name throws.
        /// </summary>
        T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>A UART sensor built as TransportConfig's manual connect builds it.</summary>
        TestTransport Uart(Func<byte[], byte[]> answer)
        {
            TestTransport t = new TestTransport();
            // The 0x30 probe always gets a good reply so connect succeeds; every other write is
            // left to answer.
            t.Answer = w => w[1] == 0x30 ? TestTransport.UartReply(0x01) : answer(w);
            Unpack unpack = new Unpack();
            unpack.setCRCObject(new CRCClass());
            global.transportObj = t;
            global.isuartObj = true;
            global.uartdevObj = new Tof16xuart_device_Class("16xuart_device");
            global.uartdevObj.setTransportObj(t);
            global.uartdevObj.setUnpackObj(unpack);
            return t;
        }

        void Open()
        {
            form = new MainForm();
            form.Show();
            // Lets Load and anything it queued run, so the connection is made before the asserts.
            Application.DoEvents();
        }

        [Fact]
        public void ContinuousSamplesReachTheListAndTheStatistics()
        {
            // Caps the kept samples at 100, so the 105 pushed below overflow it by 5.
            global.Sample_Number = SharedObjects.sample_numbers_enum_t.NO_100;
            TestTransport t = Uart(w => null);
            Open();
            Assert.True(global.isconnect);
            Find<RadioButton>("rb_continuous").Checked = true;
            Find<Button>("bt_start").PerformClick();
            Assert.True(global.issample);
            // Starting continuous mode sends a write with 0x24 as its second byte.
            Assert.Equal(0x24, t.Written.Last()[1]);

            // Pushed from another thread, as the serial port's receive thread does.
            for (int i = 0; i < 105; i++)
            {
                int mm = 1000 + i;
                // Each push runs on a new thread that is joined before the next, which keeps the
                // order while the form must marshal its updates to the UI thread.
                Thread rx = new Thread(() => t.Push(TestTransport.UartReply(TestTransport.Sample(mm))));
                rx.Start();
                rx.Join();
            }
            ListBox list = Find<ListBox>("lb_samples");
            // Waits for the last sample, 1104, shown as 1.104 metres.
            Pump(() => Find<TextBox>("tb_distance").Text == "1.104");
            Assert.Equal(100, list.Items.Count);
            // Newest first: the list holds 1104 down to 1005, with the oldest five, 1000 to 1004,
            // dropped.
            Assert.Equal(1104, list.Items[0]);
            Assert.Equal(1005, list.Items[99]);
            Assert.Equal("100", Find<TextBox>("tb_count").Text);
            Assert.Equal("1104", Find<TextBox>("tb_max").Text);
            Assert.Equal("1005", Find<TextBox>("tb_min").Text);
            // The mean of 1005 to 1104 is (1005+1104)/2 = 1054.5, formatted with the current
            // culture.
            Assert.Equal(1054.5.ToString("0.00"), Find<TextBox>("tb_average").Text);
            // For 100 consecutive integers the n-1 standard deviation is sqrt(n(n+1)/12) =
            // sqrt(841.67), about 29.01.
            Assert.Equal(Math.Sqrt(100 * 101 / 12.0).ToString("0.00"), Find<TextBox>("tb_stddev").Text);
            Assert.Equal("30", Find<TextBox>("tb_ambient").Text);
            Assert.Equal("5", Find<TextBox>("tb_accuracy").Text);

            Find<Button>("bt_start").PerformClick();
            Assert.False(global.issample);
            // Stopping sends a write with 0x30 second, the same as connect's probe.
            Assert.Equal(0x30, t.Written.Last()[1]);
            form.Close();
            Assert.False(global.isconnect);
            Assert.Empty(notes);
        }

        [Fact]
        public void LostSensorEndsSamplingAndStartingAgainDoesNotThrow()
        {
            TestTransport t = Uart(w => null);
            Open();
            Find<RadioButton>("rb_continuous").Checked = true;
            Find<Button>("bt_start").PerformClick();
            // The transport is lost mid-sampling, and the form has to end sampling on its own.
            t.Lose();
            Pump(() => !global.issample);
            Assert.False(global.issample);
            // Starting again must show the disconnect note instead of throwing.
            Find<Button>("bt_start").PerformClick();
            Pump(() => notes.Count > 0);
            Assert.Equal(global.getLocalizationString("KEY_MAIN_NOTE_DISCONNECT"), notes[0]);
        }

        [Fact]
        public void SingleShotShowsItsDistanceAndTheSensorInfoIsRead()
        {
            // A 0xB0 byte, then 16 bytes 1 to 16 for the id, then five bytes that become the
            // version text.
            byte[] info = new byte[] { 0xB0 }.Concat(Enumerable.Range(1, 16).Select(i => (byte)i)).Concat(new byte[] { 21, 3, 5, 1, 2 }).ToArray();
            TestTransport t = Uart(w => w[1] == 0x22 ? TestTransport.UartReply(TestTransport.Sample(1234))
                                      : w[1] == 0x2E ? TestTransport.UartReply(info) : null);
            Open();
            Assert.EndsWith("TEST", form.Text);
            Assert.StartsWith("0x01 0x02 ", Find<TextBox>("tb_uuid").Text);
            Assert.Equal("2021-3-5  V1.2", Find<TextBox>("tb_version").Text);
            // The CAN parameter group is hidden for a UART sensor.
            Assert.False(Find<GroupBox>("gb_canparam").Visible);

            Find<Button>("bt_start").PerformClick();
            Assert.Equal("1.234", Find<TextBox>("tb_distance").Text);
            Assert.Equal(1234, Find<ListBox>("lb_samples").Items[0]);
            // A single shot fills the distance and the list but leaves sampling off.
            Assert.False(global.issample);
            Assert.Empty(notes);
        }

        [Fact]
        public void CanParameterReadFillsTheControlsAndABadFrameIdSendsNothing()
        {
            const uint fid = 0x123;
            const byte id = 2;
            TestTransport t = new TestTransport();
            // Three F7 records with indexes id<<4, +1 and +2 answer the parameter read; their
            // fields fill the controls checked below.
            t.Answer = w =>
                w[1] == 0x30 ? TestTransport.CanRecord(fid, (byte)(id << 4), 0x30, 0, 0x01)
                : w[1] == 0xF7 ? TestTransport.CanRecord(fid, (byte)(id << 4), 0xF7, 0, 0x00, 0xFF, 0x00, 5, 0x00)
                    .Concat(TestTransport.CanRecord(fid, (byte)((id << 4) | 1), 0xF7, 0, 0x00, 0x27, 0x10, 0x00, 0x00))
                    .Concat(TestTransport.CanRecord(fid, (byte)((id << 4) | 2), 0xF7, 0, 0x01, 0x23, 4)).ToArray()
                : null;
            // As TransportConfig's CAN connect after CANDeviceList confirmed a sensor.
            global.transportObj = t;
            global.isuartObj = false;
            global.candevObj = new Tof16xcan_device_class("16xcan_device");
            global.candevObj.setTransportObj(t);
            global.candevObj.Select_sensor_device_info.sensor_id = id;
            global.candevObj.Select_sensor_device_info.frame_type = CANFrameTypeDef.STANDARD_FRAME;
            global.candevObj.Select_sensor_device_info.frame_id = fid;
            Open();
            Assert.True(global.isconnect);
            // Ids are shown in hex with a 0x prefix.
            Assert.Equal("0x2", Find<TextBox>("tb_sensorid").Text);
            Assert.Equal("0x123", Find<TextBox>("tb_frameid").Text);

            Find<Button>("bt_readcanparam").PerformClick();
            Assert.Equal(0, Find<ComboBox>("cb_canframetype").SelectedIndex);
            Assert.Equal("0x123", Find<TextBox>("tb_canframeid").Text);
            Assert.True(Find<CheckBox>("ck_terminalres").Checked);
            Assert.False(Find<CheckBox>("ck_startsample").Checked);
            Assert.Equal("5", Find<TextBox>("tb_preheat").Text);
            // 0x27 0x10 read high byte first is 0x2710 = 10000.
            Assert.Equal("10000", Find<TextBox>("tb_timeout").Text);
            Assert.Equal("4", Find<TextBox>("tb_freqdiv").Text);
            Assert.Empty(notes);

            // An unparsable hex id must be rejected before any write: the write count stays the
            // same and only the input error note shows.
            Find<TextBox>("tb_canframeid").Text = "0xZZ";
            int written = t.Written.Count;
            Find<Button>("bt_setcanframeid").PerformClick();
            Assert.Equal(written, t.Written.Count);
            Assert.Equal(new[] { global.getLocalizationString("KEY_MAIN_NOTE_INPUT_ERROR") }, notes);
        }
    }
}
