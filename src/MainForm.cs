/*
 * The main window of a ToF16X sensor client, which drives either a UART or a CAN device, whichever
 * SharedObjects picked before this form opened. On load it takes that device and connects it
 * unless it is already connected. It then shows the sensor's UUID and version and either hides the
 * CAN area or fills it from the selected CAN sensor. Single shots are read directly; continuous
 * sampling registers the form as an observer, so samples arrive on another thread and are
 * marshalled back to the UI. Menu and CAN buttons send one command each and report success or
 * failure. The issample and isconnect flags in SharedObjects are the shared state that every path
 * keeps in step.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Utils;
using static CyvoVia.Tof16xcan_device_class;

namespace CyvoVia
{
    //主窗口：传感器信息、测量、统计、配置与CAN参数//
    public partial class MainForm : Form, Utils.InterfaceObserver
    {
        //程序所在目录（Util记录文件用）//
        public static string CUR_DIR;

        /// <summary>
        /// Both are process-wide singletons. The mode, connection, sampling and guide-rail flags
        /// read below live in global, so other forms see the same values.
        /// </summary>
        private SharedObjects global = SharedObjects.getInstance();
        private Util util = Util.getInstance();

        /// <summary>
        /// Only the device picked by isuartObj in MainForm_Load is used; every handler tests
        /// isuartObj the same way. subject is that device seen as an observable, for the
        /// continuous samples.
        /// </summary>
        private Tof16xcan_device_class candevObj = null;
        private Tof16xuart_device_Class uartdevObj = null;
        private InterfaceSubject subject = null;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            CUR_DIR = AppDomain.CurrentDomain.BaseDirectory;
            // Mode is fixed once here. subject points at the same object as the chosen device, so
            // the observer calls later need no mode test.
            if (global.isuartObj)
            {
                uartdevObj = global.uartdevObj;
                subject = uartdevObj;
            }
            else
            {
                candevObj = global.candevObj;
                subject = candevObj;
            }
            // Runs before the connect attempt, so the failure note below is already looked up
            // after changeLanguage has applied global.Language.
            MainFormInitLanguage();
            // Auto-connect hands over a connected device; the manual UART path and the CAN path
            // (CANDeviceList disconnects on closing) hand over one that is not connected yet.
            if (!global.isconnect)
            {
                if (global.isuartObj ? uartdevObj.connect() : candevObj.connect())
                {
                    global.isconnect = true;
                }
                else
                {
                    MessageBox.Show(global.getLocalizationString("KEY_MAIN_NOTE_CONNECT_FAIL"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                    // Closing from inside Load ends the form; the return keeps the code below from
                    // querying a device that never connected.
                    this.Hide();
                    this.Close();
                    return;
                }
            }
            //标题：版本号与端口//
            this.Text = "RALTERIX-ToF16X Client-V" + global.clientversion.major.ToString() + "." + global.clientversion.minor.ToString() + "." + global.clientversion.rev.ToString() + "  " + global.assign_port;
            //读取传感器信息//
            SensorInfoTypeDef info;
            // On failure the UUID and version boxes stay empty and no note is shown.
            if (global.isuartObj ? uartdevObj.GetSensorInfo(out info) : candevObj.GetSensorInfo(out info))
            {
                tb_uuid.Text = util.ToHexString(info.UUID, info.UUID.Length);
                // No zero padding is added: year 23, month 5, day 9, major 1, minor 2 gives
                // "2023-5-9  V1.2".
                tb_version.Text = "20" + info.version.year + "-" + info.version.month + "-" + info.version.day + "  V" + info.version.major + "." + info.version.minor;
            }
            //CAN参数只在CAN模式显示//
            if (global.isuartObj)
            {
                pn_caninfo.Visible = false;
                gb_canparam.Visible = false;
                // Narrows the window to end where the CAN group begins, cutting off the CAN area
                // on the right.
                this.ClientSize = new Size(gb_canparam.Left, this.ClientSize.Height);
            }
            else
            {
                // Only reached in CAN mode, because ShowCANSensor reads candevObj, which is null
                // in UART mode.
                ShowCANSensor();
            }
        }

        public void MainFormInitLanguage()
        {
            global.changeLanguage(global.Language);
            tsm_setting.Text = global.getLocalizationString("KEY_MAIN_TSM_SETTING");
            tsm_othersetting.Text = global.getLocalizationString("KEY_MAIN_TSM_OTHER_SETTING");
            tsm_saveuser.Text = global.getLocalizationString("KEY_MAIN_TSM_SAVE_USER");
            tsm_restoreuser.Text = global.getLocalizationString("KEY_MAIN_TSM_RESTORE_USER");
            tsm_savefactory.Text = global.getLocalizationString("KEY_MAIN_TSM_SAVE_FACTORY");
            tsm_restorefactory.Text = global.getLocalizationString("KEY_MAIN_TSM_RESTORE_FACTORY");
            tsm_guiderail.Text = global.getLocalizationString("KEY_MAIN_TSM_GUIDE_RAIL");
            gb_sensorinfo.Text = global.getLocalizationString("KEY_MAIN_GB_SENSOR_INFO");
            lb_version.Text = global.getLocalizationString("KEY_MAIN_LB_VERSION");
            lb_sensorid.Text = lb_cansensorid.Text = global.getLocalizationString("KEY_MAIN_LB_SENSOR_ID");
            lb_frametype.Text = lb_canframetype.Text = global.getLocalizationString("KEY_MAIN_LB_FRAME_TYPE");
            lb_frameid.Text = lb_canframeid.Text = global.getLocalizationString("KEY_MAIN_LB_FRAME_ID");
            gb_measure.Text = global.getLocalizationString("KEY_MAIN_GB_MEASURE");
            rb_single.Text = global.getLocalizationString("KEY_MAIN_RD_SINGLE");
            rb_continuous.Text = global.getLocalizationString("KEY_MAIN_RD_CONTINUOUS");
            // The caption follows issample, so re-running this method during a continuous run
            // still shows Stop.
            bt_start.Text = global.getLocalizationString(global.issample ? "KEY_MAIN_BT_STOP" : "KEY_MAIN_BT_START");
            lb_distance.Text = global.getLocalizationString("KEY_MAIN_LB_DISTANCE");
            lb_intensity.Text = global.getLocalizationString("KEY_MAIN_LB_INTENSITY");
            lb_ambient.Text = global.getLocalizationString("KEY_MAIN_LB_AMBIENT");
            lb_accuracy.Text = global.getLocalizationString("KEY_MAIN_LB_ACCURACY");
            gb_statistics.Text = global.getLocalizationString("KEY_MAIN_GB_STATISTICS");
            lb_count.Text = global.getLocalizationString("KEY_MAIN_LB_COUNT");
            lb_max.Text = global.getLocalizationString("KEY_MAIN_LB_MAX");
            lb_min.Text = global.getLocalizationString("KEY_MAIN_LB_MIN");
            lb_average.Text = global.getLocalizationString("KEY_MAIN_LB_AVERAGE");
            lb_stddev.Text = global.getLocalizationString("KEY_MAIN_LB_STD_DEV");
            gb_samples.Text = global.getLocalizationString("KEY_MAIN_GB_SAMPLES");
            gb_canparam.Text = global.getLocalizationString("KEY_MAIN_GB_CAN_PARAMS");
            bt_readcanparam.Text = global.getLocalizationString("KEY_MAIN_BT_GET");
            lb_terminalres.Text = global.getLocalizationString("KEY_MAIN_LB_TERMINAL_RES");
            lb_startsample.Text = global.getLocalizationString("KEY_MAIN_LB_START_SAMPLE");
            ck_terminalres.Text = ck_startsample.Text = global.getLocalizationString("KEY_MAIN_CK_ENABLE");
            lb_preheat.Text = global.getLocalizationString("KEY_MAIN_LB_PREHEAT");
            lb_timeout.Text = global.getLocalizationString("KEY_MAIN_LB_TIMEOUT");
            lb_freqdiv.Text = global.getLocalizationString("KEY_MAIN_LB_FREQ_DIV");
            bt_setcanframetype.Text = bt_setcanframeid.Text = bt_setterminalres.Text = bt_setstartsample.Text = bt_setpreheat.Text
                = bt_settimeout.Text = bt_setfreqdiv.Text = bt_setcansensorid.Text = global.getLocalizationString("KEY_MAIN_BT_SET");
            bt_restorecanfactory.Text = global.getLocalizationString("KEY_MAIN_BT_RESTORE_CAN_FACTORY");
            //帧类型下拉项顺序即CANFrameTypeDef的值//
            Tof16xcan_device_class conv = new Tof16xcan_device_class("");
            cb_canframetype.Items.Clear();
            cb_canframetype.Items.Add(conv.CANFrameTypeDefToString(CANFrameTypeDef.STANDARD_FRAME, global.Language));
            cb_canframetype.Items.Add(conv.CANFrameTypeDefToString(CANFrameTypeDef.EXTEND_FRAME, global.Language));
            // Each run resets the choice to the first item and drops any earlier selection.
            cb_canframetype.SelectedIndex = 0;
        }

        //CAN模式：当前选中传感器的ID、帧类型、帧ID//
        private void ShowCANSensor()
        {
            CANBUSDeviceInfoTypeDef sel = candevObj.Select_sensor_device_info;
            // Lower-case hex with no padding, so ID 26 shows as "0x1a". The same text seeds the
            // editable ID box that bt_setcansensorid_Click parses as hex.
            tb_sensorid.Text = tb_cansensorid.Text = "0x" + sel.sensor_id.ToString("x");
            tb_frametype.Text = candevObj.CANFrameTypeDefToString(sel.frame_type, global.Language);
            // Extended (29-bit) IDs pad to 8 hex digits and standard (11-bit) IDs to 3. For
            // frame_id 0x12 this gives "0x00000012" or "0x012".
            tb_frameid.Text = "0x" + sel.frame_id.ToString((sel.frame_type == CANFrameTypeDef.EXTEND_FRAME) ? "x8" : "x3");
        }

        private void ShowNote(string key)
        {
            MessageBox.Show(global.getLocalizationString(key), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
        }

        private void ShowResult(bool flag)
        {
            ShowNote(flag ? "KEY_MAIN_NOTE_SUCCESS" : "KEY_MAIN_NOTE_FAIL");
        }

        #region 测量
        private void bt_start_Click(object sender, EventArgs e)
        {
            // One button both starts and stops. While sampling, issample takes precedence over the
            // radio buttons, which SetSampling disables anyway.
            if (global.issample)
            {
                StopContinuous();
            }
            else if (rb_single.Checked)
            {
                SampleDataTypeDef data;
                if (global.isuartObj ? uartdevObj.SingleShot(out data) : candevObj.SingleShot(out data))
                    ShowSample(data);
                else
                    ShowNote("KEY_MAIN_NOTE_SAMPLE_FAIL");
            }
            else
            {
                // The observer is registered and notification is enabled before ContinuousShot, so
                // samples sent right after the start reach this form.
                subject.addObserver(this, ISubjectEvent.ISubject_Event_DataRecvd | ISubjectEvent.ISubject_Event_DevDisconnect);
                subject.setEnableNotify(true);
                if (global.isuartObj)
                    uartdevObj.ContinuousShot();
                else
                    candevObj.ContinuousShot();
                SetSampling(true);
            }
        }

        //停止连续测量（未在测量时不做任何事）//
        private void StopContinuous()
        {
            // This guard lets DeviceLost and FormClosing call it without first checking whether a
            // run is active.
            if (!global.issample)
                return;
            if (global.isuartObj)
                uartdevObj.StopSample();
            else
                candevObj.StopSample();
            // Undoes the start steps in reverse order: notification off, then the observer
            // removed, then the UI unlocked.
            subject.setEnableNotify(false);
            subject.removeObserver(this);
            SetSampling(false);
        }

        //测量中禁止切换模式、菜单与CAN参数操作//
        private void SetSampling(bool on)
        {
            global.issample = on;
            bt_start.Text = global.getLocalizationString(on ? "KEY_MAIN_BT_STOP" : "KEY_MAIN_BT_START");
            rb_single.Enabled = rb_continuous.Enabled = menuStrip1.Enabled = gb_canparam.Enabled = !on;
        }

        /// <summary>
        /// Called on the transport's receive thread; the UI is updated on its own thread.
        /// </summary>
        public void newEventHandler(ISubjectEventArgs e)
        {
            // Any event carrying RID_DISTANCE_DATA is cast to SampleDataTypeDef. Other data events
            // are ignored. BeginInvoke queues the work on the UI thread without making the receive
            // thread wait.
            if (e.rid == RID_DISTANCE_DATA)
                BeginInvoke(new Action<SampleDataTypeDef>(ShowSample), (SampleDataTypeDef)e.data);
            else if (e.e_type == ISubjectEvent.ISubject_Event_DevDisconnect)
                BeginInvoke(new Action(DeviceLost));
        }

        private void DeviceLost()
        {
            // StopContinuous runs while isconnect is still true and still sends StopSample to the
            // device; the flag is cleared after it.
            StopContinuous();
            global.isconnect = false;
            ShowNote("KEY_MAIN_NOTE_DISCONNECT");
        }

        //显示最新采样，列表最新在前，统计最近Sample_Number个距离(mm)//
        private void ShowSample(SampleDataTypeDef data)
        {
            // The box shows the value to three decimals. The list stores it times 1000, rounded to
            // an int, so 1.2346 shows "1.235" and stores 1235.
            tb_distance.Text = data.distance.ToString("0.000");
            tb_intensity.Text = data.recv_signal_intensity.ToString();
            tb_ambient.Text = data.env_infrared_intensity.ToString();
            tb_accuracy.Text = data.accuracy_instruction.ToString();
            lb_samples.Items.Insert(0, (int)Math.Round(data.distance * 1000));
            // The newest sample is at index 0, so trimming from the end drops the oldest. If
            // Sample_Number was lowered, one call removes several items.
            while (lb_samples.Items.Count > (int)global.Sample_Number)
                lb_samples.Items.RemoveAt(lb_samples.Items.Count - 1);
            // This cast holds because the line above is the only place that inserts items, and it
            // always inserts ints.
            int[] num = lb_samples.Items.Cast<int>().ToArray();
            tb_count.Text = num.Length.ToString();
            tb_max.Text = util.GetMax(num).ToString();
            tb_min.Text = util.GetMin(num).ToString();
            tb_average.Text = util.GetAverage(num).ToString("0.00");
            tb_stddev.Text = util.GetStandardDeviation(num).ToString("0.00");
        }
        #endregion

        #region 菜单
        private void tsm_othersetting_Click(object sender, EventArgs e)
        {
            // A modal dialog: this form waits until it closes.
            OtherSetting othersetting = new OtherSetting();
            othersetting.StartPosition = FormStartPosition.CenterParent;
            othersetting.ShowDialog(this);
        }

        //导轨控制窗口同时只开一个，关闭时由其清除标志//
        private void tsm_guiderail_Click(object sender, EventArgs e)
        {
            // The flag is set before Show and cleared by the guide-rail window, so repeated clicks
            // open at most one window.
            if (global.formGuideRailControl_exist)
                return;
            global.formGuideRailControl_exist = true;
            GuideRailControl guiderail = new GuideRailControl();
            guiderail.WindowState = global.formGuideRailControl_windowstate;
            guiderail.Show(this);
        }

        private void tsm_saveuser_Click(object sender, EventArgs e)
        {
            // Each of these four menu commands sends one device call and turns its bool into the
            // success or failure note.
            ShowResult(global.isuartObj ? uartdevObj.SaveuserSetting() : candevObj.SaveuserSetting());
        }

        private void tsm_restoreuser_Click(object sender, EventArgs e)
        {
            ShowResult(global.isuartObj ? uartdevObj.RestoreuserSetting() : candevObj.RestoreuserSetting());
        }

        private void tsm_savefactory_Click(object sender, EventArgs e)
        {
            ShowResult(global.isuartObj ? uartdevObj.SavefactorySetting() : candevObj.SavefactorySetting());
        }

        private void tsm_restorefactory_Click(object sender, EventArgs e)
        {
            ShowResult(global.isuartObj ? uartdevObj.RestorefactorySetting() : candevObj.RestorefactorySetting());
        }
        #endregion

        #region CAN参数
        private void bt_readcanparam_Click(object sender, EventArgs e)
        {
            SensorParamTypeDef param;
            // Only reachable in CAN mode, since the CAN group is hidden in UART mode; candevObj is
            // therefore set here.
            if (candevObj.GetCANParamTable(out param))
            {
                // This relies on the combo order matching the enum values, set up in
                // MainFormInitLanguage.
                cb_canframetype.SelectedIndex = (int)param.can_frame_type;
                tb_canframeid.Text = "0x" + param.can_frame_id.ToString("x");
                ck_terminalres.Checked = param.is_terminal_res_en;
                ck_startsample.Checked = param.is_start_sensor_sample;
                tb_preheat.Text = param.start_sensor_preheat_time.ToString();
                tb_timeout.Text = param.timeout.ToString();
                tb_freqdiv.Text = param.data_out_freq_div.ToString();
            }
            else
            {
                ShowNote("KEY_MAIN_NOTE_FAIL");
            }
        }

        /// <summary>
        /// set parses the text box and sends; a text that does not parse throws before anything
        /// is sent and shows the input note instead.
        /// </summary>
        private void SetCANParam(Func<bool> set)
        {
            bool flag;
            try
            {
                // Any exception from set is caught, whether from parsing the text or from the
                // device call, and it shows the same input note.
                flag = set();
            }
            catch
            {
                ShowNote("KEY_MAIN_NOTE_INPUT_ERROR");
                return;
            }
            ShowResult(flag);
            // Runs only when set returned without throwing, even on failure, so the read-only
            // sensor ID, frame type and frame ID boxes show what candevObj now holds.
            ShowCANSensor();
        }

        private void bt_setcanframetype_Click(object sender, EventArgs e)
        {
            SetCANParam(() => candevObj.SetCANInterfaceFrametype((CANFrameTypeDef)cb_canframetype.SelectedIndex));
        }

        private void bt_setcanframeid_Click(object sender, EventArgs e)
        {
            // Parsed as base 16. Convert accepts an optional "0x" prefix, so the "0x…" text
            // written by bt_readcanparam_Click can be sent back unchanged.
            SetCANParam(() => candevObj.SetCANInterfaceFrameID(Convert.ToUInt32(tb_canframeid.Text, 16)));
        }

        private void bt_setterminalres_Click(object sender, EventArgs e)
        {
            SetCANParam(() => candevObj.SetTerminalRes(ck_terminalres.Checked));
        }

        private void bt_setstartsample_Click(object sender, EventArgs e)
        {
            SetCANParam(() => candevObj.StartSensorIsContinuousSample(ck_startsample.Checked));
        }

        private void bt_setpreheat_Click(object sender, EventArgs e)
        {
            // Decimal byte: text such as "300", or a negative number, throws and shows the input
            // note, so nothing is sent.
            SetCANParam(() => candevObj.SetStartSensorPreheatTime(Convert.ToByte(tb_preheat.Text)));
        }

        private void bt_settimeout_Click(object sender, EventArgs e)
        {
            // Decimal unsigned 32-bit; a leading minus sign or a value above uint.MaxValue throws.
            SetCANParam(() => candevObj.SetContinuousModeTimeoutWaitTime(Convert.ToUInt32(tb_timeout.Text)));
        }

        private void bt_setfreqdiv_Click(object sender, EventArgs e)
        {
            SetCANParam(() => candevObj.SetDataOutFreqDivider(Convert.ToByte(tb_freqdiv.Text)));
        }

        private void bt_setcansensorid_Click(object sender, EventArgs e)
        {
            // Hex byte: "0x1a" sends 26, while "0x100" overflows and shows the input note.
            SetCANParam(() => candevObj.SetSensorID(Convert.ToByte(tb_cansensorid.Text, 16)));
        }

        private void bt_restorecanfactory_Click(object sender, EventArgs e)
        {
            // Takes no input; it goes through SetCANParam so the result note and the refresh of
            // the CAN sensor boxes are the same as for the set buttons.
            SetCANParam(() => candevObj.RestoreCANFactorySetting());
        }
        #endregion

        //关闭：停止连续测量，移除观察者，断开设备//
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping first removes the observer and disables notification before the link is
            // closed.
            StopContinuous();
            if (global.isuartObj)
                uartdevObj.disconnect();
            else
                candevObj.disconnect();
            // The flag is cleared without checking what disconnect did, so the next MainForm_Load
            // will try to connect again.
            global.isconnect = false;
        }
    }
}
