/*
 * Drives a single guide-rail motor over a serial port through a Moto_device object. On load the
 * form probes every port at each listed baud rate and keeps the first that connects. A one-second
 * timer blinks the connect button, and a 500 ms heartbeat drops the connection once its port
 * disappears from the system list. Reset and single-step commands are sent to the device, and a
 * background thread then polls it until the move ends. The UI thread and that thread share the
 * motoisrunning, isclosethreset and isclosethrun flags, and all control updates from the thread go
 * through updateStatusWordInDelegate.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace CyvoVia
{
    public partial class GuideRailControl : Form
    {
        #region 变量及声明
        /// <summary>
        /// Shared state read and written here: window state, the form-exists flag cleared on close,
        /// and the client version shown in the title.
        /// </summary>
        private SharedObjects global = SharedObjects.getInstance();
        /// <summary>
        /// One device object is reused for every connect attempt; AutoConnectMoto swaps in a
        /// freshly configured transport before each try.
        /// </summary>
        private Moto_device motodevObj = new Moto_device("");     //电机设备（最开始port为空）
        private ushort connect_timer_count = 0;   //connectstatus_timer定时的次数（每1秒一次）
        private byte moto_addr = 0;               //电机地址（当前只有一个电机，因此默认为0）
        /// <summary>
        /// Port of the live connection; the heartbeat compares it against the system port list, and
        /// motodisconnect clears it.
        /// </summary>
        private string assign_moto_port_str = null;   //指定电机端口串口字符串变量
        /// <summary>
        /// Remembered port for preselecting the drop-down; it survives motodisconnect, so the last
        /// used port stays selected after a disconnect.
        /// </summary>
        private string assign_moto_port_str_temp = null;     //指定电机端口串口字符串临时变量
        private bool motoisconnect = false;      //电机是否连接
        private bool motoisrunning = false;      //电机是否正在运行
        private Thread th_resetstatus = null;             //复位线程
        /// <summary>
        /// True means no reset polling thread is active; setting it to true from the UI thread
        /// makes a running ResetThreadMethod leave its loop.
        /// </summary>
        private bool isclosethreset = true;     //是否需要关闭线程

        private Thread th_runstatus = null; //运行线程
        /// <summary>
        /// Same rule as isclosethreset, but for RunThreadMethod.
        /// </summary>
        private bool isclosethrun = true;       //是否需要关闭线程

        /// <summary>
        /// Last non-empty step and position texts, restored by tb_notnull_LostFocus when a box is
        /// left empty.
        /// </summary>
        private string distep_first_str = null;
        private string currentpos_first_str = null;
        /// <summary>
        /// Both values are captured when a step starts, so the position update in
        /// updateStatusWordInDelegate uses the figures from that start.
        /// </summary>
        private ushort moto_per_step_dis = 0;       //电机运动每步距离（cm）
        private int current_pos = 0;                //电机当前所在位置（mm）
        #endregion

        public GuideRailControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口加载时自动连接电机
        /// </summary>
        private void GuideRailControl_Load(object sender, EventArgs e)
        {
            // Set before AutoConnectMoto, which overwrites it with the rate that actually
            // connected.
            cb_motobaudrate.Text = cb_motobaudrate.Items[0].ToString();//默认波特率为115200
            AutoConnectMoto();        //自动连接电机
            connectstatus_timer.Start();

            // Captured after the designer defaults ("10" and "1000") are in place, so an emptied
            // box falls back to them until the user enters another value.
            distep_first_str = tb_distep.Text;
            currentpos_first_str = tb_currentpos.Text;
            //设置单步位移和当前位置控件的焦点离开事件
            tb_distep.LostFocus += new System.EventHandler(this.tb_notnull_LostFocus);
            tb_currentpos.LostFocus += new System.EventHandler(this.tb_notnull_LostFocus);

            // The heartbeat starts after the connect attempt, so on its first tick
            // assign_moto_port_str already holds the connected port if there is one.
            heartbeat_timer.Start();

            this.Text = "Moto Control-V" + global.clientversion.major + "." + global.clientversion.minor + "." + global.clientversion.rev;
        }

        /// <summary>
        /// 窗口关闭时，设置成未打开标志，并释放电机设备
        /// </summary>
        private void GuideRailControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The motor is stopped before the port is released; stopping after disconnect would
            // leave no link to send the stop over.
            if (motoisconnect == true)
            {
                if (motoisrunning == true)
                {
                    motoisrunning = false;
                    stopmotorun();//停止向前运动

                    if (!isclosethreset || !isclosethrun)  //如果电机没有停止，先停止各线程
                    {
                        isclosethreset = true;
                        isclosethrun = true;
                        // Gives the polling threads a moment to see the cleared flags: the run
                        // thread polls every 10 ms and the reset thread every 50 ms.
                        Thread.Sleep(100);
                    }
                }
                motodisconnect();
            }
            global.formGuideRailControl_exist = false;

            base.Dispose();
        }

        #region 自动开窗
        /// <summary>
        /// 当窗口大小发生改变时，记录窗口当前大小的值，用于创建新界面时保持窗口当前大小不变
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // A minimized form leaves the stored state unchanged, so new windows open as normal or
            // maximized only.
            if (WindowState == FormWindowState.Maximized)
            {
                global.formGuideRailControl_windowstate = FormWindowState.Maximized;

            }
            else if (WindowState == FormWindowState.Normal)
            {
                global.formGuideRailControl_windowstate = FormWindowState.Normal;
            }
        }
        #endregion

        #region 电机连接
        /// <summary>
        /// 自动连接电机
        /// </summary>
        private void AutoConnectMoto()
        {
            //定义UART传输方式，并设置参数
            UARTTransportClass uartObj = new UARTTransportClass("UART");
            // Frame format is fixed at 8 data bits, even parity, one stop bit; only the baud rate
            // and port vary between attempts.
            serial_port_conf_t serialParams = new serial_port_conf_t();
            serialParams.dataBits = 8;
            serialParams.parity = System.IO.Ports.Parity.Even;  //串口参数设为偶校验
            serialParams.stopBit = System.IO.Ports.StopBits.One;
            // Baud rates are tried in list order (115200, then 921600), and at each rate every
            // port is tried, so for two ports A and B the order is A@115200, B@115200, A@921600,
            // B@921600.
            for (int i = 0; i < cb_motobaudrate.Items.Count; i++)
            {
                serialParams.bauddRate = Convert.ToInt32(cb_motobaudrate.Items[i].ToString());
                ///在combobox中添加串口
                string[] portsList = System.IO.Ports.SerialPort.GetPortNames();
                // The port list is re-read and the combo box refilled on every baud pass, so ports
                // plugged in during probing are still seen.
                cb_motoport.Items.Clear();
                foreach (string item in portsList)
                {
                    cb_motoport.Items.Add(item);
                }
                for (ushort m = 0; m < portsList.Length; m++) //遍历每个串口
                {
                    serialParams.portName = portsList[m];
                    // The same transport object is reconfigured and reattached for each port; any
                    // connect failure just moves on to the next port.
                    uartObj.setTransportPara(serialParams);
                    motodevObj.setTransportObj(uartObj);     //设置motonodevObj类中的motonodeComm

                    if (motodevObj.connect() == true)  //如果成功连接
                    {
                        motoisconnect = true;
                        assign_moto_port_str = portsList[m];     //记录连接成功的串口
                        assign_moto_port_str_temp = assign_moto_port_str;//记录连接成功的串口临时变量
                        cb_motoport.Text = portsList[m];
                        break;
                    }
                }
                // Only the inner loop breaks on success, so this check is what stops the outer
                // baud loop from continuing.
                if (motoisconnect == true)   //如果连接成功，则显示当前波特率，并跳出循环
                {
                    cb_motobaudrate.Text = cb_motobaudrate.Items[i].ToString();
                    break;
                }
            }
            // On failure the port and baud boxes stay enabled so the user can pick again, while
            // the motion buttons are disabled until a connection exists.
            if (motoisconnect == false)  //如果连接失败，则弹出窗口提示
            {
                MessageBox.Show("电机连接失败！", "请按“确定”继续");
                bt_motoautoconnect.Text = "自动连接";
                bt_motoautoconnect.BackColor = Color.LimeGreen;
                bt_steprun.Enabled = false;
                bt_motoreset.Enabled = false;
            }
            else
            {
                // While connected, port and baud are locked; motodisconnect unlocks them.
                cb_motoport.Enabled = false;
                cb_motobaudrate.Enabled = false;
                bt_motoautoconnect.Text = "断开连接";
                bt_motoautoconnect.BackColor = Color.Red;
                bt_steprun.Enabled = true;
                bt_motoreset.Enabled = true;
            }
        }

        /// <summary>
        /// 断开电机连接
        /// </summary>
        private void motodisconnect()
        {
            // Callers that may have a move in progress stop the motor and the polling threads
            // before calling this.
            motodevObj.disconnect();
            motoisconnect = false;
            cb_motoport.Enabled = true;
            cb_motobaudrate.Enabled = true;
            assign_moto_port_str = null;
        }

        /// <summary>
        /// connect 每1秒钟调用一次，控制电机连接状态按钮的闪烁
        /// </summary>
        private void connectstatus_timer_Tick(object sender, EventArgs e)
        {
            // Even ticks paint the button WhiteSmoke and odd ticks Red, producing a one-second
            // blink only while connected.
            if (connect_timer_count % 2 == 0)
            {
                if (motoisconnect == true)
                    bt_motoautoconnect.BackColor = Color.WhiteSmoke;
            }

            else
            {
                if (motoisconnect == true)
                    bt_motoautoconnect.BackColor = Color.Red;

            }
            connect_timer_count++;
            // Wraps at 6000, an even number, so after tick 5999 (Red) the count resets to 0
            // (WhiteSmoke) and the alternation never breaks.
            if (connect_timer_count >= 6000)
                connect_timer_count = 0;
        }

        /// <summary>
        /// 手动自动连接电机按钮
        /// </summary>
        private void bt_motoautoconnect_Click(object sender, EventArgs e)
        {
            if (motoisconnect == false)
            {
                AutoConnectMoto();
            }
            else //如果已经连接，则断开电机连接
            {
                // Tear-down order: clear the running flag, send the stop, release the threads,
                // then re-enable the inputs before disconnecting.
                if (motoisrunning == true)  //如果电机正在运行，先停止电机再断开连接
                {
                    motoisrunning = false;
                    stopmotorun();//停止向前运动

                    if (!isclosethreset || !isclosethrun)  //如果电机没有停止，先停止各线程
                    {
                        isclosethreset = true;
                        isclosethrun = true;
                        Thread.Sleep(100);
                    }

                    tb_distep.Enabled = true;
                    tb_currentpos.Enabled = true;
                    rdb_runup.Enabled = true;
                    rdb_rundown.Enabled = true;
                    // The stop and motion buttons are not restored here because the disconnected
                    // state set below disables all three.
                    lb_motostate.Text = "电机状态";
                }
                motodisconnect();         //停止电机运动，并断开连接
                bt_motoautoconnect.Text = "自动连接";
                bt_motoautoconnect.BackColor = Color.LimeGreen;
                bt_motoreset.Enabled = false;
                bt_motostop.Enabled = false;
                bt_steprun.Enabled = false;
            }
        }

        /// <summary>
        /// 停止电机单步运行
        /// </summary>
        private void stopmotorun()
        {

            motodevObj.motoStop(moto_addr);  //停止电机

        }

        /// <summary>
        /// 在下拉动作结束时改变cb_motoport的文本颜色，并记录选择的串口号
        /// </summary>
        private void cb_motoport_DropDown(object sender, EventArgs e)
        {
            bool isexist = false;
            // The list is rebuilt each time it opens, so ports added or removed since the last
            // opening show up.
            cb_motoport.Items.Clear();//先清空cb_motoport控件里面的内容
            string[] portsList = System.IO.Ports.SerialPort.GetPortNames();//在combobox中添加串口
            foreach (string item in portsList)
            {
                cb_motoport.Items.Add(item);
            }
            try
            {
                // Preselects the remembered port if it is still present, otherwise the first port;
                // with no ports the selection text is cleared.
                if (portsList.Length != 0 && !string.IsNullOrEmpty(portsList[0]))
                {
                    for (ushort m = 0; m < portsList.Length; m++) //遍历每个串口
                    {
                        if (portsList[m] == assign_moto_port_str_temp)
                        {
                            cb_motoport.Text = cb_motoport.Items[m].ToString();//设置combobox的串口为记录的串口
                            isexist = true;
                        }
                    }
                    if (!isexist)
                    {
                        cb_motoport.Text = cb_motoport.Items[0].ToString();
                    }

                }
                else
                    cb_motoport.Text = null;
            }
            catch (Exception ex)
            {
                cb_motoport.Text = null;
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 在选择串口下拉框关闭时记录选择的串口
        /// </summary>
        private void cb_motoport_DropDownClosed(object sender, EventArgs e)
        {
            // Stores the user's choice so the next opening of the list preselects it.
            assign_moto_port_str_temp = cb_motoport.Text;
        }
        #endregion

        #region 电机控制
        /// <summary>
        /// 急停
        /// </summary>
        private void bt_motostop_Click(object sender, EventArgs e)
        {
            // Does nothing unless a reset or step is in progress; the button is also enabled only
            // during one.
            if (motoisrunning == true)
            {
                motoisrunning = false;
                stopmotorun();//停止向前运动

                if (!isclosethreset || !isclosethrun)  //如果电机没有停止，先停止各线程
                {
                    // Both flags are cleared whichever operation is running; the idle one is
                    // already true, so this is harmless for it.
                    isclosethreset = true;
                    isclosethrun = true;
                    Thread.Sleep(100);
                }
                tb_distep.Enabled = true;
                tb_currentpos.Enabled = true;
                rdb_runup.Enabled = true;
                rdb_rundown.Enabled = true;
                bt_motostop.Enabled = false;
                bt_motoreset.Enabled = true;
                bt_steprun.Enabled = true;
                // Because the thread is stopped through its flag and not by completion, it sends
                // no status update, so the UI is restored here.
                lb_motostate.Text = "急停";
            }
        }

        /// <summary>
        /// 行程复位
        /// </summary>
        private void bt_motoreset_Click(object sender, EventArgs e)
        {
            // Guarded by motoisrunning so a second click cannot start another move while one is
            // running.
            if (motoisrunning == false)
            {
                motoisrunning = true;
                bt_motostop.Enabled = true;

                bt_motoreset.Enabled = false;
                bt_steprun.Enabled = false;

                tb_distep.Enabled = false;
                tb_currentpos.Enabled = false;
                rdb_runup.Enabled = false;
                rdb_rundown.Enabled = false;

                // Forward drives toward the termination end and backward toward the origin; the
                // radio buttons are locked until the move ends, so the thread reads the same
                // direction.
                if (rdb_runup.Checked == true)  //方向向前
                {
                    motodevObj.motoRunToTermination(moto_addr);
                }
                else //方向向后
                {
                    motodevObj.motoRunToOrignPos(moto_addr);
                }
                lb_motostate.Text = rdb_runup.Checked ? ("正在向前复位中...") : ("正在向后复位中...");

                // The flag is cleared before the thread starts so its loop is entered on the first
                // check.
                isclosethreset = false;
                th_resetstatus = new Thread(ResetThreadMethod);
                th_resetstatus.IsBackground = true;
                th_resetstatus.Start();    //开启复位检测线程
            }
        }

        /// <summary>
        /// 复位状态检测线程
        /// </summary>
        private void ResetThreadMethod()
        {
            // Starts at 1, so a loop ended only by the stop flag, or one that never read a switch,
            // is never reported as a successful reset.
            byte state = 1;
            int tick_count = 0;//未进入开关的次数
            while (isclosethreset == false)
            {
                // Queries switch 1 for forward and switch 0 for backward; a successful read resets
                // the failure count, and a state of 0 is taken as the switch being reached.
                if (motodevObj.getSwitchState(moto_addr, rdb_runup.Checked ? (byte)1 : (byte)0, out state) == false)
                {
                    tick_count++;
                    // Twenty consecutive failed reads at 50 ms apart, about one second, end the
                    // wait.
                    if (tick_count == 20)
                    {
                        break;
                    }
                }
                else//进入开关
                {
                    tick_count = 0;
                    if (state == 0)
                    {
                        break;
                    }
                }
                Thread.Sleep(50);
            }
            // When the loop was ended by the stop flag instead, neither condition normally holds
            // and the stopping handler has already restored the UI.
            if (state == 0 || tick_count == 20)
            {
                isclosethreset = true;
                motoisrunning = false;
                // The state is forwarded so the label reads reset finished only for state 0 and
                // reset failed otherwise, including the read-timeout case.
                updateStatusWordInDelegate(1, state, 0);
            }
        }



        /// <summary>
        /// 只允许数字
        /// </summary>
        private void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through only backspace (code 8) and the digits 0 to 9, so with MaxLength 3 the
            // step box holds at most 999, which fits a ushort.
            if (e.KeyChar != 8 && !"0123456789".Contains(char.ToUpper(e.KeyChar)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared by both boxes, so leaving either one re-checks both; an empty box reverts to its
        /// last accepted value.
        /// </summary>
        private void tb_notnull_LostFocus(object sender, EventArgs e)
        {
            if (tb_distep.Text == "")  //如果为空，则恢复到刚打开时的设置
            {
                tb_distep.Text = distep_first_str;
            }
            else    //如果不为空，则更新为当前设置
            {
                distep_first_str = tb_distep.Text;
            }
            if (tb_currentpos.Text == "")  //如果为空，则恢复到刚打开时的设置
            {
                tb_currentpos.Text = currentpos_first_str;
            }
            else    //如果不为空，则更新为当前设置
            {
                currentpos_first_str = tb_currentpos.Text;
            }
        }

        /// <summary>
        /// 电机单步运行
        /// </summary>
        private void bt_steprun_Click(object sender, EventArgs e)
        {
            if (!motoisrunning)
            {
                motoisrunning = true;
                bt_motostop.Enabled = true;

                bt_motoreset.Enabled = false;
                bt_steprun.Enabled = false;

                tb_distep.Enabled = false;
                tb_currentpos.Enabled = false;
                rdb_runup.Enabled = false;
                rdb_rundown.Enabled = false;

                try
                {
                    // A parse failure here, or an exception from the device call, lands in the
                    // catch, which puts the UI back to idle.
                    moto_per_step_dis = Convert.ToUInt16(tb_distep.Text);
                    current_pos = Convert.ToInt32(tb_currentpos.Text);

                    // Converts centimetres to motor steps at 10000 steps per 3 cm; for example 10
                    // cm gives 10 / 3 × 10 × 1000 = 33333.3, truncated to 33333 steps.
                    uint n = (uint)((double)moto_per_step_dis / 3 * 10 * 1000);
                    // The device call returns without waiting for the move; RunThreadMethod tracks
                    // completion afterwards.
                    motodevObj.motoRunAsync(moto_addr, rdb_runup.Checked ? (MOTO_DIR.MOTO_DIR_UP) : (MOTO_DIR.MOTO_DIR_DOWN), n);

                    lb_motostate.Text = rdb_runup.Checked ? ("正在向前运行" + tb_distep.Text + "cm中...") : ("正在向后运行" + tb_distep.Text + "cm中...");

                    // The flag is cleared just before the thread starts so the thread's loop is
                    // entered; the catch sets it back so no stale running state remains.
                    isclosethrun = false;
                    th_runstatus = new Thread(RunThreadMethod);
                    th_runstatus.IsBackground = true;
                    th_runstatus.Start();    //开启运行检测线程
                }
                catch (Exception ex)
                {
                    lb_motostate.Text = ex.Message;
                    MessageBox.Show("运行失败！", "点击“确定”继续");

                    isclosethrun = true;

                    bt_motostop.Enabled = false;
                    bt_motoreset.Enabled = true;
                    bt_steprun.Enabled = true;

                    tb_distep.Enabled = true;
                    tb_currentpos.Enabled = true;
                    rdb_runup.Enabled = true;
                    rdb_rundown.Enabled = true;

                    motoisrunning = false;
                }
            }
        }

        /// <summary>
        /// 运行状态检测线程
        /// </summary>
        private void RunThreadMethod()
        {
            // Starts at 1 so the loop runs at least once; the device's remaining-step count then
            // drives the loop.
            int steps = 1;  //剩余运行的步数
            while (isclosethrun == false && steps != 0)
            {
                steps = motodevObj.getMotoState(moto_addr);
                // Converts remaining steps back to millimetres at 30 mm per 10000 steps; for
                // example 33333 steps gives 3.3333 × 30 = 99.999, shown as 99 mm.
                updateStatusWordInDelegate(3, 0, (int)((float)steps / (10 * 1000) * 30));
                Thread.Sleep(10);
            }
            // Only normal completion reports back; an early exit through the flag leaves the UI to
            // the stop handler.
            if (steps == 0) //剩余步数为0，表示运行完成
            {
                isclosethrun = true;
                motoisrunning = false;
                updateStatusWordInDelegate(2, 0, 0);
            }
        }

        /// <summary>
        /// The delegate lets worker threads re-enter updateStatusWordInDelegate on the UI thread
        /// with the same three arguments.
        /// </summary>
        private delegate void updateStatusStripDelegate(Byte arg1, Byte arg2, int value);
        private void updateStatusWordInDelegate(Byte arg1, Byte arg2, int value)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Invoke blocks the worker until the UI thread has run the update, so each
                    // progress message is shown before the next poll.
                    this.Invoke(new updateStatusStripDelegate(updateStatusWordInDelegate), new object[] { arg1, arg2, value });
                }
                else
                {
                    // arg1 chooses the message: 1 is reset ended (arg2 is the switch state), 2 is
                    // step completed, 3 is progress (value is the remaining millimetres).
                    switch (arg1)
                    {
                        case 1:   //复位结束
                            bt_motostop.Enabled = false;
                            bt_motoreset.Enabled = true;
                            bt_steprun.Enabled = true;

                            tb_distep.Enabled = true;
                            tb_currentpos.Enabled = true;
                            rdb_runup.Enabled = true;
                            rdb_rundown.Enabled = true;

                            lb_motostate.Text = arg2 == 0 ? ("复位结束") : ("复位失败");
                            break;
                        case 2:   //运行正常结束
                            bt_motostop.Enabled = false;
                            bt_motoreset.Enabled = true;
                            bt_steprun.Enabled = true;

                            tb_distep.Enabled = true;
                            tb_currentpos.Enabled = true;
                            rdb_runup.Enabled = true;
                            rdb_rundown.Enabled = true;

                            lb_motostate.Text = "运行结束";

                            // Forward decreases the distance and backward increases it, by the
                            // step converted from cm to mm; for example 1000 mm minus 10 cm
                            // forward gives 1000 − 100 = 900.
                            tb_currentpos.Text = (rdb_runup.Checked ? (current_pos - moto_per_step_dis * 10) : (current_pos + moto_per_step_dis * 10)).ToString();   //刷新当前位置
                            break;
                        case 3://已运行
                            lb_motostate.Text = "还需" + (rdb_runup.Checked ? "向前" : "向后") + "运行" + value + "mm...";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while invoking or updating is written to the console and dropped,
                // so the worker thread keeps running.
                Console.Write("委托：" + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// 心跳定时器，检测电机是否掉线
        /// </summary>
        private void heartbeat_timer_Tick(object sender, EventArgs e)
        {
            // A connection counts as lost as soon as its port name is missing from the system
            // list; the device itself is not queried.
            bool isexist = false;
            string[] portsList = System.IO.Ports.SerialPort.GetPortNames();//获取当前串口列表
            for (int i = 0; i < portsList.Length; i++)
            {
                if (motoisconnect == true && portsList[i] == assign_moto_port_str)
                {
                    isexist = true;
                }
            }

            // Runs the same stop-then-disconnect sequence as the disconnect button, leaving the
            // form ready for a new automatic connect.
            if (motoisconnect == true && isexist == false)
            {
                if (motoisrunning == true)
                {
                    motoisrunning = false;
                    stopmotorun();//停止向前运动

                    if (!isclosethreset || !isclosethrun)  //如果电机没有停止，先停止各线程
                    {
                        isclosethreset = true;
                        isclosethrun = true;
                        Thread.Sleep(100);
                    }
                    tb_distep.Enabled = true;
                    tb_currentpos.Enabled = true;
                    rdb_runup.Enabled = true;
                    rdb_rundown.Enabled = true;
                    lb_motostate.Text = "电机状态";
                }
                motodisconnect();         //停止电机运动，并断开连接
                bt_motoautoconnect.Text = "自动连接";
                bt_motoautoconnect.BackColor = Color.LimeGreen;
                bt_motoreset.Enabled = false;
                bt_motostop.Enabled = false;
                bt_steprun.Enabled = false;
            }
        }
    }
}
