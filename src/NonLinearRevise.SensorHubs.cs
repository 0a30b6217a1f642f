/*
 * Connects and disconnects two serial sensor hubs, polls each hub's channels on a background
 * thread, and shows the results in the form's controls and progress display. A connect click
 * builds a 115200-baud 8N1 UART transport and a CRC-checked unpacker, and attaches both to a new
 * device object. Once that object connects, a scan thread sweeps channels 1 to SENSOR_SCAN_NUM and
 * fills the hub's slot array. The thread reports connect and disconnect events back through
 * Invoke-marshalled handlers. The slot arrays, the connected counts, the isopenth flags and
 * Switch_Com are shared by the click handlers, the scan threads and the status switch. The scan
 * threads reach controls only through those marshalled methods. updateRunStatusInDelegate is the
 * one UI entry point for calibration and test progress, and its end and error cases restart any
 * scan thread that has stopped.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Utils;
using System.IO.Ports;
using System.Windows.Forms.DataVisualization.Charting;

namespace CyvoVia
{
    public partial class NonLinearRevise : Form
    {
        #region 控件使能委托和功能实现
        /// <summary>
        /// Signature used to re-enter updateScanDoneInDelegate on the UI thread.
        /// </summary>
        private delegate void updateScanDoneDelegate(byte hub);
        /// <summary>
        /// A scan thread calls this after each full channel sweep, passing its hub number (1 or 2).
        /// Only the hub named by Switch_Com turns the calibration and test start buttons back on.
        /// Connecting a hub disables both buttons, so they stay off until that hub has finished one
        /// complete sweep.
        /// </summary>
        private void updateScanDoneInDelegate(byte hub)
        {
            try
            {
                // Invoke is synchronous: the scan thread waits here until the UI thread has run
                // the else branch, and only then goes on to its pause and next sweep.
                if (this.InvokeRequired)
                {
                    this.Invoke(new updateScanDoneDelegate(updateScanDoneInDelegate), new object[] { hub });
                }
                else {
                    // While the rail resets, the buttons stay locked until the reset ends.
                    if (!isclosethreset)
                        return;
                    // Example: with both hubs connected and Switch_Com = 2, sweeps reported by hub
                    // 1 change nothing here and only hub 2's sweeps restore the buttons.
                    if (hub == Switch_Com)
                        if (!bt_startrevise.Enabled)
                            bt_startrevise.Enabled = true;

                    // The two checks are independent, so either button disabled elsewhere comes
                    // back on at the next sweep of the active hub, provided isclosethreset is set.
                    if (hub == Switch_Com)
                        if (!bt_starttest.Enabled)
                            bt_starttest.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception here, including one raised by Invoke on the scan thread's side, is
                // written to the console without a newline. The calling thread then carries on.
                Console.Write("委托3" + ex.Message);
            }

        }
        #endregion

        #region 传感器一

        #region 控件的功能响应组

        /// <summary>
        /// Rebuilds hub 1's port list each time the drop-down opens. Ports used by the motor and by
        /// the connected hub 2 are left out. The last port picked for hub 1 is reselected if it is
        /// still offered; otherwise the first offered port is chosen, and if none is offered the
        /// selection is cleared.
        /// </summary>
        private void cb_connectport1_DropDown(object sender, EventArgs e)
        {            
            bool reselect = false;
            // Clearing first keeps ports that have disappeared since the last opening out of the
            // list.
            cb_connectport1.Items.Clear();
            string[] str = SerialPort.GetPortNames();
            //添加项
            foreach (string a in str)
            {
                //不添加电机的COM对应项
                if (a != assign_moto_port_str)
                {
                    //不添加传感器2的COM对应项
                    if (a != assign_sensor_port2_str)
                        this.cb_connectport1.Items.Add(a);
                }
            }

            try
            {
                // An empty port array, or one whose first name is empty, clears the selection
                // without trying to reselect anything.
                if (str.Length != 0 && !string.IsNullOrEmpty(str[0]))
                {
                    // Example: ports COM1, COM3 and COM5, with COM3 on the motor and COM5 as hub
                    // 1's last pick, give the list COM1, COM5 with COM5 selected again. If the
                    // last pick had been COM3, it is not in Items, so COM1 would be selected.
                    for (ushort i = 0; i < str.Length; i++)
                    {
                        //锁定选择上次已经选择的项
                        if (str[i] == assign_sensor_port1_str_temp && cb_connectport1.Items.Contains(str[i]))
                        {
                            cb_connectport1.Text = str[i];
                            reselect = true;
                        }
                    }
                    // Reached when the last pick is no longer present or is now excluded because
                    // another device holds it.
                    if (!reselect)
                    {
                        if (cb_connectport1.Items.Count > 0)
                            cb_connectport1.Text = cb_connectport1.Items[0].ToString();
                        else
                            cb_connectport1.Text = null;
                    }

                }
                else
                    cb_connectport1.Text = null;
            }
            catch (Exception ec)
            {
                // On any failure the selection is cleared, so the connect button will refuse to
                // connect until a port is chosen again.
                cb_connectport1.Text = null;
                Console.WriteLine(ec.Message);
            }

        }
        /// <summary>
        /// Records the pending choice, which is used to reselect on the next drop-down and to name
        /// the status log lines and device list keys. assign_sensor_port1_str, by contrast, is set
        /// only after a successful connect.
        /// </summary>
        private void cb_connectport1_DropDownClosed(object sender, EventArgs e)
        {
            assign_sensor_port1_str_temp = cb_connectport1.Text;
        }

        /// <summary>
        /// Toggles hub 1. When it is not connected, this opens the selected port and starts the
        /// scan thread. When it is connected, this stops the thread, clears every slot, the UI
        /// boxes and the device list entries, and then closes the port.
        /// </summary>
        private void bt_sensorconnect1_Click(object sender, EventArgs e)
        {
            if (!port1isconnect)
            {
                // An empty port choice is rejected before any transport or device object is built.
                if (string.IsNullOrEmpty(cb_connectport1.Text))
                {
                    MessageBox.Show("请选择端口！！！", "点击“确定”继续", MessageBoxButtons.OK);
                }
                else
                {
                    try {
                        
                        bool connect_result = false;
                        #region 装载串口相关驱动程序

                        //设置作用串口，配置串口信息
                        UARTTransportClass trans = new UARTTransportClass("UART1");                //设置驱动
                        // Fixed line settings for the hub: 115200 baud, 8 data bits, no parity and
                        // one stop bit, on the port chosen in the drop-down.
                        serial_port_conf_t sp_para = new serial_port_conf_t();
                        sp_para.bauddRate = 115200;
                        sp_para.dataBits = 8;
                        sp_para.parity = Parity.None;
                        sp_para.stopBit = StopBits.One;
                        sp_para.portName = cb_connectport1.Text;
                        trans.setTransportPara(sp_para);

                        // The unpacker is given the CRC object for frame checking. Transport and
                        // unpacker are attached to a new device object on every connect attempt,
                        // which replaces the previous uartdevObj1.
                        Utils.AbstractUnpackClass abucpack = new Unpack();
                        abucpack.setCRCObject(new CRCClass());                                     //设置CRC校正参数

                        //创建传感器的请求服务结构体
                        uartdevObj1 = new Tof16xuart_device_Class("16xuart_device1");               //设置驱动                        
                        uartdevObj1.setTransportObj(trans);
                        uartdevObj1.setUnpackObj(abucpack);

                        #endregion
                        
                        // A false result only shows the failure box and leaves port1isconnect and
                        // the controls untouched. An exception anywhere in this block shows the
                        // same box through the catch below.
                        connect_result = uartdevObj1.connect_revise();                     //检查串口是否打开 
                        if (connect_result == true)
                        {
                            //连接成功
                            port1isconnect = true;
                            
                            // Storing the confirmed name excludes this port from hub 2's
                            // drop-down, and the pending choice is synced to it so log lines and
                            // list keys use the same name.
                            assign_sensor_port1_str = cb_connectport1.Text;
                            assign_sensor_port1_str_temp = assign_sensor_port1_str;
                            // Locks the port and model selectors and turns the button into a red
                            // disconnect button.
                            ControlStatus1(false);
                            Port2Scan();
                            // Hub 1 becomes the active hub and both start buttons are disabled.
                            // They come back only after hub 1's first completed sweep, through
                            // updateScanDoneInDelegate(1).
                            Switch_Com = 1;
                            bt_startrevise.Enabled = false;
                            bt_starttest.Enabled = false;

                            // The flag has to be set before the thread starts, or its while loop
                            // would exit at once. As a background thread it does not keep the
                            // process alive after the form closes.
                            isopenth1 = true;
                            th_connectscan1 = new Thread(new ThreadStart(ScanThreadMethod1));
                            th_connectscan1.IsBackground = true;
                            th_connectscan1.Start();
                        }
                        else
                            MessageBox.Show("连接失败，请重新连接！！！", "点击“确定”继续", MessageBoxButtons.OK);

                    }

                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("连接失败，请重新连接！！！", "点击“确定”继续", MessageBoxButtons.OK);                    
                    }

                }
            }
            else
            {
                // Clearing the flag makes the scan thread return at its next check. The 100 ms
                // sleep gives it time to do so before the slots and count it writes are reset
                // below.
                isopenth1 = false;
                Thread.Sleep(100);

                
                // The connected count is zeroed and displayed before the slots are walked.
                sensorconnect1number = 0;
                tb_connect1sensornumb.Text = sensorconnect1number.ToString();

                // Each slot holding a known sensor gets a disconnect log line, loses its device
                // list entry and has its serial and version boxes blanked. For example, slot 2 on
                // COM4 loses the entry "COM4 UART3-1".
                for (byte i = 0; i < SENSOR_SCAN_NUM; i++)
                {
                    //断开已经断开了的端口一
                    if (sensorlist1data[i].portid != 0)
                    {
                        rtb_outputinfo.AppendText("端口" + assign_sensor_port1_str + "的UART" + sensorlist1data[i].portid.ToString() + "断开!" + '\n');

                        // This key must match the one added in updateStatusWordInDelegate1, which
                        // uses assign_sensor_port1_str_temp. The two names are equal while the hub
                        // is connected, because the port selector is locked.
                        Remove_DeviceList(assign_sensor_port1_str + " UART" + (i + 1).ToString() + "-1");
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);

                        dev1no_array[i].Text = null;
                        ver1no_array[i].Text = null;
                    }
                    // Every slot box, whether or not it held a sensor, goes back to white.
                    gb1_array[i].BackColor = System.Drawing.Color.White;

                }
                // Resets all SENSOR_SCAN_NUM slot entries to their default values, after the UI
                // has been cleared from them.
                Array.Clear(sensorlist1data, 0, SENSOR_SCAN_NUM);

                // The port is closed only after the thread has been told to stop and the slot
                // state has been reset.
                uartdevObj1.disconnect_revise();
                port1isconnect = false;
                assign_sensor_port1_str = null;
                ControlStatus1(true);
                // Hub 2, if still connected, becomes the hub whose sweeps re-enable the buttons.
                if (port2isconnect)
                    Switch_Com = 2;

                // Both start buttons stay disabled after a disconnect. If hub 2 is still
                // connected, Switch_Com is now 2 and its next sweep turns them back on.
                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
            }  

        }

        #endregion


        #region 传感器一自定义功能区

        /// <summary>
        /// Enables (true) or locks (false) hub 1's port and model selectors, and sets the connect
        /// button to match. While connected it shows a red "disconnect" caption, and otherwise a
        /// green "connect" caption.
        /// </summary>
        private void ControlStatus1(bool en)
        {
            this.cb_connectport1.Enabled = en;
            this.rdb1_other.Enabled = en;
            this.rdb1_166.Enabled = en;
            this.rdb1_166L.Enabled = en;
            this.rdb1_167.Enabled = en;
            this.rdb1_167L.Enabled = en;

            if (!en)
            {
                bt_sensorconnect1.Text = "断开连接";
                bt_sensorconnect1.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                bt_sensorconnect1.Text = "连接";
                bt_sensorconnect1.BackColor = System.Drawing.Color.LimeGreen;

            }
        }
        private delegate void updateStatusStripDelegate1(byte arg1, byte pos, string outinfo);
        /// <summary>
        /// UI-side handler for one slot change on hub 1. arg1 is the new connected count, pos is
        /// the zero-based slot and outinfo is the event text. Any outinfo other than "断开" is
        /// handled as a connect.
        /// </summary>
        private void updateStatusWordInDelegate1(byte arg1, byte pos, string outinfo)
        {
            try
            {
                // Calls from the scan thread are re-dispatched through Invoke, so all control
                // updates below run on the UI thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new updateStatusStripDelegate1(updateStatusWordInDelegate1), new object[] { arg1, pos, outinfo });
                }
                else
                {
                    // An update queued by the scan thread before hub 1 was disconnected is dropped,
                    // since the disconnect already cleared the slots, list and count.
                    if (!port1isconnect)
                        return;
                    // The serial and version boxes are read from sensorlist1data. The scan thread
                    // has already filled or nulled that slot before this call, so a disconnect
                    // blanks both boxes.
                    gb1_array[pos].BackColor = System.Drawing.Color.White;
                    tb_connect1sensornumb.Text = arg1.ToString();
                    dev1no_array[pos].Text = sensorlist1data[pos].sensordevno;
                    ver1no_array[pos].Text = sensorlist1data[pos].sensorverno;
                    // The log shows the one-based channel, so pos 0 is reported as UART1.
                    rtb_outputinfo.AppendText("端口" + assign_sensor_port1_str_temp + "的UART" + (pos + 1).ToString() + outinfo + "!" + '\n');

                    // A connect adds, and a disconnect removes, the device list entry keyed
                    // "<port> UART<channel>-1". Either way the grid refresh then redraws the
                    // currently selected device's table.
                    if (outinfo == "断开")
                    {
                        Remove_DeviceList(assign_sensor_port1_str_temp + " UART" + (pos + 1).ToString() + "-1");
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                    else
                    {
                        Add_DeviceList(assign_sensor_port1_str_temp + " UART" + (pos + 1).ToString() + "-1");
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write("委托1" + ex.Message);
            }
        }

        #endregion

        #region 线程定义：用来传感器一

        /// <summary>
        /// Polling loop for hub 1, run on th_connectscan1. Each pass selects channels 1 to
        /// SENSOR_SCAN_NUM in turn, and a channel whose StopSample succeeds counts as present. Its
        /// info is read only while the slot is not yet marked with that channel. A marked channel
        /// whose StopSample fails is cleared. isopenth1 is checked again after each blocking call,
        /// so clearing it stops the thread partway through a sweep.
        /// </summary>
        private void ScanThreadMethod1()
        {
            while (isopenth1)
            {
                // Declared anew each pass as the out target of GetSensorInfo.
                Tof16xcan_device_class.SensorInfoTypeDef tof16xsensor_info;

                for (byte i = 1; i <= SENSOR_SCAN_NUM; i++)
                {
                    if (!isopenth1)
                        return;
                    // The channel switch is set before the stop request and the info read on every
                    // iteration.
                    uartdevObj1.SetUARTPortSwitch(i);
                    if (uartdevObj1.StopSample())                         //停止当前的传感器工作
                    {
                        if (!isopenth1)
                            return;
                        // portid equal to i marks slot i-1 as already identified. The empty branch
                        // skips the info read, so a known sensor is not announced again on every
                        // pass.
                        if (sensorlist1data[i - 1].portid == i)
                        { }
                        else
                        {
                            // If the info read fails, the slot stays unmarked and the channel is
                            // tried again on the next pass.
                            if (uartdevObj1.GetSensorInfo(out tof16xsensor_info))             //获得相应的设备编号和说明
                            {
                                if (!isopenth1)
                                    return;
                                // The slot index is zero-based while portid holds the one-based
                                // channel: channel 3 fills slot 2 and sets its portid to 3.
                                sensorlist1data[i - 1].portid = i;

                                // The serial string is each UUID element's ToString appended with
                                // no separator, so elements 1, 23 and 4 give "1234". This relies
                                // on sensordevno holding no earlier digits. The disconnect branch
                                // sets it to null, and appending to null in C# starts from an
                                // empty string.
                                for (ushort j = 0; j < tof16xsensor_info.UUID.Length; j++)
                                {
                                    sensorlist1data[i - 1].sensordevno += tof16xsensor_info.UUID[j].ToString();
                                }
                                // Builds the version text from the info fields. For example,
                                // numeric values year 21, month 3, day 5, major 1 and minor 2 give
                                // "2021-3-5  V1.2".
                                sensorlist1data[i - 1].sensorverno = "20" + tof16xsensor_info.version.year + "-" + tof16xsensor_info.version.month + "-" +
                                                    tof16xsensor_info.version.day + "  V" + tof16xsensor_info.version.major + "." + tof16xsensor_info.version.minor;
                                //新增设备连接信息
                                sensorlist1data[i - 1].resiveresult = true;
                                // The count is changed on this thread and passed as a value, so
                                // the UI shows exactly the number sent with this event.
                                sensorconnect1number++;
                                // Invoke blocks until the UI has logged the connect and added the
                                // device list entry.
                                updateStatusWordInDelegate1(sensorconnect1number, (byte)(i - 1), "连接");
                            }
                        }
                    }
                    else
                    {
                        if (!isopenth1)
                            return;
                        // Only a previously marked slot is cleared, so an empty channel whose
                        // StopSample keeps failing raises no event.
                        if (sensorlist1data[i - 1].portid == i)
                        {
                            //有传感器与串口断开连接
                            sensorlist1data[i - 1].portid = 0;
                            sensorlist1data[i - 1].sensordevno = null;
                            sensorlist1data[i - 1].sensorverno = null;
                            sensorlist1data[i - 1].resiveresult = false;
                            // Each connect is matched by at most one disconnect for the same slot,
                            // so unplugging a sensor returns the count to its earlier value.
                            sensorconnect1number--;
                            updateStatusWordInDelegate1(sensorconnect1number, (byte)(i - 1), "断开");
                        }
                    }
                }
                // Signals the end of a full sweep. With Switch_Com = 1 this is what turns the
                // start buttons back on; the 100 ms sleep then spaces the sweeps.
                updateScanDoneInDelegate(1);
                Thread.Sleep(100);
            }
        }

        #endregion

        #endregion

        #region 传感器二

        #region 控件的功能响应组

        /// <summary>
        /// Hub 2's version of cb_connectport1_DropDown. It leaves out the motor's port and
        /// connected hub 1's port, then selects the last hub 2 pick, else the first port, else
        /// nothing.
        /// </summary>
        private void cb_connectport2_DropDown(object sender, EventArgs e)
        {
            bool reselect = false;
            // Clearing first drops ports that have vanished since the last opening.
            cb_connectport2.Items.Clear();
            string[] str = SerialPort.GetPortNames();
            //添加项
            foreach (string a in str)
            {
                //不添加电机的COM对应项
                if (a != assign_moto_port_str)
                {
                    //不添加传感器1的COM对应项
                    if (a != assign_sensor_port1_str)
                        this.cb_connectport2.Items.Add(a);
                }

            }

            try
            {
                // An empty port array or an empty first name clears the selection.
                if (str.Length != 0 && !string.IsNullOrEmpty(str[0]))
                {
                    for (ushort i = 0; i < str.Length; i++)
                    {
                        //锁定选择上次已经选择的项
                        if (str[i] == assign_sensor_port2_str_temp && cb_connectport2.Items.Contains(str[i]))
                        {
                            cb_connectport2.Text = str[i];
                            reselect = true;
                        }
                       
                    }
                    // Reached when the last hub 2 pick is missing or now excluded because hub 1 or
                    // the motor holds it.
                    if (!reselect)
                    {
                        if (cb_connectport2.Items.Count > 0)
                            cb_connectport2.Text = cb_connectport2.Items[0].ToString();
                        else
                            cb_connectport2.Text = null;
                    }

                }
                else
                    cb_connectport2.Text = null;

            }
            catch (Exception ec)
            {
                cb_connectport2.Text = null;
                Console.WriteLine(ec.Message);
            }

        }
        /// <summary>
        /// Stores the pending hub 2 choice, which is later used to reselect and to name log lines
        /// and device list keys.
        /// </summary>
        private void cb_connectport2_DropDownClosed(object sender, EventArgs e)
        {
            assign_sensor_port2_str_temp = cb_connectport2.Text;
        }

        /// <summary>
        /// Hub 2's counterpart of bt_sensorconnect1_Click, using uartdevObj2, a "UART2" transport
        /// and the isopenth2 thread flag.
        /// </summary>
        private void bt_sensorconnect2_Click(object sender, EventArgs e)
        {
            if (!port2isconnect)
            {
                // An empty port choice is rejected before any object is built.
                if (string.IsNullOrEmpty(cb_connectport2.Text))
                {
                    MessageBox.Show("请选择端口！！！", "点击“确定”继续", MessageBoxButtons.OK);
                }
                else
                {
                    try {
                        #region 装载串口相关驱动程序
                        //设置作用串口，配置串口信息
                        UARTTransportClass trans = new UARTTransportClass("UART2");                //设置驱动
                        // Same fixed line settings as hub 1: 115200 baud, 8N1.
                        serial_port_conf_t sp_para = new serial_port_conf_t();
                        sp_para.bauddRate = 115200;
                        sp_para.dataBits = 8;
                        sp_para.parity = Parity.None;
                        sp_para.stopBit = StopBits.One;
                        sp_para.portName = cb_connectport2.Text;
                        trans.setTransportPara(sp_para);

                        // A fresh CRC-checked unpacker and device object are built on every
                        // attempt, replacing the previous uartdevObj2.
                        Utils.AbstractUnpackClass abucpack = new Unpack();
                        abucpack.setCRCObject(new CRCClass());                                     //设置CRC校正参数

                        //创建传感器的请求服务结构体
                        uartdevObj2 = new Tof16xuart_device_Class("16xuart_device2");               //设置驱动                        
                        uartdevObj2.setTransportObj(trans);
                        uartdevObj2.setUnpackObj(abucpack);

                        #endregion
                        // A false result shows the failure box and leaves port2isconnect and the
                        // controls as they were. Exceptions in this block show the same box.
                        bool connect_result = uartdevObj2.connect_revise();                     //检查串口是否打开 
                        if (connect_result == true)
                        {
                            //连接成功
                            port2isconnect = true;
                            
                            // The confirmed name removes this port from hub 1's drop-down.
                            assign_sensor_port2_str = cb_connectport2.Text;
                            assign_sensor_port2_str_temp = assign_sensor_port2_str;
                            ControlStatus2(false);
                            // Hub 2 becomes the active hub, so the start buttons return after hub
                            // 2's first completed sweep.
                            Port1Scan();
                            Switch_Com = 2;
                            bt_startrevise.Enabled = false;
                            bt_starttest.Enabled = false;

                            // Set before Start so the thread's loop runs.
                            isopenth2 = true;
                            th_connectscan2 = new Thread(new ThreadStart(ScanThreadMethod2));
                            th_connectscan2.IsBackground = true;
                            th_connectscan2.Start();
                        }
                        else
                            MessageBox.Show("连接失败，请重新连接！！！", "点击“确定”继续", MessageBoxButtons.OK);

                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("连接失败，请重新连接！！！", "点击“确定”继续", MessageBoxButtons.OK);                    
                    }

                }
            }
            else
            {                           
                // Hub 2 waits 500 ms after clearing its flag, against 100 ms for hub 1, before
                // resetting the slots the thread writes.
                isopenth2 = false;
                Thread.Sleep(500);              
                // The count is zeroed and displayed before the slots are walked.
                sensorconnect2number = 0;
                tb_connect2sensornumb.Text = sensorconnect2number.ToString();

                for (byte i = 0; i < SENSOR_SCAN_NUM; i++)
                {
                    //断开已经断开了的端口二
                    if (sensorlist2data[i].portid != 0)
                    {
                        rtb_outputinfo.AppendText("端口" + assign_sensor_port2_str + "的UART" + sensorlist2data[i].portid.ToString() + "断开!" + '\n');
                       
                        // Hub 2's device list keys end in "-2", so slot 0 on COM6 is "COM6
                        // UART1-2".
                        Remove_DeviceList(assign_sensor_port2_str + " UART" + (i + 1).ToString() + "-2");
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);

                        dev2no_array[i].Text = null;
                        ver2no_array[i].Text = null;
                    }
                    gb2_array[i].BackColor = System.Drawing.Color.White;

                }
                // Resets all slot entries to their default values once the UI has been cleared.
                Array.Clear(sensorlist2data, 0, SENSOR_SCAN_NUM);

                // The port closes only after the thread flag is cleared and the slot state is
                // reset.
                uartdevObj2.disconnect_revise();
                port2isconnect = false;
                assign_sensor_port2_str = null;
                ControlStatus2(true);
                // Hub 1, if still connected, becomes the hub whose sweeps re-enable the buttons.
                if (port1isconnect)
                    Switch_Com = 1;

                // If hub 1 is still connected, Switch_Com is now 1 and its next sweep restores
                // these buttons.
                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
            }    

        }

        #endregion

        #region 传感器二自定义功能区

        /// <summary>
        /// Does for hub 2's selectors and connect button what ControlStatus1 does for hub 1's.
        /// </summary>
        private void ControlStatus2(bool en)
        {

            this.rdb2_166.Enabled = en;
            this.rdb2_166L.Enabled = en;
            this.rdb2_167.Enabled = en;
            this.rdb2_167L.Enabled = en;
            this.rdb2_other.Enabled = en;
            this.cb_connectport2.Enabled = en;

            if (!en)
            {
                bt_sensorconnect2.Text = "断开连接";
                bt_sensorconnect2.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                bt_sensorconnect2.Text = "连接";
                bt_sensorconnect2.BackColor = System.Drawing.Color.LimeGreen;

            }
        }
        private delegate void updateStatusStripDelegate2(byte arg1, byte pos, string outinfo);
        /// <summary>
        /// Hub 2's counterpart of updateStatusWordInDelegate1. It uses sensorlist2data and hub 2's
        /// boxes, and its keys end in "-2" instead of "-1".
        /// </summary>
        private void updateStatusWordInDelegate2(byte arg1, byte pos, string outinfo)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new updateStatusStripDelegate2(updateStatusWordInDelegate2), new object[] { arg1, pos, outinfo });
                }
                else
                {
                    // As for hub 1: an update queued before the disconnect is dropped.
                    if (!port2isconnect)
                        return;
                    // The serial and version boxes take the slot values the scan thread has just
                    // written, which are null after a disconnect.
                    gb2_array[pos].BackColor = System.Drawing.Color.White;
                    tb_connect2sensornumb.Text = arg1.ToString();
                    dev2no_array[pos].Text = sensorlist2data[pos].sensordevno;
                    ver2no_array[pos].Text = sensorlist2data[pos].sensorverno;
                    // The channel in the log is pos + 1.
                    rtb_outputinfo.AppendText("端口" + assign_sensor_port2_str_temp + "的UART" + (pos + 1).ToString() + outinfo + "!" + '\n');

                    // Any text other than "断开" is handled as a connect and adds the entry.
                    if (outinfo == "断开")
                    {
                        Remove_DeviceList(assign_sensor_port2_str_temp + " UART" + (pos + 1).ToString() + "-2");
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                    else
                    {
                        Add_DeviceList(assign_sensor_port2_str_temp + " UART" + (pos + 1).ToString() + "-2");                      
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write("委托2" + ex.Message);
            }

        }
        #endregion

        #region 线程2:用来传感器二

        /// <summary>
        /// Same polling scheme as ScanThreadMethod1 over hub 2's channels 1..8, and the same
        /// once-per-connection info read.
        /// </summary>
        private void ScanThreadMethod2()
        {
            // isopenth2 is checked again after each blocking call, so clearing it stops the thread
            // partway through a sweep.
            while (isopenth2)
            {
                Tof16xcan_device_class.SensorInfoTypeDef tof16xsensor_info;

                for (byte i = 1; i <= SENSOR_SCAN_NUM; i++)
                {

                    // Returning before the channel switch lets a cleared flag stop the sweep
                    // without another request to the port.
                    if (!isopenth2)
                        return;
                    // The channel switch is set before the stop request and the info read.
                    uartdevObj2.SetUARTPortSwitch(i);
                    if (uartdevObj2.StopSample())              //停止当前的传感器工作
                    {
                        if (!isopenth2)
                            return;
                        // A slot already marked with this channel skips the info read, so each
                        // sensor is identified once per connection.
                        if (sensorlist2data[i - 1].portid == i)
                        { }
                        else
                        {

                            // A failed info read leaves the slot unmarked, and the channel is
                            // retried next pass.
                            if (uartdevObj2.GetSensorInfo(out tof16xsensor_info))             //获得相应的设备编号和说明
                            {
                                if (!isopenth2)
                                    return;
                                sensorlist2data[i - 1].portid = i;

                                // Digits are appended without a separator onto a sensordevno that
                                // the disconnect branch has set to null.
                                for (ushort j = 0; j < tof16xsensor_info.UUID.Length; j++)
                                {
                                    sensorlist2data[i - 1].sensordevno += tof16xsensor_info.UUID[j].ToString();
                                }
                                // Same version text as hub 1, for example "2021-3-5  V1.2".
                                sensorlist2data[i - 1].sensorverno = "20" + tof16xsensor_info.version.year + "-" + tof16xsensor_info.version.month + "-" +
                                                    tof16xsensor_info.version.day + "  V" + tof16xsensor_info.version.major + "." + tof16xsensor_info.version.minor;
                                //新增设备连接信息
                                sensorlist2data[i - 1].resiveresult = true;
                                sensorconnect2number++;
                                updateStatusWordInDelegate2(sensorconnect2number, (byte)(i - 1), "连接");
                            }
                        }
                    }
                    else
                    {
                        if (!isopenth2)
                            return;
                        // Only a marked slot is cleared, so a channel that stays empty raises no
                        // event.
                        if (sensorlist2data[i - 1].portid == i)
                        {
                            //有传感器与串口断开连接
                            sensorlist2data[i - 1].portid = 0;
                            sensorlist2data[i - 1].sensordevno = null;
                            sensorlist2data[i - 1].sensorverno = null;
                            sensorlist2data[i - 1].resiveresult = false;
                            // The count is passed by value to the UI handler together with the
                            // slot that changed.
                            sensorconnect2number--;
                            updateStatusWordInDelegate2(sensorconnect2number, (byte)(i - 1), "断开");

                        }
                    }
                }
                // Signals the end of the sweep, which restores the start buttons when Switch_Com =
                // 2.
                updateScanDoneInDelegate(2);
                Thread.Sleep(100);
            }
        }

        #endregion

        #endregion



        #region 常规操作
        /// <summary>
        /// 清除记录窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_clearoutputinfo_Click(object sender, EventArgs e)
        {
            // Clears only the log box; slot data and the device list are untouched.
            rtb_outputinfo.Clear();
        }
        #endregion

        #region 非线性校正功能组
        /// <summary>
        /// 电机处理操作的状态运行步数
        /// </summary>
        private delegate void updateRunStatusDelegate(byte status,int value,long time);
        /// <summary>
        /// Single UI-thread entry point for run progress. status selects the action, value is a step
        /// number or status code, and time is in milliseconds. Codes 1–15 belong to calibration and
        /// 113–116 to testing.
        /// </summary>
        private void updateRunStatusInDelegate(byte status,int value,long time)
        {            
            // Exceptions in any case, or from Invoke, are caught below and only written to the
            // console.
            try
            {
                // Calls from other threads are re-dispatched synchronously through Invoke, so the
                // caller waits until the switch below has run.
                if (this.InvokeRequired)
                {
                    this.Invoke(new updateRunStatusDelegate(updateRunStatusInDelegate),
                        new object[] { status, value,time });
                }
                else
                {
                    // A status with no matching case falls through and changes nothing.
                    switch (status)
                    { 
                        // Calibration error: clears the running state, disables the emergency
                        // stop, enables reset, and re-enables the table tools and the test button.
                        case 1://异常
                            isrevising = false;
                            isclosethrevise = true;
                            bt_motoscramstop.Enabled = false;
                            bt_motoreset.Enabled = true;
                            lb_motostate.Text = "校正出现异常！";
                            bt_startrevise.BackColor = System.Drawing.Color.Orange;
                            bt_startrevise.Text = "开始校正";
                            bt_getcurrentdevrevisetable.Enabled = true;
                            bt_clearcurrentdevrevisetable.Enabled = true;
                            bt_getcurrentdevstep.Enabled = true;
                            bt_starttest.Enabled = true;
                            // For each connected hub, the scan flag is set first, so a thread that
                            // has not yet returned simply keeps looping. A new thread starts only
                            // if the old one has ended, so only one thread sweeps a hub at a time.
                            if (port1isconnect)
                            {
                                isopenth1 = true;
                                if (!th_connectscan1.IsAlive)
                                {
                                    th_connectscan1 = new Thread(new ThreadStart(ScanThreadMethod1));
                                    th_connectscan1.IsBackground = true;
                                    th_connectscan1.Start();
                                }    
                            }
                            if (port2isconnect)
                            {
                                isopenth2 = true;
                                if (!th_connectscan2.IsAlive)
                                {
                                    th_connectscan2 = new Thread(new ThreadStart(ScanThreadMethod2));
                                    th_connectscan2.IsBackground = true;
                                    th_connectscan2.Start();
                                }

                            }
                            break;
                        // Example: moto_step 200 and value 50 show 50 steps done and 150
                        // remaining.
                        case STATUS_ENUM.STATUS_SET_TOTALSTEP_VALUE://正常运行
                            tb_currentstepcount.Text = value.ToString();
                            tb_surplusstepcount.Text = (moto_step - value).ToString();
                            break;
                        // Calibration finished: the same restore as the error case, plus the
                        // file-result message and the recolouring of known slots.
                        case 3://校正完成
                            isrevising = false;
                            isclosethrevise = true;
                            bt_motoscramstop.Enabled = false;
                            bt_motoreset.Enabled = true;                            
                            // value reports the file result: 0 no file action, 1 write failed, 2
                            // file recording started. Other values leave the status label
                            // unchanged.
                            switch (value)
                            { 
                                case 0:
                                    lb_motostate.Text = "校正完成！";
                                    break;
                                case 1:
                                    lb_motostate.Text = "记录文件失败，校正完成！";
                                    break;
                                case 2:
                                    lb_motostate.Text = "开启记录文件，校正完成！";
                                    break;
                            }                            
                            bt_startrevise.BackColor = System.Drawing.Color.Orange;
                            bt_startrevise.Text = "开始校正";
                            bt_getcurrentdevrevisetable.Enabled = true;
                            bt_clearcurrentdevrevisetable.Enabled = true;
                            bt_getcurrentdevstep.Enabled = true;
                            bt_starttest.Enabled = true;

                            // The scan threads are restarted the same way as in the error case,
                            // keeping a live thread instead of starting a second one.
                            if (port1isconnect)
                            {
                                isopenth1 = true;
                                if (!th_connectscan1.IsAlive)
                                {
                                    th_connectscan1 = new Thread(new ThreadStart(ScanThreadMethod1));
                                    th_connectscan1.IsBackground = true;
                                    th_connectscan1.Start();
                                }
                                // Each slot with a known sensor turns green when resiveresult is
                                // set and red when it is not. Empty slots keep their current
                                // colour.
                                for (int i = 0; i < SENSOR_SCAN_NUM; i++)
                                {
                                    if (sensorlist1data[i].portid != 0)
                                    {
                                        if (sensorlist1data[i].resiveresult)
                                        {
                                            gb1_array[i].BackColor = System.Drawing.Color.LimeGreen;
                                        }
                                        else
                                        {
                                            gb1_array[i].BackColor = System.Drawing.Color.Red;
                                        }
                                    }
                                }


                            }
                            // Hub 2 is restarted and recoloured the same way as hub 1.
                            if (port2isconnect)
                            {
                                isopenth2 = true;
                                if (!th_connectscan2.IsAlive)
                                {
                                    th_connectscan2 = new Thread(new ThreadStart(ScanThreadMethod2));
                                    th_connectscan2.IsBackground = true;
                                    th_connectscan2.Start();
                                }
                                for (int i = 0; i < SENSOR_SCAN_NUM; i++)
                                {
                                    if (sensorlist2data[i].portid != 0)
                                    {
                                        if (sensorlist2data[i].resiveresult)
                                        {
                                            gb2_array[i].BackColor = System.Drawing.Color.LimeGreen;
                                        }
                                        else
                                        {
                                            gb2_array[i].BackColor = System.Drawing.Color.Red;
                                        }
                                    }
                                }

                            }
                            break;
                        // Redraws the current-device boxes and the deviation table for the entry
                        // selected in cb_deviceList. The status handlers call this after every
                        // device list add or remove.
                        case STATUS_ENUM.STATUS_SET_GRID_REFRESH://选中器件更新器件校正表
                            // An empty selection only blanks the serial and version boxes and
                            // leaves the table as it was.
                            if (cb_deviceList.Text != "")//默认有一个设备连接（包括可输入的）
                            {

                                byte _Com = 0;
                                byte _pos = 0;
                                // Current_Select_Device turns the selected text into a hub number
                                // and a slot index.
                                Current_Select_Device(cb_deviceList.Text, out _Com, out _pos);

                                // Any hub number other than 1 reads hub 2's slot for these two
                                // boxes.
                                tb_currentdevno.Text = (_Com == 1) ? sensorlist1data[_pos].sensordevno : sensorlist2data[_pos].sensordevno;
                                tb_currentverno.Text = (_Com == 1) ? sensorlist1data[_pos].sensorverno : sensorlist2data[_pos].sensorverno;

                                // The table is cleared even when the slot has no results, so such
                                // a device shows an empty table.
                                lv_devdeviatetable.Items.Clear();

                                if (_Com == 1)
                                {
                                    if (sensorlist1data[_pos].value_deviation != null)
                                    {
                                        // One row per entry of value_deviation, with columns
                                        // value_real, value_message, value_deviation,
                                        // value_test_message and value_test_deviation. The other
                                        // four arrays must be at least as long as value_deviation,
                                        // or the catch below ends the refresh.
                                        for (int i = 0; i < sensorlist1data[_pos].value_deviation.Length; i++)
                                        {
                                            listview_add_item(new string[] { sensorlist1data[_pos].value_real[i].ToString(), 
                                                                            sensorlist1data[_pos].value_message[i].ToString(),
                                                                            sensorlist1data[_pos].value_deviation[i].ToString(),
                                                                            sensorlist1data[_pos].value_test_message[i].ToString(),
                                                                            sensorlist1data[_pos].value_test_deviation[i].ToString()});

                                        }
                                    }
                                }
                                // Hub 2 rows are built the same way; a hub number that is neither
                                // 1 nor 2 adds no rows.
                                if (_Com == 2)
                                {
                                    if (sensorlist2data[_pos].value_deviation != null)
                                    {
                                        for (int i = 0; i < sensorlist2data[_pos].value_deviation.Length; i++)
                                        {
                                            listview_add_item(new string[] { sensorlist2data[_pos].value_real[i].ToString(),
                                                                            sensorlist2data[_pos].value_message[i].ToString(),
                                                                            sensorlist2data[_pos].value_deviation[i].ToString(),
                                                                            sensorlist2data[_pos].value_test_message[i].ToString(),
                                                                            sensorlist2data[_pos].value_test_deviation[i].ToString()});

                                        }
                                    }
                                }

                            }
                            else
                            {
                                tb_currentdevno.Text = "";
                                tb_currentverno.Text = "";
                            }
                            break;

                        // time is in milliseconds and is shown with three decimals, so value 7
                        // with 1234 ms reads as step 7 taking 1.234s.
                        case STATUS_ENUM.STATUS_SET_RUN_TIME_VALUE://第几步所用时间（单点执行）
                            lb_pertime.Text = "第" + value.ToString() + "步所用时长："+(time/1000f).ToString("f3")+"s";
                            break;
                        // Same seconds format as above, with value as the total step count.
                        case STATUS_ENUM.STATUS_SET_TOTAL_TIME_VALUE://总步数所用时间（三种功能均用，表示总共的步数）
                            lb_alltime.Text = value.ToString() + "步总时长："+(time/1000f).ToString("f3")+"s";
                            break;

                        // The cases from here through 12 only change the status label.
                        case STATUS_ENUM.STATUS_MOVING://三种运行规则的不同提示转化                            
                            lb_motostate.Text = "电机运行中...";
                            break;

                        case STATUS_ENUM.STATUS_STOP_ALL:
                            
                            lb_motostate.Text = "运行结束，正在测量...";
                            break;

                        case STATUS_ENUM.STATUS_FIND_HOME:
                           
                            lb_motostate.Text = "电机复位中...";
                            break;

                        case STATUS_ENUM.STATUS_MOVETO_STARTPOS:
                            lb_motostate.Text = "复位结束，运行到初始位置...";
                            break;
                        // Cases 11 and 12 only report that the table is being saved and that the
                        // save is done.
                        case 11:
                            lb_motostate.Text = "正在保存校正表，请稍后...";
                            break;
                        case 12:
                            lb_motostate.Text = "保存校正表完成，开始验证。";
                            break;

                        // Remaining steps use integer division: moto_step 101 and value 10 give
                        // 101/2 + 1 - 10 = 50 + 1 - 10 = 41.
                        case 13:
                            tb_currentstepcount.Text = value.ToString();
                            tb_surplusstepcount.Text = (moto_step/2+1-value).ToString();
                            break;
                        case 14:
                            lb_alltime.Text = value.ToString() + "步总时长：" + (time / 1000f).ToString("f3") + "s";
                            break;
                        // value is the number of seconds to wait, shown in the label.
                        case 15:
                            lb_motostate.Text = "上次文件记录还在进行，等待"+value.ToString()+"s。";
                            break;
                        //非线性测试界面相关指令
                        case STATUS_ENUM.STATUS_FIND_HOME_NO://异常
                            // Test error: clears the test state, disables the emergency stop,
                            // enables reset, and re-enables the calibration button and table
                            // tools. Scan threads are restarted as in the calibration cases.
                            istesting = false;
                            isclosethtest = true;
                            bt_motoscramstop.Enabled = false;
                            bt_motoreset.Enabled = true;
                            lb_motostate.Text = "测试出现异常！";
                            bt_starttest.BackColor = System.Drawing.Color.LimeGreen;
                            bt_starttest.Text = "开始测试";
                            bt_getcurrentdevrevisetable.Enabled = true;
                            bt_clearcurrentdevrevisetable.Enabled = true;
                            bt_getcurrentdevstep.Enabled = true;
                            bt_startrevise.Enabled = true;

                            if (port1isconnect)
                            {
                                isopenth1 = true;
                                if (!th_connectscan1.IsAlive)
                                {
                                    th_connectscan1 = new Thread(new ThreadStart(ScanThreadMethod1));
                                    th_connectscan1.IsBackground = true;
                                    th_connectscan1.Start();
                                }

                            }
                            if (port2isconnect)
                            {
                                isopenth2 = true;
                                if (!th_connectscan2.IsAlive)
                                {
                                    th_connectscan2 = new Thread(new ThreadStart(ScanThreadMethod2));
                                    th_connectscan2.IsBackground = true;
                                    th_connectscan2.Start();
                                }

                            }
                            break;
                        // Test finished: the same restore as the test error case. Unlike
                        // calibration completion, slot colours are not updated here.
                        case STATUS_ENUM.STATUS_TEST_END://测试完成
                            istesting = false;
                            isclosethtest = true;
                            bt_motoscramstop.Enabled = false;
                            bt_motoreset.Enabled = true;
                            lb_motostate.Text = "测试完成！";                            
                            bt_starttest.BackColor = System.Drawing.Color.LimeGreen;
                            bt_starttest.Text = "开始测试";
                            bt_getcurrentdevrevisetable.Enabled = true;
                            bt_clearcurrentdevrevisetable.Enabled = true;
                            bt_getcurrentdevstep.Enabled = true;
                            bt_startrevise.Enabled = true;
                            // Restarting follows the same rule as the other end cases: keep a live
                            // thread and replace only an ended one.
                            if (port1isconnect)
                            {
                                isopenth1 = true;
                                if (!th_connectscan1.IsAlive)
                                {
                                    th_connectscan1 = new Thread(new ThreadStart(ScanThreadMethod1));
                                    th_connectscan1.IsBackground = true;
                                    th_connectscan1.Start();
                                }

                            }
                            if (port2isconnect)
                            {
                                isopenth2 = true;
                                if (!th_connectscan2.IsAlive)
                                {
                                    th_connectscan2 = new Thread(new ThreadStart(ScanThreadMethod2));
                                    th_connectscan2.IsBackground = true;
                                    th_connectscan2.Start();
                                }

                            }
                            break;
                        case 115://记录文件结果
                            // value == 1 means the record file was written; any other value is
                            // shown as "no record needed".
                            lb_motostate.Text = value==1?"记录文件完成！":"无需记录文件";
                            break;
                        // The reset result re-enables both start buttons directly, without waiting
                        // for a scan sweep from the active hub.
                        case (byte)StatusWordDelegateName.MOTO_RESET_STATUS://复位电机
                            bt_motoscramstop.Enabled = false;
                            bt_startrevise.Enabled = true;
                            bt_starttest.Enabled = true;
                            bt_motoreset.Enabled = true;                                                        
                            // value == 0 means the reset succeeded; any other value means it
                            // failed. The scan threads are not restarted here.
                            lb_motostate.Text = value == 0 ? "复位结束" : "复位失败";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in an update, including one from Invoke, is written to the console
                // without a newline, and that update is dropped.
                Console.Write("委托4" + ex.Message);
            }

        }
        #endregion

    }
}
