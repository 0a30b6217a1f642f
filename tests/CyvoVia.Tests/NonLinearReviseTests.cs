/*
 * Tests the nonlinear correction window without showing it, in two groups. The first calls the
 * correction rules directly: median and average filters, smoothing and the interpolated offset
 * table. The second drives the form's private handlers and thread methods through reflection. It
 * sets private fields first, such as the connection flags, the hub device objects and the close
 * flags, so that each handler takes the branch under test. Dialogs raised by handlers are
 * collected through TestUi.WhileModal rather than shown, and serial traffic goes to a
 * TestTransport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CyvoVia.Tests
{
    /// <summary>非线性校正窗口：校正所依的修正规则，及窗口控件的创建与事件连接（只构造不显示，Load 不运行，不弹对话框）。</summary>
    public class NonLinearReviseTests
    {
        /// <summary>
        /// Instance members of any visibility, so private handlers and fields of the form can be
        /// reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Walks up the base types until one declares the method, so inherited protected members
        /// such as OnClick can be invoked. It rethrows the inner exception so a test sees the
        /// handler's own exception rather than the reflection wrapper.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            Type t = o.GetType();
            while (t.GetMethod(name, Any) == null) t = t.BaseType;
            try { return t.GetMethod(name, Any).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>
        /// Looks only at the runtime type, so a private field declared in a base class would not be
        /// found.
        /// </summary>
        static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }

        static void Set(object o, string name, object value) { o.GetType().GetField(name, Any).SetValue(o, value); }

        [Fact]
        public void MedianFilterTakesMiddleOrUpperMiddleAndKeepsSource()
        {
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // Sorted, odd is 1,3,5 and its middle is 3. Sorted, even is 1,2,3,4, and the upper
                // of its two middles (index 2) is also 3.
                ushort[] odd = { 5, 1, 3 }, even = { 4, 1, 3, 2 };
                Assert.Equal(3, f.Median_Filter(odd, 3));
                Assert.Equal(3, f.Median_Filter(even, 4));
                // The filter must sort a copy, because the caller's array keeps its original
                // order.
                Assert.Equal(new ushort[] { 5, 1, 3 }, odd);
            }
        }

        [Fact]
        public void AverageFilterFillsOnlyZerosFromTheirNeighbours()
        {
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // Trace with window 3: index 1 averages 4 and 6 to 5. Index 3 averages 6 with the
                // still-zero index 4 to 3, so neighbours come from the unfilled input. The
                // trailing zero gets 5, half of 10. Nonzero entries are untouched.
                sbyte[] table = { 4, 0, 6, 0, 0, 10, 0 };
                Assert.Equal(new sbyte[] { 4, 5, 6, 3, 5, 10, 5 }, f.Average_Filter(table, 7, 3));
                // A length of 2, shorter than the window of 3, yields an empty array rather than a
                // partial one.
                Assert.Empty(f.Average_Filter(table, 2, 3));
            }
        }

        [Fact]
        public void SmoothDataFillsLeadingZerosAndPullsJumpsWithinTwo()
        {
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // Leading zeros are filled by halving back from the first value, 8 giving 4, 2, 1.
                // Rises are capped at 2 per step: 20 after 10 becomes 12, and 30 after 12 becomes
                // 14. The zero after the first nonzero value stays 0.
                sbyte[] spikes = { 0, 0, 0, 8, 10, 20, 12, 30, 0 };
                Assert.Equal(new sbyte[] { 1, 2, 4, 8, 10, 12, 12, 14, 0 }, (sbyte[])Call(f, "SmoothData", spikes, 9));
                // The source array is left unchanged, so smoothing works on a copy.
                Assert.Equal(20, spikes[5]);
                // A fall from 10 to 2 becomes 10, the previous value, not 8, so falls are not
                // limited the same way as rises.
                Assert.Equal(new sbyte[] { 10, 10, 12, 12 }, (sbyte[])Call(f, "SmoothData", new sbyte[] { 10, 2, 12, 12 }, 4));
                // An all-zero input has nothing to halve from and comes back all zero.
                Assert.Equal(new sbyte[3], (sbyte[])Call(f, "SmoothData", new sbyte[3], 3));
            }
        }

        [Fact]
        public void ResiveTableOffsetInterpolatesUpTo5200AndIsZeroBeyondOrForOtherTypes()
        {
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // Wraps the private method so each case reads as real position and type to offset.
                Func<int, int, short> offset = (real, type) => (short)Call(f, "ResiveTableOffset", (ushort)real, (byte)type);
                Assert.Equal(0, offset(0, 2));
                Assert.Equal(51, offset(1234, 3));    // 50 + (54 - 50) * 0.3
                Assert.Equal(-52, offset(5199, 2));   // -52 + (-53 + 52) * 0.9, cut toward 0
                // At 5200, the last position with an entry, the types give -53, -43 and 8. Past it
                // the offset is always 0.
                Assert.Equal(-53, offset(5200, 2));
                Assert.Equal(-43, offset(5200, 3));
                Assert.Equal(8, offset(5200, 4));
                Assert.Equal(0, offset(5201, 4));
                Assert.Equal(0, offset(2500, 1));     // 166: no offsets
                Assert.Equal(0, offset(2500, 0));
                Assert.Equal(0, offset(2500, 5));
            }
        }

        [Fact]
        public void StartButtonsFollowTheRemainingHubAndStayLockedWhileTheRailResets()
        {
            // Both hubs are marked connected with fake transports, and Switch_Com starts at 1, so
            // the first connect click acts on hub 1.
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // Hub 2 connected, then hub 1: hub 1's sweeps enable the buttons.
                foreach (string hub in new[] { "uartdevObj1", "uartdevObj2" })
                {
                    Tof16xuart_device_Class dev = new Tof16xuart_device_Class(hub);
                    dev.setTransportObj(new TestTransport());
                    Set(f, hub, dev);
                }
                Set(f, "port1isconnect", true);
                Set(f, "port2isconnect", true);
                Set(f, "Switch_Com", (byte)1);

                // Hub 1 is disconnected, so only hub 2 remains and its scan-done sweep enables
                // both start buttons.
                Call(f, "bt_sensorconnect1_Click", null, EventArgs.Empty);
                Call(f, "updateScanDoneInDelegate", (byte)2);
                Assert.True(Get<Button>(f, "bt_startrevise").Enabled);
                Assert.True(Get<Button>(f, "bt_starttest").Enabled);

                // A sensor found by hub 1's scan thread just before the disconnect.
                Call(f, "updateStatusWordInDelegate1", (byte)1, (byte)0, "连接");
                Assert.Empty(Get<ComboBox>(f, "cb_deviceList").Items);
                Assert.Equal("0", Get<TextBox>(f, "tb_connect1sensornumb").Text);

                // A reset locks the buttons; hub 2's next sweep does not unlock them.
                Call(f, "bt_motoreset_Click", null, EventArgs.Empty);
                Call(f, "updateScanDoneInDelegate", (byte)2);
                Assert.False(Get<Button>(f, "bt_startrevise").Enabled);
                // Raises the reset close flag before the form is disposed.
                Set(f, "isclosethreset", true);
            }
        }

        [Fact]
        public void RunAndTestRefuseSettingsThatDoNotFitOrEndPastTheRail()
        {
            TestUi.ScratchDir();
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // Marks the motor and hub 1 as connected, so both clicks get past their connection
                // checks to the settings validation.
                Set(f, "motoisconnct", true);
                Set(f, "port1isconnect", true);
                Func<string, string, string, List<string>> start = (pos, run, step) =>
                {
                    Get<TextBox>(f, "tb_motostartpos").Text = pos;
                    Get<TextBox>(f, "tb_motorundistance").Text = run;
                    Get<TextBox>(f, "tb_distep").Text = step;
                    // Returns the texts of the message boxes raised by both clicks.
                    return TestUi.WhileModal(() =>
                    {
                        Call(f, "bt_startrevise_Click", null, EventArgs.Empty);
                        Call(f, "bt_starttest_Click", null, EventArgs.Empty);
                    });
                };
                // A step of 300 exceeds the byte range of 0 to 255, so each button refuses once.
                Assert.Equal(2, start("50", "200", "300").Count);                 // step does not fit a byte
                // 95 cm in steps of 10 rounds up to 10 steps, so a start of 401 ends at 501. Both
                // refusals cite the rail length.
                Assert.Equal(2, start("401", "95", "10").Count(n => n.Contains("导轨长度")));   // 10 steps of 10 cm end at 501 cm
                // The refusals must leave neither the revising nor the testing flag set.
                Assert.False(Get<bool>(f, "isrevising"));
                Assert.False(Get<bool>(f, "istesting"));
            }
        }

        [Fact]
        public void RecordFileTakesTheLengthOfItsOwnRun()
        {
            TestUi.ScratchDir();
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // A finished record from an earlier two-point run, with every per-point array of
                // length 2.
                SensorData[] record = Get<SensorData[]>(f, "recorddata1");
                record[0] = new SensorData
                {
                    portid = 1, resiveresult = true, sensordevno = "S1",
                    value_real = new ushort[] { 1500, 1600 }, value_message = new ushort[2], value_deviation = new sbyte[2],
                    value_test_message = new ushort[2], value_test_deviation = new short[2]
                };
                Set(f, "moto_step", 5u);   // a later run with more points
                Set(f, "isrecording", true);
                Call(f, "RecordThreadMethod");
                // 3 lines means one line beyond the 2 points of value_real, so the row count
                // follows the record's own arrays and not moto_step.
                Assert.Equal(3, System.IO.File.ReadAllLines(System.IO.Path.Combine("Record", "S1.csv")).Length);
            }
        }

        [Fact]
        public void StopWhileHomingSendsNoMoveToTheStartPosition()
        {
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // A motor that acknowledges every command and reports itself stopped.
                TestTransport t = new TestTransport { Answer = w => DeviceTests.MotoFrame(w[3], 0, w[5], 0, 0, 0, 0) };
                t.connect();
                Get<Moto_device>(f, "motodevObj").setTransportObj(t);
                // Setting the close flag before the call makes the method see the stop during
                // homing. It runs synchronously on the test thread.
                Set(f, "isclosethrevise", true);
                Call(f, "ReviseThreadMethod");
                Set(f, "isclosethtest", true);
                Call(f, "TestThreadMethod");
                // Each thread method writes exactly one frame, both with 7 at index 5, and neither
                // writes a move to the start position.
                Assert.Equal(new byte[] { 7, 7 }, t.Written.Select(w => w[5]));
            }
        }

        [Fact]
        public void WindowBuildsItsChannelBoxesTableAndWiresItsHandlers()
        {
            using (NonLinearRevise f = new NonLinearRevise())
            {
                // Each per-channel array must hold 8 distinct, non-null controls, so no channel is
                // left unbuilt or shared.
                foreach (string name in new[] { "dev1no_array", "ver1no_array", "dev2no_array", "ver2no_array", "gb1_array", "gb2_array" })
                {
                    Control[] boxes = Get<Control[]>(f, name);
                    Assert.Equal(8, boxes.Distinct().Count(c => c != null));
                }
                // Channel 8 of hub 2 sits inside its own group box, which checks the parent wiring
                // of the last element.
                Assert.Same(Get<GroupBox>(f, "gb_dev2_8"), Get<TextBox>(f, "tb_devno2_8").Parent);
                Assert.Equal(6, Get<ListView>(f, "lv_devdeviatetable").Columns.Count);
                Assert.Equal(new object[] { "115200", "921600" }, Get<ComboBox>(f, "cb_motobaudrate").Items.Cast<object>());

                RichTextBox output = Get<RichTextBox>(f, "rtb_outputinfo");
                output.Text = "端口断开!";
                // Fires the button's click event as a user click would, so the clear handler
                // empties the output box.
                Call(Get<Button>(f, "bt_clearoutputinfo"), "OnClick", EventArgs.Empty);
                Assert.Equal("", output.Text);

                // Letters are swallowed by the numeric-only key handler, while digits pass
                // through.
                KeyPressEventArgs letter = new KeyPressEventArgs('a'), digit = new KeyPressEventArgs('5');
                Call(Get<TextBox>(f, "tb_distep"), "OnKeyPress", letter);
                Call(Get<TextBox>(f, "tb_motorundistance"), "OnKeyPress", digit);
                Assert.True(letter.Handled);
                Assert.False(digit.Handled);

                // The table's columns have fixed widths: any width change is cancelled.
                ColumnWidthChangingEventArgs widen = new ColumnWidthChangingEventArgs(1, 200);
                Call(Get<ListView>(f, "lv_devdeviatetable"), "OnColumnWidthChanging", widen);
                Assert.True(widen.Cancel);

                Timer blink = Get<Timer>(f, "connectstatus_timer");
                Assert.Equal(1000, blink.Interval);
                // One tick advances the blink counter from 0 to 1.
                Call(blink, "OnTick", EventArgs.Empty);
                Assert.Equal((ushort)1, Get<ushort>(f, "connect_timer_count"));

                ComboBox port1 = Get<ComboBox>(f, "cb_connectport1");
                // Opening the drop-down refills the port list from the serial ports present right
                // now.
                Call(port1, "OnDropDown", EventArgs.Empty);
                Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), port1.Items.Cast<string>());
            }
        }
    }
}
