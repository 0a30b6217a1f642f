using System.Windows.Forms;
using System;

namespace CyvoVia
{
    public partial class NonLinearRevise : Form
    {
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void bt_getcurrentdevrevisetable_Click(object sender, EventArgs e)
        {
            if(cb_deviceList.Text != "")
            {
                byte cur_switch,cur_this;
                Current_Select_Device(cb_deviceList.Text, out cur_switch, out cur_this);

                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
                bt_clearcurrentdevrevisetable.Enabled = false;
                bt_getcurrentdevstep.Enabled = false;

                isopenth1 = false;
                isopenth2 = false;
                System.Threading.Thread.Sleep(500);

                if (cur_switch == 1 ? (port1isconnect && sensorlist1data[cur_this].portid != 0) : (port2isconnect && sensorlist2data[cur_this].portid != 0))
                {
                    byte result = cur_switch == 1 ? uartdevObj1.SetUARTPortSwitch((byte)(cur_this + 1)) : uartdevObj2.SetUARTPortSwitch((byte)(cur_this + 1));
                    byte[] tbtable = cur_switch == 1 ? uartdevObj1.GetNonLinearTable() : uartdevObj2.GetNonLinearTable();

                    if (tbtable.Length != 0)
                    {
                        if (cur_switch == 1)
                        {
                            sensorlist1data[cur_this].value_deviation = new sbyte[tbtable.Length];
                            sensorlist1data[cur_this].value_message = new ushort[tbtable.Length];
                            sensorlist1data[cur_this].value_real = new ushort[tbtable.Length];
                            sensorlist1data[cur_this].value_test_message = new ushort[tbtable.Length];
                            sensorlist1data[cur_this].value_test_deviation = new short[tbtable.Length];
                            Buffer.BlockCopy(tbtable, 0, sensorlist1data[cur_this].value_deviation, 0, tbtable.Length);
                        }
                        else
                        {
                            sensorlist2data[cur_this].value_deviation = new sbyte[tbtable.Length];
                            sensorlist2data[cur_this].value_message = new ushort[tbtable.Length];
                            sensorlist2data[cur_this].value_real = new ushort[tbtable.Length];
                            sensorlist2data[cur_this].value_test_message = new ushort[tbtable.Length];
                            sensorlist2data[cur_this].value_test_deviation = new short[tbtable.Length];
                            Buffer.BlockCopy(tbtable, 0, sensorlist2data[cur_this].value_deviation, 0, tbtable.Length);
                        }
                        updateStatusWordInDelegate4(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                        lb_motostate.Text = "获取成功！";
                    }
                    else
                    {
                        lb_motostate.Text = "获取失败！";
                    }
                }

                if (port1isconnect)
                {
                    isopenth1 = true;
                    if (th_connectscan1.IsAlive == false)
                    {
                        th_connectscan1 = new System.Threading.Thread(ThreadMethod1);
                        th_connectscan1.IsBackground = true;
                        th_connectscan1.Start();
                    }
                }
                if (port2isconnect)
                {
                    isopenth2 = true;
                    if (th_connectscan2.IsAlive == false)
                    {
                        th_connectscan2 = new System.Threading.Thread(ThreadMethod2);
                        th_connectscan2.IsBackground = true;
                        th_connectscan2.Start();
                    }
                }

                bt_startrevise.Enabled = true;
                bt_starttest.Enabled = true;
                bt_clearcurrentdevrevisetable.Enabled = true;
                bt_getcurrentdevstep.Enabled = true;
            }
            else
            {
                MessageBox.Show("请选择设备！", "请按“确定”继续", MessageBoxButtons.OK);
            }
        }

        private void bt_clearcurrentdevrevisetable_Click(object sender, EventArgs e)
        {
            if (cb_deviceList.Text != "")
            {
                byte cur_switch, cur_this;
                Current_Select_Device(cb_deviceList.Text, out cur_switch, out cur_this);

                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
                bt_getcurrentdevrevisetable.Enabled = false;
                bt_getcurrentdevstep.Enabled = false;
                isopenth1 = false;
                isopenth2 = false;
                System.Threading.Thread.Sleep(500);

                if (cur_switch == 1 ? (port1isconnect && sensorlist1data[cur_this].portid != 0) : (port2isconnect && sensorlist2data[cur_this].portid != 0))
                {
                    byte result = cur_switch == 1 ? uartdevObj1.SetUARTPortSwitch((byte)(cur_this + 1)) : uartdevObj2.SetUARTPortSwitch((byte)(cur_this + 1));
                    bool dresult = cur_switch == 1 ? uartdevObj1.ClearNonLinearTable() : uartdevObj2.ClearNonLinearTable();

                    if(dresult) 
                    {
                        lb_motostate.Text = "擦除成功！";
                    }
                    else
                    {
                        lb_motostate.Text = "擦除失败！";
                    }
                }               

                if (port1isconnect)
                {
                    isopenth1 = true;
                    if (th_connectscan1.IsAlive == false)
                    {
                        th_connectscan1 = new System.Threading.Thread(ThreadMethod1);
                        th_connectscan1.IsBackground = true;
                        th_connectscan1.Start();
                    }
                }
                if (port2isconnect)
                {
                    isopenth2 = true;
                    if (th_connectscan2.IsAlive == false)
                    {
                        th_connectscan2 = new System.Threading.Thread(ThreadMethod2);
                        th_connectscan2.IsBackground = true;
                        th_connectscan2.Start();
                    }
                }

                bt_startrevise.Enabled = true;
                bt_starttest.Enabled = true;
                bt_getcurrentdevrevisetable.Enabled = true;
                bt_getcurrentdevstep.Enabled = true;
            }
            else
            {
                MessageBox.Show("请选择设备！", "请按“确定”继续", MessageBoxButtons.OK);
            }
        }

        void heartbeat_timer_Tick(object sender, System.EventArgs e)
        {
            bool[] state_bool = new bool[3] {false, false, false };

            String[] getportname = System.IO.Ports.SerialPort.GetPortNames();
            for (int count = 0; count < getportname.Length; count++)//监测端口是否存在
            {
                if (motoisconnct && (getportname[count] == assign_moto_port_str))
                    state_bool[0] = true;
                if (port1isconnect && (getportname[count] == assign_sensor_port1_str))
                    state_bool[1] = true;
                if (port2isconnect && (getportname[count] == assign_sensor_port2_str))
                    state_bool[2] = true;
            }

            if (motoisconnct && !state_bool[0]) //电机端口断开
            {
                if (isrevising)
                {
                    isrevising = false;
                    stopmotorun();
                    isclosethrevise = true;
                    bt_startrevise.BackColor = System.Drawing.Color.Orange;
                    bt_startrevise.Text = "开始校正";
                }
                if (istesting)
                {
                    istesting = false;
                    stopmotorun();
                    isclosethtest = true;
                    bt_starttest.BackColor = System.Drawing.Color.LimeGreen;
                    bt_starttest.Text = "开始测试";
                }
                if (isclosethreset == false)
                {
                    isclosethreset = true;
                    System.Threading.Thread.Sleep(100);
                }

                motodisconnect();
                lb_motostate.Text = "电机状态";

                bt_motoautoconnect.Text = "自动连接";
                bt_motoautoconnect.BackColor = System.Drawing.Color.LimeGreen;
                bt_motoreset.Enabled = false;
                bt_motoscramstop.Enabled = false;
            }

            if (port1isconnect && !state_bool[1]) //端口断开
            {
                isopenth1 = false;
                System.Threading.Thread.Sleep(100);
                sensorconnect1number = 0;
                tb_connect1sensornumb.Text = sensorconnect1number.ToString();
                for (byte count = 0; count < 8; count++)
                {
                    if (sensorlist1data[count].portid != 0)
                    {
                        rtb_outputinfo.AppendText("端口" + assign_sensor_port1_str + "的UART" + sensorlist1data[count].portid + "断开!\n");
                        Remove_DeviceList(assign_sensor_port1_str + " UART" + (count + 1) + "-1");
                        updateStatusWordInDelegate4(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                        dev1no_array[count].Text = null;
                        ver1no_array[count].Text = null;
                    }
                    gb1_array[count].BackColor = System.Drawing.Color.White;
                }
                Array.Clear(sensorlist1data, 0, 8);
                uartdevObj1.disconnect_revise();
                port1isconnect = false;
                assign_sensor_port1_str = null;
                ControlStatus1(true);
                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
            }
            if (port2isconnect && !state_bool[2]) //端口断开
            {
                isopenth2 = false;
                System.Threading.Thread.Sleep(100);
                sensorconnect2number = 0;
                tb_connect2sensornumb.Text = sensorconnect2number.ToString();
                for (byte count = 0; count < 8; count++)
                {
                    if (sensorlist2data[count].portid != 0)
                    {
                        rtb_outputinfo.AppendText("端口" + assign_sensor_port2_str + "的UART" + sensorlist2data[count].portid + "断开!\n");
                        Remove_DeviceList(assign_sensor_port2_str + " UART" + (count + 1) + "-2");
                        updateStatusWordInDelegate4(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                        dev2no_array[count].Text = null;
                        ver2no_array[count].Text = null;
                    }
                    gb2_array[count].BackColor = System.Drawing.Color.White;
                }
                Array.Clear(sensorlist2data, 0, 8);
                uartdevObj2.disconnect_revise();
                port2isconnect = false;
                assign_sensor_port2_str = null;
                ControlStatus2(true);
                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
            }
        }

        private void bt_starttest_Click(object sender, EventArgs e)
        {
            if (!istesting)
            {
                if(!motoisconnct|| !(port1isconnect || port2isconnect))
                {
                    MessageBox.Show("电机未连接/设备未连接", "点击“确定”继续", MessageBoxButtons.OK);
                    return;
                }
                try
                {
                    start_offset = Convert.ToUInt32(tb_disstartoffset.Text);
                    moto_start_pos = Convert.ToUInt32(tb_motostartpos.Text);
                    uint moto_distance = Convert.ToUInt32(tb_motorundistance.Text);
                    moto_per_step_dis = Convert.ToByte(tb_distep.Text);
                    moto_step = (uint)Math.Ceiling((double)((float)moto_distance / moto_per_step_dis)) + 1;
                    moto_perstep_pwm = (uint)(moto_per_step_dis / 3d * 10000d);
                    if ((moto_start_pos + moto_distance) > 500)
                    {
                        MessageBox.Show("导轨初始位置 + 导轨运行长度 > 导轨长度？", "点击“确定”继续", MessageBoxButtons.OK);
                        return;
                    }
                    if(moto_distance< moto_per_step_dis)
                    {
                        MessageBox.Show("运行距离 < 步长？", "点击“确定”继续", MessageBoxButtons.OK);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
                istesting = true;
                bt_motoscramstop.Enabled = true;
                bt_motoreset.Enabled = false;
                lb_motostate.Text = "正在测试中...";
                bt_starttest.BackColor = System.Drawing.Color.Red;
                bt_starttest.Text = "停止测试";
                bt_getcurrentdevrevisetable.Enabled = false;
                bt_clearcurrentdevrevisetable.Enabled = false;
                bt_getcurrentdevstep.Enabled = false;
                bt_startrevise.Enabled = false;

                isopenth1 = false;
                isopenth2 = false;
                System.Threading.Thread.Sleep(500);

                for (byte count = 1; count <= 8; count++)
                {
                    if (sensorlist1data[count-1].portid > 0)
                    {
                        sensorlist1data[count - 1].resiveresult = true;
                        sensorlist1data[count - 1].value_real = new ushort[moto_step];
                        sensorlist1data[count - 1].value_message = new ushort[moto_step];
                        sensorlist1data[count - 1].value_deviation = new sbyte[moto_step];
                        sensorlist1data[count - 1].value_test_message = new ushort[moto_step];
                        sensorlist1data[count - 1].value_test_deviation = new short[moto_step];
                    }
                    if (sensorlist2data[count - 1].portid > 0)
                    {
                        sensorlist2data[count - 1].resiveresult = true;
                        sensorlist2data[count - 1].value_real = new ushort[moto_step];
                        sensorlist2data[count - 1].value_message = new ushort[moto_step];
                        sensorlist2data[count - 1].value_deviation = new sbyte[moto_step];
                        sensorlist2data[count - 1].value_test_message = new ushort[moto_step];
                        sensorlist2data[count - 1].value_test_deviation = new short[moto_step];
                    }
                }

                isclosethtest = false;
                th_test = new System.Threading.Thread(ThreadMethod4);
                th_test.IsBackground = true;
                th_test.Start();
            }
            else
            {
                istesting = false;
                isclosethtest = true;
                stopmotorun();
                if (isclosethreset == false)
                {
                    isclosethreset = true;
                    System.Threading.Thread.Sleep(100);
                }
                bt_starttest.Enabled = true;
                bt_motoscramstop.Enabled = false;
                bt_motoreset.Enabled = true;
                lb_motostate.Text = "停止测试";
                bt_starttest.BackColor = System.Drawing.Color.LimeGreen;
                bt_starttest.Text = "开始测试";
                bt_getcurrentdevrevisetable.Enabled = true;
                bt_clearcurrentdevrevisetable.Enabled = true;
                bt_getcurrentdevstep.Enabled = true;
                bt_startrevise.Enabled = true;
            }
        }

        private void ThreadMethod4() //测试线程
        {
            try
            {
                motodevObj.motoRunToTermination(moto_addr); //电机自动寻找原点

                byte switch_value = 1;
                int timeout_count = 0;
                while (isclosethtest == false)
                {
                    updateStatusWordInDelegate4(STATUS_ENUM.STATUS_FIND_HOME, 0, 0);
                    if (!motodevObj.getSwitchState(moto_addr, 1, out switch_value))
                    {
                        if (++timeout_count == 20)
                        {
                            updateStatusWordInDelegate4(STATUS_ENUM.STATUS_FIND_HOME_NO, 0, 0);
                            return;
                        }
                    }
                    else
                    {
                        timeout_count = 0;
                        if (switch_value == 0)
                        {
                            break;
                        }
                    }
                    System.Threading.Thread.Sleep(50);
                }

                uint distancetemp = (uint)(moto_start_pos / 3d * 10000d);
                motodevObj.motoRunAsync(moto_addr, MOTO_DIR.MOTO_DIR_UP, distancetemp);
                while (motodevObj.getMotoState(moto_addr) != 0)
                {
                    updateStatusWordInDelegate4(STATUS_ENUM.STATUS_MOVETO_STARTPOS, 0, 0);
                    if (isclosethtest) return;
                }
                updateStatusWordInDelegate4(STATUS_ENUM.STATUS_STOP_ALL, 0, 0);

                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                long totaltime = 0;
                for (long step_count = 1; step_count <= moto_step; step_count++)
                {
                    stopwatch.Restart();
                    Tof16xcan_device_class.SampleDataTypeDef data;
                    data = new Tof16xcan_device_class.SampleDataTypeDef();
                    ushort[] tempdis_uart = new ushort[SENSOR_SHOT_SIMPLE_COUNT];
                    if (isclosethtest) return;
                    updateStatusWordInDelegate4(STATUS_ENUM.STATUS_SET_TOTALSTEP_VALUE, (byte)step_count, 0);
                    for (byte count = 1; count <= 8; count++)
                    {
                        if (isclosethtest) return;
                        if (port1isconnect && sensorlist1data[count-1].portid > 0)
                        {
                            uartdevObj1.SetUARTPortSwitch(count);
                            for (byte tempcount = 0; tempcount < SENSOR_SHOT_SIMPLE_COUNT; tempcount++)
                            {
                                if (isclosethtest) return;
                                uartdevObj1.SingleShot(out data);
                                tempdis_uart[tempcount] = (ushort)(data.distance * 1000);
                            }
                            sensorlist1data[count - 1].value_test_message[step_count - 1] = Median_Filter(tempdis_uart, SENSOR_SHOT_SIMPLE_COUNT); //提取中值
                            sensorlist1data[count - 1].value_real[step_count - 1] = (ushort)(start_offset + moto_start_pos * 10 + (step_count - 1) * moto_per_step_dis * 10);//电机实际距离
                            byte stab = 0;
                            if (rdb1_166.Checked)  stab = 1;
                            else if (rdb1_166L.Checked) stab = 2;
                            else if (rdb1_167.Checked)  stab = 3;
                            else if (rdb1_167L.Checked)  stab = 4;

                            sensorlist1data[count - 1].value_test_message[step_count - 1] = (ushort)(sensorlist1data[count - 1].value_test_message[step_count - 1] - ResiveTableOffset(sensorlist1data[count - 1].value_real[step_count - 1], stab));
                            sensorlist1data[count - 1].value_test_deviation[step_count - 1] = (short)(sensorlist1data[count - 1].value_real[step_count - 1] - sensorlist1data[count - 1].value_test_message[step_count - 1]);
                        }
                        if (port2isconnect && sensorlist2data[count - 1].portid > 0)
                        {
                            uartdevObj2.SetUARTPortSwitch(count);
                            for (byte tempcount = 0; tempcount < SENSOR_SHOT_SIMPLE_COUNT; tempcount++)
                            {
                                if (isclosethtest) return;
                                uartdevObj2.SingleShot(out data);
                                tempdis_uart[tempcount] = (ushort)(data.distance * 1000);
                            }
                            sensorlist2data[count - 1].value_test_message[step_count - 1] = Median_Filter(tempdis_uart, SENSOR_SHOT_SIMPLE_COUNT); //提取中值
                            sensorlist2data[count - 1].value_real[step_count - 1] = (ushort)(start_offset + moto_start_pos * 10 + (step_count - 1) * moto_per_step_dis * 10);
                            byte stab = 0;
                            if (rdb2_166.Checked) stab = 1;
                            else if (rdb2_166L.Checked) stab = 2;
                            else if (rdb2_167.Checked) stab = 3;
                            else if (rdb2_167L.Checked) stab = 4;

                            sensorlist2data[count - 1].value_test_message[step_count - 1] = (ushort)(sensorlist2data[count - 1].value_test_message[step_count - 1] - ResiveTableOffset(sensorlist2data[count - 1].value_real[step_count - 1], stab));
                            sensorlist2data[count - 1].value_test_deviation[step_count - 1] = (short)(sensorlist2data[count - 1].value_real[step_count - 1] - sensorlist2data[count - 1].value_test_message[step_count - 1]);
                        }
                        updateStatusWordInDelegate4(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                    if (step_count != moto_step)
                    {
                        motodevObj.motoRunAsync(moto_addr, MOTO_DIR.MOTO_DIR_UP, moto_perstep_pwm);
                        while (motodevObj.getMotoState(moto_addr) != 0)
                        {
                            updateStatusWordInDelegate4(STATUS_ENUM.STATUS_MOVING, 0, 0);
                            if (isclosethtest) return;
                        }
                        updateStatusWordInDelegate4(STATUS_ENUM.STATUS_STOP_ALL, 0, 0);
                    }

                    stopwatch.Stop();
                    totaltime = totaltime + stopwatch.ElapsedMilliseconds;
                    updateStatusWordInDelegate4(STATUS_ENUM.STATUS_SET_RUN_TIME_VALUE, (byte)step_count, stopwatch.ElapsedMilliseconds);
                    updateStatusWordInDelegate4(STATUS_ENUM.STATUS_SET_TOTAL_TIME_VALUE, (byte)step_count, totaltime);
                }
                istesting = false;
                isclosethtest = true;
                updateStatusWordInDelegate4(STATUS_ENUM.STATUS_TEST_END, 0, 0);
            }
            catch (Exception ex)
            {
                istesting = false;
                isclosethtest = true;
                updateStatusWordInDelegate4(STATUS_ENUM.STATUS_FIND_HOME_NO, 0, 0);
                System.Console.WriteLine(ex.Message);
            }
        }

        private void bt_getcurrentdevstep_Click(object sender, EventArgs e)
        {
            if (cb_deviceList.Text != "")
            {
                byte cur_switch, cur_this;
                Current_Select_Device(cb_deviceList.Text, out cur_switch, out cur_this);
                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
                bt_getcurrentdevrevisetable.Enabled = false;
                bt_getcurrentdevstep.Enabled = false;
                isopenth1 = false;
                isopenth2 = false;
                System.Threading.Thread.Sleep(500);

                if (cur_switch == 1 ? (port1isconnect && sensorlist1data[cur_this].portid != 0) : (port2isconnect && sensorlist2data[cur_this].portid != 0))
                {
                    byte result = cur_switch == 1 ? uartdevObj1.SetUARTPortSwitch((byte)(cur_this + 1)) : uartdevObj2.SetUARTPortSwitch((byte)(cur_this + 1));
                    byte sizetemp = 0;
                    bool dresult = cur_switch == 1 ? uartdevObj1.GetTableStepSize(out sizetemp) : uartdevObj2.GetTableStepSize(out sizetemp);

                    if (dresult)
                    {
                        tb_distep.Text = sizetemp.ToString();
                        lb_motostate.Text = "获取成功！";
                    }
                    else
                    {
                        lb_motostate.Text = "获取失败！";
                    }
                }

                if (port1isconnect)
                {
                    isopenth1 = true;
                    if (th_connectscan1.IsAlive == false)
                    {
                        th_connectscan1 = new System.Threading.Thread(ThreadMethod1);
                        th_connectscan1.IsBackground = true;
                        th_connectscan1.Start();
                    }
                }
                if (port2isconnect)
                {
                    isopenth2 = true;
                    if (th_connectscan2.IsAlive == false)
                    {
                        th_connectscan2 = new System.Threading.Thread(ThreadMethod2);
                        th_connectscan2.IsBackground = true;
                        th_connectscan2.Start();
                    }
                }

                bt_startrevise.Enabled = true;
                bt_starttest.Enabled = true;
                bt_getcurrentdevrevisetable.Enabled = true;
                bt_getcurrentdevstep.Enabled = true;
            }
            else
            {
                MessageBox.Show("请选择设备！", "请按“确定”继续", MessageBoxButtons.OK);
            }
        }
    }
}
