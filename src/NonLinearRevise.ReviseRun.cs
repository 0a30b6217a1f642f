/*
 * Runs a nonlinearity calibration of distance sensors on a motorised rail. The start button checks
 * the entered distances, stores them in system.ini, sizes per-sensor buffers and starts a
 * background thread; pressing it again raises isclosethrevise, and the thread returns at its next
 * check. The thread runs the motor to its end switch and then to the start position, and clears
 * each connected sensor's table. It then steps up the rail taking filtered readings, builds a
 * correction table indexed by measured distance, processes it and writes it to the sensor, then
 * steps back down taking test readings. Results may be handed to a second thread that writes CSV
 * logs, with isrecording guarding it, while the remaining handlers keep the text boxes numeric and
 * within the rail and maintain the device list and list view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using CyvoVia;
using System.Diagnostics;
using System.IO;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Forms.DataVisualization.Charting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;
using System.Runtime.Remoting.Messaging;

namespace CyvoVia
{
    public partial class NonLinearRevise : Form
    {
        /// <summary>
        /// Toggles a calibration run. isrevising picks the branch, so the same button both starts
        /// and stops.
        /// </summary>
        private void bt_startrevise_Click(object sender, EventArgs e)
        {
            if (!isrevising)
            {   //if or not is revising
                //start revise
                if (!motoisconnct || (!port1isconnect && !port2isconnect))
                {
                    MessageBox.Show("电机未连接/设备未连接", "点击“确定”继续", MessageBoxButtons.OK);
                    return;
                }
                try
                {
                    // start_offset is in mm, while moto_start_pos, run_distance and the step are
                    // in cm, as the later value_real sum (start_offset + moto_start_pos * 10 +
                    // ...) shows. Convert.ToByte limits the step to 0–255, and any parse or
                    // overflow failure lands in the catch.
                    start_offset = Convert.ToUInt32(tb_disstartoffset.Text);
                    moto_start_pos = Convert.ToUInt32(tb_motostartpos.Text);
                    UInt32 run_distance = Convert.ToUInt32(tb_motorundistance.Text);
                    moto_per_step_dis = Convert.ToByte(tb_distep.Text);
                    // Number of measuring positions, including the first. For example, a run of
                    // 100 and a step of 3 give ceil(33.33) = 34 moves plus 1 = 35 points. A run
                    // that is not a multiple of the step is rounded up.
                    moto_step = (uint)(Math.Ceiling(run_distance / (float)moto_per_step_dis)) + 1;
                    // Motor pulses per step, at 10000 pulses per 3 units of travel. A step of 3
                    // gives 10000, and a step of 5 gives 16666 after truncation.
                    moto_perstep_pwm = (uint)(moto_per_step_dis / 3.0 * 10000);
                    // The rail is 500 cm long, so the run must end on the rail. The rail travels
                    // the whole number of steps, which may be longer than run_distance.
                    if (moto_start_pos + (moto_step - 1) * moto_per_step_dis > GUIDE_TAIL_MAX_LENGTH)
                    {
                        MessageBox.Show("导轨初始位置 + 导轨运行长度 > 导轨长度？", "点击“确定”继续", MessageBoxButtons.OK);
                        return;
                    }
                    // The far end of the run, converted to cm (start_offset / 10) and divided by
                    // the step, must be a valid revise_table index. For example, offset 50, start
                    // 100, run 200 and step 3 give (5 + 300) / 3 = 101.7.
                    if (((start_offset / 10f + moto_start_pos + run_distance) / moto_per_step_dis) > (REVISE_TABLE_SIZE-1))
                    {
                        MessageBox.Show("（起始偏置 + 导轨初始位置 + 导轨运行长度） / 步长 > 校正表长度（127）？", "点击“确定”继续", MessageBoxButtons.OK);
                        return;
                    }
                    // At least one whole step is required, so moto_step is at least 2.
                    if (run_distance < moto_per_step_dis)
                    {
                        MessageBox.Show("运行距离 < 步长？", "点击“确定”继续", MessageBoxButtons.OK);
                        return;
                    }
                }
                catch (System.Exception ee)
                {
                    // A value that does not parse or fit leaves the run unstarted.
                    Console.WriteLine(ee.Message);
                    MessageBox.Show(ee.Message, "点击“确定”继续", MessageBoxButtons.OK);
                    return;
                }
                // Set only after every check has passed. The stop branch and the thread both read
                // this flag.
                isrevising = true;

                // The accepted inputs are saved under the REVISE section of system.ini in the
                // working directory, written from the text boxes as typed.
                string CurrentFullPath = System.IO.Directory.GetCurrentDirectory();
                string IniFilePath = Path.Combine(CurrentFullPath, "system.ini");
                IniFileClass.Ini_Open(IniFilePath);

                IniFileClass.Ini_Write("REVISE", "startoffset", this.tb_disstartoffset.Text, IniFilePath);
                IniFileClass.Ini_Write("REVISE", "step", this.tb_distep.Text, IniFilePath);
                IniFileClass.Ini_Write("REVISE", "startpos", this.tb_motostartpos.Text, IniFilePath);
                IniFileClass.Ini_Write("REVISE", "rundistance", this.tb_motorundistance.Text, IniFilePath);



                // Disables motor reset and the table, step and test buttons for the length of the
                // run. The stop branch below re-enables the same set.
                bt_motoscramstop.Enabled = true;
                bt_motoreset.Enabled = false;
                lb_motostate.Text = "正在校正中...";
                bt_startrevise.BackColor = Color.Red;
                bt_startrevise.Text = "停止校正";
                bt_getcurrentdevrevisetable.Enabled = false;
                bt_clearcurrentdevrevisetable.Enabled = false;
                bt_getcurrentdevstep.Enabled = false;
                bt_starttest.Enabled = false;

                isopenth1 = false;
                isopenth2 = false;

                Thread.Sleep(500);

                // Slots are 1-based in the loop and 0-based in the arrays. Only slots with a
                // nonzero portid get fresh buffers, each sized moto_step, plus a zero-filled
                // revise_table, so any table slot that no measurement lands in stays 0.
                for (int i = 1; i <= SENSOR_SCAN_NUM; i++)
                {
                    if (sensorlist1data[i-1].portid > 0 )
                    {
                        // resiveresult starts true and is ANDed with device results during the
                        // run. Once it is false, the sensor is skipped by the measuring, writing
                        // and test loops.
                        sensorlist1data[i-1].resiveresult = true;
                        sensorlist1data[i - 1].value_real = new UInt16[moto_step];
                        sensorlist1data[i - 1].value_message = new UInt16[moto_step];
                        sensorlist1data[i - 1].value_deviation = new sbyte[moto_step];
                        sensorlist1data[i - 1].value_test_message = new UInt16[moto_step];
                        sensorlist1data[i - 1].value_test_deviation = new Int16[moto_step];
                        sensorlist1data[i - 1].revise_table = new sbyte[REVISE_TABLE_SIZE];

                    }
                    if (sensorlist2data[i - 1].portid > 0)
                    {
                        sensorlist2data[i - 1].resiveresult = true;
                        sensorlist2data[i - 1].value_real = new UInt16[moto_step];
                        sensorlist2data[i - 1].value_message = new UInt16[moto_step];
                        sensorlist2data[i - 1].value_deviation = new sbyte[moto_step];
                        sensorlist2data[i - 1].value_test_message = new UInt16[moto_step];
                        sensorlist2data[i - 1].value_test_deviation = new Int16[moto_step];
                        sensorlist2data[i - 1].revise_table = new sbyte[REVISE_TABLE_SIZE];
                    }
                }

                // Cleared before the thread starts so that its first checks do not end it at once.
                // IsBackground lets the process exit without waiting for the thread.
                isclosethrevise = false;
                th_revise = new System.Threading.Thread(ReviseThreadMethod);
                th_revise.IsBackground = true;
                th_revise.Start();
            }
            else
            {
                //stop revise
                isrevising = false;
                isclosethrevise = true;
                stopmotorun();
                // Also raises isclosethreset if it was down, then waits 100 ms before the controls
                // are re-enabled.
                if (!isclosethreset)
                {
                    isclosethreset = true;
                    Thread.Sleep(100);
                }
                bt_startrevise.Enabled = true;
                bt_motoscramstop.Enabled = false;
                bt_motoreset.Enabled = true;
                lb_motostate.Text = "停止校正";
                bt_startrevise.BackColor = Color.Orange;
                bt_startrevise.Text = "开始校正";
                bt_getcurrentdevrevisetable.Enabled = true;
                bt_clearcurrentdevrevisetable.Enabled = true;
                bt_getcurrentdevstep.Enabled = true;
                bt_starttest.Enabled = true;
            }
        }

        /// <summary>
        /// Runs the whole calibration off the UI thread. Loops check isclosethrevise so that a stop
        /// returns promptly, and any exception resets isrevising and isclosethrevise and reports
        /// status 1.
        /// </summary>
        private void ReviseThreadMethod()
        {
            try
            {

                motodevObj.motoRunToTermination(moto_addr);//switch1 of motor dir
                byte switch_state = 1;
                int cnt = 0;
                // Polls end switch 1 every 50 ms while the motor runs toward it, and a reading of
                // 0 means triggered. cnt counts failed reads in a row and resets on any good one,
                // so 20 failures in a row, about one second, report status 1 and abandon the run.
                while (!isclosethrevise)
                {
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_FIND_HOME, 0, 0);
                    if (!motodevObj.getSwitchState(moto_addr,1,out switch_state)){
                        if(++cnt== 20) //switch no resive result
                        {
                            updateRunStatusInDelegate(1, 0, 0);
                            return;
                        }
                    }
                    else
                    {
                        cnt = 0;
                        if (switch_state == 0) //switch is triggered
                            break;
                    }
                    Thread.Sleep(50);
                }
                // A stop while homing ends the run before the move to the start position.
                if (isclosethrevise)
                    return;

                // Start position in pulses, on the same 10000-per-3 scale as moto_perstep_pwm: 90
                // gives 300000.
                UInt32 start_position = (UInt32)(moto_start_pos / 3.0 * 10000);
                motodevObj.motoRunAsync(moto_addr, MOTO_DIR.MOTO_DIR_UP, start_position);
                // Busy-waits without sleeping until the motor reports state 0, posting a status on
                // each pass.
                while (motodevObj.getMotoState(moto_addr) != 0)//switch2 of motor dir
                {
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_MOVETO_STARTPOS, 0, 0);
                    if (isclosethrevise)
                        return;
                }

                // Clears the table in every connected sensor before measuring, so the readings
                // below are taken after that clear. SetUARTPortSwitch(i) selects channel i before
                // each device call, and a failed clear marks that sensor failed.
                for (byte i = 1; i <= SENSOR_SCAN_NUM; i++)
                {
                    if (isclosethrevise)
                        return;
                    if (port1isconnect && sensorlist1data[i - 1].portid > 0)
                    {
                        uartdevObj1.SetUARTPortSwitch(i);
                        sensorlist1data[i - 1].resiveresult &= uartdevObj1.ClearNonLinearTable();
                    }
                    if (port2isconnect && sensorlist2data[i - 1].portid > 0)
                    {
                        uartdevObj2.SetUARTPortSwitch(i);
                        sensorlist2data[i - 1].resiveresult &= uartdevObj2.ClearNonLinearTable();
                    }
                }
                updateRunStatusInDelegate(STATUS_ENUM.STATUS_STOP_ALL, 0, 0);
                // timer measures each step, and sum_cost_time is the running total reported to the
                // UI. The total carries on into the test phase.
                Stopwatch timer = new Stopwatch();
                long sum_cost_time = 0;
                //revise
                for (int j = 1; j <= moto_step; j++)
                {
                    timer.Restart();
                    Tof16xcan_device_class.SampleDataTypeDef sensor_result = new Tof16xcan_device_class.SampleDataTypeDef();
                    // tmp_result is shared by all sensors at this position and is fully rewritten
                    // for each sensor before filtering.
                    UInt16[] tmp_result = new UInt16[SENSOR_SHOT_SIMPLE_COUNT];
                    if (isclosethrevise)
                        return;
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_TOTALSTEP_VALUE, (byte)(j), 0);
                    for (byte i = 1; i <= SENSOR_SCAN_NUM; i++)
                    {
                        if (isclosethrevise)
                            return;
                        if (port1isconnect && sensorlist1data[i - 1].portid > 0 && 
                            sensorlist1data[i - 1].resiveresult)
                        {
                            uartdevObj1.SetUARTPortSwitch(i);
                            // Takes SENSOR_SHOT_SIMPLE_COUNT shots, and distance * 1000 gives the
                            // mm reading stored as UInt16. A failed shot still fills its slot but
                            // marks the sensor failed.
                            for (byte z = 0; z < SENSOR_SHOT_SIMPLE_COUNT; z++)
                            {
                                if (isclosethrevise)
                                    return;
                                sensorlist1data[i - 1].resiveresult &= uartdevObj1.SingleShot(out sensor_result);
                                tmp_result[z] = (UInt16)(sensor_result.distance * 1000);
                            }
                            sensorlist1data[i - 1].value_message[j - 1] = Median_Filter(tmp_result, SENSOR_SHOT_SIMPLE_COUNT);
                            // Reference distance in mm. For example, offset 50, start 100, step 3
                            // and j = 5 give 50 + 1000 + 4 * 30 = 1170.
                            sensorlist1data[i - 1].value_real[j - 1] = (UInt16)(start_offset + moto_start_pos * 10 + (j - 1) * moto_per_step_dis * 10);//mm
                            // mode 0..4 follows the first checked radio button for port 1. It is
                            // passed with the reference distance to ResiveTableOffset, whose
                            // result is taken off the measured value.
                            byte mode = 0;
                            if (rdb1_166.Checked) mode = 1;
                            else if (rdb1_166L.Checked) mode = 2;
                            else if (rdb1_167.Checked) mode = 3;
                            else if (rdb1_167L.Checked) mode = 4;
                            sensorlist1data[i-1].value_message[j - 1] -= (UInt16)(ResiveTableOffset(sensorlist1data[i - 1].value_real[j - 1],mode));
                            // Deviation in cm, rounded from the mm difference. The UInt16 operands
                            // are promoted to int, so a reading beyond the reference gives a
                            // negative value; for example, 1170 − 1143 = 27 → 2.7 → 3.
                            int deviation  = (int) Math.Round((sensorlist1data[i - 1].value_real[j - 1] - sensorlist1data[i - 1].value_message[j - 1]) / 10.0);
                            // A deviation that does not fit an sbyte stores 0 and drops the sensor
                            // from the rest of the run, including the table write and the test.
                            if(deviation <-128 || deviation > 127)
                            {
                                sensorlist1data[i - 1].value_deviation[j - 1] = 0;
                                sensorlist1data[i - 1].resiveresult = false;

                            }
                            else
                            {
                                sensorlist1data[i - 1].value_deviation[j - 1] = (sbyte)deviation;
                                // The table is indexed by the measured distance, not the
                                // reference: 1143 mm → 114 cm → 114 / 3 = 38 with integer
                                // division. Several positions can land in one slot, and the last
                                // one wins; indexes above 127 are not written.
                                if((sensorlist1data[i - 1].value_message[j - 1]/10/ moto_per_step_dis) <= 127)
                                    sensorlist1data[i - 1].revise_table[sensorlist1data[i - 1].value_message[j - 1] / 10 / moto_per_step_dis] = sensorlist1data[i - 1].value_deviation[j - 1];
                            }
                        }
                        // Port 2 repeats the port-1 steps with its own sensor list, device object
                        // and radio buttons.
                        if (port2isconnect && sensorlist2data[i - 1].portid > 0 && 
                            sensorlist2data[i - 1].resiveresult)
                        {
                            uartdevObj2.SetUARTPortSwitch(i);
                            for (byte z = 0; z < SENSOR_SHOT_SIMPLE_COUNT; z++)
                            {
                                if (isclosethrevise)
                                    return;
                                sensorlist2data[i - 1].resiveresult &= uartdevObj2.SingleShot(out sensor_result);
                                tmp_result[z] = (UInt16)(sensor_result.distance * 1000);
                            }
                            sensorlist2data[i - 1].value_message[j - 1] = Median_Filter(tmp_result, SENSOR_SHOT_SIMPLE_COUNT);
                            sensorlist2data[i - 1].value_real[j - 1] = (UInt16)(start_offset + moto_start_pos * 10 + (j - 1) * moto_per_step_dis * 10);//mm
                            byte mode = 0;
                            if (rdb2_166.Checked) mode = 1;
                            else if (rdb2_166L.Checked) mode = 2;
                            else if (rdb2_167.Checked) mode = 3;
                            else if (rdb2_167L.Checked) mode = 4;
                            sensorlist2data[i-1].value_message[j - 1] -= (UInt16)(ResiveTableOffset(sensorlist2data[i - 1].value_real[j - 1],mode));
                            int deviation = (int)Math.Round((sensorlist2data[i - 1].value_real[j - 1] - sensorlist2data[i - 1].value_message[j - 1]) / 10.0);
                            if (deviation < -128 || deviation > 127)
                            {
                                sensorlist2data[i - 1].value_deviation[j - 1] = 0;
                                sensorlist2data[i - 1].resiveresult = false;

                            }
                            else
                            {
                                sensorlist2data[i - 1].value_deviation[j - 1] = (sbyte)deviation;
                                if ((sensorlist2data[i - 1].value_message[j - 1] / 10 / moto_per_step_dis) <= 127)
                                    sensorlist2data[i - 1].revise_table[sensorlist2data[i - 1].value_message[j - 1] / 10 / moto_per_step_dis] = sensorlist2data[i - 1].value_deviation[j - 1];
                            }
                        }
                        // Asks the UI to refresh the grid after each channel index.
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                    // There is no move after the last position, so the carriage ends moto_step − 1
                    // steps above the start.
                    if (j != moto_step)
                    {
                        motodevObj.motoRunAsync(moto_addr, MOTO_DIR.MOTO_DIR_UP, moto_perstep_pwm);
                        while (motodevObj.getMotoState(moto_addr) != 0)
                        {
                            updateRunStatusInDelegate(STATUS_ENUM.STATUS_MOVING, 0, 0);
                            if (isclosethrevise)
                                return;
                        }
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_STOP_ALL, 0, 0);
                    }
                    // The step time covers the measurements and the move. Both it and the running
                    // total are posted with the step number.
                    timer.Stop();
                    sum_cost_time += timer.ElapsedMilliseconds;
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_RUN_TIME_VALUE, (byte)j, timer.ElapsedMilliseconds);
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_TOTAL_TIME_VALUE, (byte)j, sum_cost_time);
                }

                // Writing phase. For each sensor still passing, the step size is sent first, then
                // the table goes through Average_Filter with argument 3 and then SmoothData before
                // its entries are written.
                updateRunStatusInDelegate(11, 0, 0);
                for (byte i = 1; i <= SENSOR_SCAN_NUM; i++)
                {
                    if (isclosethrevise)
                        return;
                    if (port1isconnect && sensorlist1data[i - 1].portid > 0 && sensorlist1data[i - 1].resiveresult)
                    {
                        uartdevObj1.SetUARTPortSwitch(i);
                        sensorlist1data[i - 1].resiveresult &= uartdevObj1.SetTableStepSize(moto_per_step_dis);
                        sensorlist1data[i - 1].revise_table = Average_Filter(sensorlist1data[i - 1].revise_table, REVISE_TABLE_SIZE, 3);
                        sensorlist1data[i - 1].revise_table = SmoothData(sensorlist1data[i - 1].revise_table, REVISE_TABLE_SIZE);
                        // Only nonzero entries are written, each as its slot index plus the
                        // sbyte's two's-complement byte, so −3 goes out as 253. SaveNonLinearTable
                        // follows, and any failure clears resiveresult.
                        for (int j = 0; j < REVISE_TABLE_SIZE; j++)
                        {
                            if(sensorlist1data[i - 1].revise_table[j] != 0)
                                sensorlist1data[i - 1].resiveresult &= uartdevObj1.WriteNonLinearTable((byte)(j), (byte)(sensorlist1data[i - 1].revise_table[j]));
                        }
                        sensorlist1data[i - 1].resiveresult &= uartdevObj1.SaveNonLinearTable();
                    }
                    // The same writing steps for port 2.
                    if (port2isconnect && sensorlist2data[i - 1].portid > 0 && sensorlist2data[i - 1].resiveresult)
                    {
                        uartdevObj2.SetUARTPortSwitch(i);
                        sensorlist2data[i-1].resiveresult &= uartdevObj2.SetTableStepSize(moto_per_step_dis);
                        sensorlist2data[i - 1].revise_table = Average_Filter(sensorlist2data[i - 1].revise_table, REVISE_TABLE_SIZE, 3);
                        sensorlist2data[i - 1].revise_table = SmoothData(sensorlist2data[i - 1].revise_table, REVISE_TABLE_SIZE);
                        for (int j = 0; j < REVISE_TABLE_SIZE; j++)
                        {
                            if (sensorlist2data[i - 1].revise_table[j] != 0)
                                sensorlist2data[i - 1].resiveresult &= uartdevObj2.WriteNonLinearTable((byte)(j), (byte)(sensorlist2data[i - 1].revise_table[j]));
                        }
                        sensorlist2data[i - 1].resiveresult &= uartdevObj2.SaveNonLinearTable();
                    }
                }

                updateRunStatusInDelegate(12, 0, 0);

                //test
                for (int j = (int)moto_step; j >= 0; j-=2)
                {
                    byte count = (byte)((moto_step/2 -(j/2) + 1));
                    // Turning j = 0 into 1 maps the last even-case pass onto the first position.
                    // The loop's j −= 2 then takes j to −1 and ends it.
                    if (j == 0) j = 1;
                    timer.Restart();
                    Tof16xcan_device_class.SampleDataTypeDef sensor_result = new Tof16xcan_device_class.SampleDataTypeDef();
                    UInt16[] tmp_result = new UInt16[SENSOR_SHOT_SIMPLE_COUNT];
                    if (isclosethrevise)
                        return;
                    updateRunStatusInDelegate(13, count, 0);
                    for (byte i = 1; i <= SENSOR_SCAN_NUM; i++)
                    {
                        if (isclosethrevise)
                            return;
                        if (port1isconnect && sensorlist1data[i - 1].portid > 0 && sensorlist1data[i - 1].resiveresult)
                        {
                            uartdevObj1.SetUARTPortSwitch(i);
                            for (byte z = 0; z < SENSOR_SHOT_SIMPLE_COUNT; z++)
                            {
                                if (isclosethrevise)
                                    return;
                                sensorlist1data[i - 1].resiveresult &= uartdevObj1.SingleShot(out sensor_result);
                                tmp_result[z] = (UInt16)(sensor_result.distance * 1000);
                            }
                            // Test readings use the same shot count, filter and ResiveTableOffset
                            // as the calibration but come after the table was saved. Only every
                            // second index is filled, and the rest stay 0.
                            sensorlist1data[i - 1].value_test_message[j - 1] = Median_Filter(tmp_result, SENSOR_SHOT_SIMPLE_COUNT);
                            byte mode = 0;
                            if (rdb1_166.Checked) mode = 1;
                            else if (rdb1_166L.Checked) mode = 2;
                            else if (rdb1_167.Checked) mode = 3;
                            else if (rdb1_167L.Checked) mode = 4;
                            sensorlist1data[i-1].value_test_message[j - 1] -= (UInt16)(ResiveTableOffset(sensorlist1data[i - 1].value_real[j - 1], mode));
                            // The test deviation stays in mm as an Int16, unlike the cm deviation
                            // used for the table.
                            sensorlist1data[i - 1].value_test_deviation[j - 1] = (Int16)(sensorlist1data[i - 1].value_real[j - 1] - sensorlist1data[i - 1].value_test_message[j - 1]);
                        }
                        if (port2isconnect && sensorlist2data[i - 1].portid > 0 && sensorlist2data[i - 1].resiveresult)
                        {
                            uartdevObj2.SetUARTPortSwitch(i);
                            for (byte z = 0; z < SENSOR_SHOT_SIMPLE_COUNT; z++)
                            {
                                if (isclosethrevise)
                                    return;
                                sensorlist2data[i - 1].resiveresult &= uartdevObj2.SingleShot(out sensor_result);
                                tmp_result[z] = (UInt16)(sensor_result.distance * 1000);
                            }
                            sensorlist2data[i - 1].value_test_message[j - 1] = Median_Filter(tmp_result, SENSOR_SHOT_SIMPLE_COUNT);
                            byte mode = 0;
                            if (rdb2_166.Checked) mode = 1;
                            else if (rdb2_166L.Checked) mode = 2;
                            else if (rdb2_167.Checked) mode = 3;
                            else if (rdb2_167L.Checked) mode = 4;
                            sensorlist2data[i - 1].value_test_message[j - 1] -= (UInt16)(ResiveTableOffset(sensorlist2data[i - 1].value_real[j - 1],mode));
                            sensorlist2data[i - 1].value_test_deviation[j - 1] = (Int16)(sensorlist2data[i - 1].value_real[j - 1] - sensorlist2data[i - 1].value_test_message[j - 1]);
                        }
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                    // Moves down two steps, or one when j is 2 so that the next pass lands on the
                    // first position. There is no move once j is 1.
                    if (j>1)
                    {
                        motodevObj.motoRunAsync(moto_addr, MOTO_DIR.MOTO_DIR_DOWN, (j == 2)?moto_perstep_pwm: moto_perstep_pwm*2);
                        while (motodevObj.getMotoState(moto_addr) != 0)
                        {
                            updateRunStatusInDelegate(STATUS_ENUM.STATUS_MOVING, 0, 0);
                            if (isclosethrevise)
                                return;
                        }
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_STOP_ALL, 0, 0);
                    }
                    timer.Stop();
                    sum_cost_time += timer.ElapsedMilliseconds;
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_RUN_TIME_VALUE, count , timer.ElapsedMilliseconds);
                    updateRunStatusInDelegate(14, count, sum_cost_time);
                }

                // record_result becomes the final status: 0 with recording off, 2 when a record
                // thread was started, and 1 when the earlier recording did not finish within the
                // wait.
                byte record_result = 0;
                int record_cnt = 5000;
                if (cb_recordfile.CheckState == CheckState.Checked)
                {
                    // Waits up to 5000 ms, in 5 ms sleeps, for an earlier record thread to clear
                    // isrecording. It posts the remaining whole seconds plus one, so 4995 gives 5.
                    while (isrecording && record_cnt > 0)//judge is  recording  complete
                    {
                        if (isclosethrevise)
                            return;
                        record_cnt -= 5;
                        Thread.Sleep(5);
                        updateRunStatusInDelegate(15, (byte)(record_cnt / 1000 + 1), 0);
                    }
                    if (isrecording == false)
                    {
                        // Claims isrecording before copying, so a later run waits for this
                        // recording.
                        isrecording = true;

                        // Only slots with a nonzero portid in the live lists get new arrays sized
                        // moto_step. Array.Copy then overwrites the first SENSOR_SCAN_NUM record
                        // entries with the live entries.
                        for (int i = 1; i <= SENSOR_SCAN_NUM; i++)
                        {
                            if (isclosethrevise)
                                return;
                            if (sensorlist1data[i - 1].portid > 0)
                            {
                                recorddata1[i - 1].resiveresult = false;
                                recorddata1[i - 1].value_real = new UInt16[moto_step];
                                recorddata1[i - 1].value_message = new UInt16[moto_step];
                                recorddata1[i - 1].value_deviation = new sbyte[moto_step];
                                recorddata1[i - 1].value_test_message = new UInt16[moto_step];
                                recorddata1[i - 1].value_test_deviation = new Int16[moto_step];
                            }
                            if (sensorlist2data[i - 1].portid > 0)
                            {
                                recorddata2[i - 1].resiveresult = false;
                                recorddata2[i - 1].value_real = new UInt16[moto_step];
                                recorddata2[i - 1].value_message = new UInt16[moto_step];
                                recorddata2[i - 1].value_deviation = new sbyte[moto_step];
                                recorddata2[i - 1].value_test_message = new UInt16[moto_step];
                                recorddata2[i - 1].value_test_deviation = new Int16[moto_step];
                            }
                        }
                        Array.Copy(sensorlist1data, recorddata1, SENSOR_SCAN_NUM);
                        Array.Copy(sensorlist2data, recorddata2, SENSOR_SCAN_NUM);
                        record_result = 2;
                        th_recordfile = new Thread(RecordThreadMethod);
                        th_recordfile.IsBackground = true;
                        th_recordfile.Start();
                    }
                    // Reached when the wait ran out with isrecording still set.
                    if (record_cnt <= 0)
                    {
                        record_result = 1;
                    }
                }

                // Normal end: both flags are reset, and status 3 carries record_result.
                isrevising = false;
                isclosethrevise = true;
                updateRunStatusInDelegate(3, record_result, 0);
            }
            catch (System.Exception e)
            {
                // Any exception ends the run here with status 1.
                isrevising = false;
                isclosethrevise = true;
                updateRunStatusInDelegate(1, 0, 0);
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Writes one CSV log per recorded sensor that has a nonzero portid and a true
        /// resiveresult: a header, then one line per point with its number, the time of writing and
        /// the six values. Clears isrecording when done and posts status 115 with 1 if any sensor
        /// was written, or 2 if none was.
        /// </summary>
        private void RecordThreadMethod() {
            if (isrecording)
            {
                bool saveresult = false;
                for (int i = 1; i <= SENSOR_SCAN_NUM; i++)
                {
                    if (recorddata1[i - 1].portid > 0 && recorddata1[i - 1].resiveresult)
                    {
                        saveresult = true;
                        log.LogWriteLine(recorddata1[i - 1].sensordevno, "Number,Time,Real Value (mm),Message Value (mm),Deviation Value (cm),Test Message Value (mm),Test Deviation Value (mm)");
                        // The recorded arrays keep the length of their run, even if a new run has
                        // changed moto_step since.
                        for (int j = 0; j < recorddata1[i - 1].value_real.Length; j++)
                        {
                            string one_data_str = (j + 1).ToString() + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + recorddata1[i - 1].value_real[j].ToString() + "," + recorddata1[i - 1].value_message[j].ToString()
                                + "," + recorddata1[i - 1].value_deviation[j].ToString() + "," + recorddata1[i - 1].value_test_message[j].ToString() + "," + recorddata1[i - 1].value_test_deviation[j].ToString();
                            log.LogWriteLine(recorddata1[i - 1].sensordevno, one_data_str);
                        }
                    }

                    if (recorddata2[i - 1].portid > 0 && recorddata2[i - 1].resiveresult)
                    {
                        saveresult = true;
                        log.LogWriteLine(recorddata2[i - 1].sensordevno, "Number,Time,Real Value (mm),Message Value (mm),Deviation Value (cm),Test Message Value (mm),Test Deviation Value (mm)");
                        for (int j = 0; j < recorddata2[i - 1].value_real.Length; j++)
                        {
                            string one_data_str = (j + 1).ToString() + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + recorddata2[i - 1].value_real[j].ToString() + "," + recorddata2[i - 1].value_message[j].ToString()
                                + "," + recorddata2[i - 1].value_deviation[j].ToString() + "," + recorddata2[i - 1].value_test_message[j].ToString() + "," + recorddata2[i - 1].value_test_deviation[j].ToString();
                            log.LogWriteLine(recorddata2[i - 1].sensordevno, one_data_str);
                        }
                    }
                }
                isrecording = false;
                updateRunStatusInDelegate(115, (byte)(saveresult ? 1 : 2), 0);
            }
        }

        /// <summary>
        /// Accepts only digits and backspace. Any other key press is marked handled and discarded.
        /// </summary>
        private void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\b' && ("0123456789").IndexOf(Char.ToUpper(e.KeyChar)) < 0)
            {
                e.Handled = true;
            }
            return;
        }

        /// <summary>
        /// Shared lost-focus handler for both the offset box and the step box, whatever the sender.
        /// An empty box gets its last non-empty text back; otherwise the current text becomes the
        /// value to restore next time.
        /// </summary>
        private void tb_notnull_LostFocus(object sender, EventArgs e)
        {
            if (tb_disstartoffset.Text == "")
            {
                tb_disstartoffset.Text = disstartoffset_first_str;
            }
            else
            {
                disstartoffset_first_str = tb_disstartoffset.Text;
            }
            if (tb_distep.Text == "")
            {
                tb_distep.Text = distep_first_str;
            }
            else
            {
                distep_first_str = tb_distep.Text;
            }
        }

        /// <summary>
        /// Restores an empty start position, then clamps it so that start plus run distance stays
        /// within GUIDE_TAIL_MAX_LENGTH. For example, with a limit of 500 and a run of 200, a typed
        /// 350 becomes 300.
        /// </summary>
        private void tb_motostartpos_LostFocus(object sender, EventArgs e)
        {
            if (tb_motostartpos.Text == "")
            {
                tb_motostartpos.Text = motostartpos_first_str;
            }
            else
            {
                motostartpos_first_str = tb_motostartpos.Text;
            }
            try
            {
                UInt32 pos = Convert.ToUInt32(tb_motostartpos.Text);
                if (pos > (GUIDE_TAIL_MAX_LENGTH - Convert.ToUInt32(tb_motorundistance.Text)))
                {
                    tb_motostartpos.Text = (GUIDE_TAIL_MAX_LENGTH - Convert.ToUInt32(tb_motorundistance.Text)).ToString();
                    motostartpos_first_str = tb_motostartpos.Text;
                }

            }
            catch (System.Exception ee)
            {
                // If the text in either box does not parse, the remembered start position is put
                // back.
                tb_motostartpos.Text = motostartpos_first_str;
                Console.WriteLine(ee.Message);
            }
        }

        /// <summary>
        /// Mirrors the start-position handler: the run distance is clamped to GUIDE_TAIL_MAX_LENGTH
        /// minus the start position, and the clamped text is remembered.
        /// </summary>
        private void tb_motorundistance_LostFocus(object sender, EventArgs e)
        {
            if (tb_motorundistance.Text == "")
            {
                tb_motorundistance.Text = motorundistance_first_str;
            }
            else
            {
                motorundistance_first_str = tb_motorundistance.Text;
            }
            try
            {
                UInt32 run = Convert.ToUInt32(tb_motorundistance.Text);
                if (run > (GUIDE_TAIL_MAX_LENGTH - Convert.ToUInt32(tb_motostartpos.Text)))
                {
                    tb_motorundistance.Text = (GUIDE_TAIL_MAX_LENGTH - Convert.ToUInt32(tb_motostartpos.Text)).ToString();
                    motorundistance_first_str = tb_motorundistance.Text;
                }
            }
            catch (System.Exception ee)
            {
                tb_motorundistance.Text = motorundistance_first_str;
                Console.WriteLine(ee.Message);
            }
        }

        /// <summary>
        /// Cancels every column resize, keeping the current width.
        /// </summary>
        private void lv_devdeviatetable_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            e.NewWidth = this.lv_devdeviatetable.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }

        /// <summary>
        /// Appends a row numbered one past the current count, with five subitems. At least five
        /// strings are required: fewer throws, and extra ones are ignored.
        /// </summary>
        private void listview_add_item(params String[] value_str)
        {
            ListViewItem lvi = lv_devdeviatetable.Items.Add((lv_devdeviatetable.Items.Count + 1) + "");
            lvi.Font = new Font("宋体", 10, FontStyle.Regular);
            lvi.SubItems.Add(value_str[0]);
            lvi.SubItems.Add(value_str[1]);
            lvi.SubItems.Add(value_str[2]);
            lvi.SubItems.Add(value_str[3]);
            lvi.SubItems.Add(value_str[4]);
        }




        /// <summary>
        /// Reads the device from the last characters of name: the third-from-last digit minus 1
        /// becomes uartx, and the last digit becomes comx. For example, a name ending in 3-2 gives
        /// uartx 2 and comx 2; a null name returns zeros, and a shorter name or a non-digit in
        /// those places throws.
        /// </summary>
        private void Current_Select_Device(String name, out byte comx, out byte uartx)
        {
            comx = 0;
            uartx = 0;

            if (name == null) return;
            int leng = name.Length;
            uartx = (byte)(Convert.ToByte(name.Substring(leng - 3, 1)) - 1);
            comx = Convert.ToByte(name.Substring(leng - 1, 1));
        }

        /// <summary>
        /// Adds name only if no item with the same text exists, and selects the first item when
        /// nothing is shown.
        /// </summary>
        private void Add_DeviceList(String name)
        {
            if (name == null) return;
            int i = 0;
            for (i = 0; i < cb_deviceList.Items.Count; i++)
            {
                if (cb_deviceList.Items[i].ToString() == name)
                {
                    break;
                }
            }
            if (i == cb_deviceList.Items.Count)
            {
                cb_deviceList.Items.Add(name);
            }

            if (cb_deviceList.Text == "")
                cb_deviceList.Text = cb_deviceList.Items[0].ToString();
        }

        /// <summary>
        /// Removes the first item whose text equals name. It then shows the first remaining item if
        /// the text is empty, or clears the text when the list is empty.
        /// </summary>
        private void Remove_DeviceList(String name)
        {
            if (name == null) return;
            int i = 0;
            for (i = 0; i < cb_deviceList.Items.Count; i++)
            {
                if (cb_deviceList.Items[i].ToString() == name)
                {
                    cb_deviceList.Items.Remove(name);
                    break;
                }
            }
            if (cb_deviceList.Text == "" && cb_deviceList.Items.Count != 0)
                cb_deviceList.Text = cb_deviceList.Items[0].ToString();
            if (cb_deviceList.Items.Count == 0)
                cb_deviceList.Text = "";
        }


        /// <summary>
        /// Closing the device drop-down asks for the same grid refresh that the run posts.
        /// </summary>
        private void cb_deviceList_DropDownClosed(object sender, EventArgs e)
        {
            updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
        }


    }
}
