/*
 * Runs the connection dialog: it picks UART or CAN and a port, builds the transport and device
 * objects on the shared SharedObjects instance, and hands over to MainForm. Load must run first:
 * it fetches the singleton into global, reads system.ini into it, and only then applies the
 * language, since every handler and the language code read global. The temporary fields carry the
 * port and CAN baud-rate choices between combobox events. A confirmed connection commits them to
 * global. Both connect paths, manual and automatic, end by hiding this form, showing MainForm
 * modally and closing this form when that dialog returns.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace CyvoVia
{
    public partial class TransportConfig : Form
    {
        //全局对象//
        SharedObjects global;

        //临时变量//
        String assign_port_temp = null;
        /// <summary>
        /// Pending baud-rate choice. Load seeds it from global, and it changes each time the baud
        /// dropdown closes. It is copied back to global.can_baud_rate_str only when a CAN
        /// connection is confirmed.
        /// </summary>
        String can_baud_rate_str_temp = null;
        /// <summary>
        /// Set through CANDeviceList's TransfEvent while that dialog is open. The confirm handler
        /// reads it after the dialog returns, and false stops the connect.
        /// </summary>
        bool is_continue_execute = false;

        //构造函数//
        public TransportConfig()
        {
            // global stays unset here and is assigned in Load, so any handler that reads it must
            // run after Load.
            InitializeComponent();

        }
        //连接按钮时间处理程序//
        private void btn_confirm_Click(object sender, EventArgs e)
        {
            // An empty port shows a note and builds no objects.
            if (String.IsNullOrEmpty(cb_port.Text))
            {
                MessageBox.Show(global.getLocalizationString("KEY_TRANSPORT_NOTE1"), global.getLocalizationString("KEY_ALL_NOTE"),MessageBoxButtons.OK);
            }
            else
            {
                try
                {
                    if (rdb_uart.Checked)
                    {
                        //创建传输层UART对象//
                        global.transportObj = new UARTTransportClass("UART");
                        global.isuartObj = true;
                        //设置UART参数//
                        serial_port_conf_t conf_obj = new serial_port_conf_t();
                        // Fixed 115200 baud, 8 data bits, no parity and one stop bit, the same
                        // settings the auto-connect loop uses.
                        conf_obj.bauddRate = 115200;
                        conf_obj.dataBits = 8;
                        conf_obj.parity = System.IO.Ports.Parity.None;
                        conf_obj.stopBit = System.IO.Ports.StopBits.One;
                        conf_obj.portName = cb_port.Text;
                        //UART对象设置传输层参数//
                        global.transportObj.setTransportPara(conf_obj);
                        //创建UART参数对象//
                        Utils.AbstractUnpackClass unpackObj = new Unpack();
                        // The unpacker gets its CRC object before it is handed to the device
                        // object.
                        unpackObj.setCRCObject(new CRCClass());
                        //创建API指定为UART设备//
                        global.uartdevObj = new Tof16xuart_device_Class("16xuart_device");                        
                        //API方法设置传输层对象//
                        global.uartdevObj.setTransportObj(global.transportObj);
                        //API方法设置拆包对象//
                        global.uartdevObj.setUnpackObj(unpackObj);                                               
                    }
                    else
                    {
                        //创建传输层CAN对象//
                        global.transportObj = new CANTransportClass("CAN");
                        global.isuartObj = false;
                        //设置传输层CAN参数//
                        can_conf_t cconf_obj = new can_conf_t();
                        cconf_obj.portName = cb_port.Text;
                        // Commits the pending choice. It is saved to system.ini below even if the
                        // device list later cancels the connection.
                        global.can_baud_rate_str = can_baud_rate_str_temp;
                        // Each of the four supported rates selects its own tBS1/tBS2/BRP triple. A
                        // string outside these cases leaves the three fields as constructed.
                        switch (global.can_baud_rate_str)
                        {
                            case "1M":
                                cconf_obj.tBS1 = 2;
                                cconf_obj.tBS2 = 1;
                                cconf_obj.BRP = 5;
                                break;
                            case "500K":
                                cconf_obj.tBS1 = 13;
                                cconf_obj.tBS2 = 2;
                                cconf_obj.BRP = 3;
                                break;
                            case "250K":
                                cconf_obj.tBS1 = 13;
                                cconf_obj.tBS2 = 2;
                                cconf_obj.BRP = 7;
                                break;
                            case "125K":
                                cconf_obj.tBS1 = 13;
                                cconf_obj.tBS2 = 2;
                                cconf_obj.BRP = 15;
                                break;
                            default:
                                break;
                        }
                        //写入INI配置文件//
                        String path = Directory.GetCurrentDirectory();
                        // Resolved against the current working directory, not the executable's
                        // folder, as in Load_Config_File.
                        String file_path = Path.Combine(path, "system.ini");
                        IniFileClass.Ini_Open(file_path);
                        IniFileClass.Ini_Write("INFO","baud_rate",global.can_baud_rate_str,file_path);

                        // Convert.ToInt32 with base 16 accepts an optional 0x prefix, so the
                        // default "0x731" becomes 1841. Text that is not hex throws
                        // FormatException, which the catch below reports.
                        cconf_obj.msgID = Convert.ToInt32(tb_stdid.Text, 16);                        
                        //CAN对象设置传输层参数//
                        global.transportObj.setTransportPara(cconf_obj);
                        //创建API指定为CAN设备//
                        global.candevObj = new Tof16xcan_device_class("16xcan_device");
                        //API方法设置传输层对象//
                        global.candevObj.setTransportObj(global.transportObj);
                        //创建CAN设备列表窗口//
                        CANDeviceList candevicelistform = new CANDeviceList();
                        candevicelistform.StartPosition = FormStartPosition.CenterParent;
                        // The handler is attached before the modal ShowDialog, so the flag is
                        // already set when the dialog returns.
                        candevicelistform.TransfEvent += new CANDeviceList.TransfDelegate(candevicelistform_TransfEvent);
                        candevicelistform.ShowDialog();
                        //判断CAN设备列表窗口是否正常得到通信节点数量//
                        if (is_continue_execute == false) 
                        {
                            // Keeps this form open, and the objects already assigned to global
                            // stay in place.
                            return;
                        }
                    }
                    //创建主窗口对象//
                    global.assign_port = cb_port.Text;
                    // ShowDialog blocks until MainForm closes. Close then ends this form, and
                    // since this is Application.Run's form, the program ends too.
                    Form mainform = new MainForm();
                    //隐藏连接窗口//
                    this.Hide();
                    //显示主窗口//
                    mainform.ShowDialog();
                    //关闭连接窗口//
                    Close();
                   
                }
                catch
                {
                    // Any exception during setup, such as bad hex, port configuration or dialog
                    // errors, ends here with the generic note. Objects already stored in global
                    // are kept.
                    MessageBox.Show(global.getLocalizationString("KEY_TRANSPORT_NOTE2"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                }
            }
        }
        private void candevicelistform_TransfEvent(Boolean value)
        {
            is_continue_execute = value;
        }
        //窗口加载函数//
        private void TransportConfig_Load(object sender, EventArgs e)
        {
            //获取全局对象的示例//
            global = SharedObjects.getInstance();
            //加载配置文件//
            Load_Config_File();
            //初始化语言//
            TransportConfigInitLanguage();
            //高级功能选项可见性//
            if (global.isSuperuser == false)
            {
                // Visibility follows global.isSuperuser at load time. The Alt+F12 handler
                // refreshes it later.
                tsm_NonLinearRevise.Visible = false;
            }
            else
            {           
                tsm_NonLinearRevise.Visible = true;
            }            
            //绑定KEYDOWN事件//
            this.KeyDown += FrmTConfig_KeyDown;            
            //初始化端口号COMBOXBOX//
            cb_port.Items.Clear();
            // The list is rebuilt from the ports present now. The first one is preselected, or the
            // text is cleared when there are none.
            string[] port_names = SerialPort.GetPortNames();
            foreach (string strDisplayName in port_names)
            {
                cb_port.Items.Add(strDisplayName);
            }
            if ((port_names.Length != 0) && (!String.IsNullOrEmpty(port_names[0])))
                cb_port.Text = port_names[0];
            else
                cb_port.Text = null;
            //初始化can波特率COMBOXBOX//
            can_baud_rate_str_temp = global.can_baud_rate_str;
            cb_baudrate.Items.Clear();
            // Until it is dropped down, the box holds only the saved rate. cb_baudrate_DropDown
            // builds the full list.
            cb_baudrate.Items.Add(global.can_baud_rate_str);
            cb_baudrate.Text = cb_baudrate.Items[0].ToString();
            //标题增加当前版本号//
            this.Text = "RALTERIX-ToF16X Client-V" + global.clientversion.major.ToString() + "." + global.clientversion.minor.ToString() + "." + global.clientversion.rev.ToString(); 
            //禁用can设置//
            cb_baudrate.Enabled = false;
            // CAN fields start disabled because the designer checks the UART radio button by
            // default.
            tb_stdid.Enabled = false;
            //打开UART自动连接选项//
            bt_autoscan.Enabled = true;
            
            // Any language other than ZH_CN checks the English item.
            if (global.Language == SharedObjects.language_enum_t.ZH_CN)
            {
                tsm_Chinese.Checked = true;
            }
            else
            {
                tsm_English.Checked = true;
            }
        }
        //加载配置文件//
        private void Load_Config_File()
        {
            //打开INI文件//
            //获取当前应用程序目录//
            String path = Directory.GetCurrentDirectory();
            //打开system.ini配置文件//
            String file_path = Path.Combine(path, "system.ini");
            IniFileClass.Ini_Open(file_path);
            //读取语言配置项//
            string lang_str = IniFileClass.Ini_Read("INFO", "lang", file_path);
            // "1" and "2" map to the enum. A missing or other value writes "1" back and leaves
            // Language at its current value, ZH_CN by default.
            if (lang_str == "1")
            {
                global.Language = SharedObjects.language_enum_t.ZH_CN;
            }
            else if (lang_str == "2")
            {
                global.Language = SharedObjects.language_enum_t.EN_US;
            }
            else
            {
                IniFileClass.Ini_Write("INFO","lang","1", file_path);
            }
            //打开INI文件//
            IniFileClass.Ini_Open(file_path);
            //读取采样点配置项//
            String sample_num = null;
            sample_num = IniFileClass.Ini_Read("INFO", "number", file_path);
            // Only the eight enum member names are accepted. Anything else rewrites NO_500 and
            // leaves Sample_Number at its current value.
            switch (sample_num)
            {
                case "NO_100":
                case "NO_200":
                case "NO_250":
                case "NO_400":
                case "NO_500":
                case "NO_600":
                case "NO_800":
                case "NO_1000": //读入采样点设置数量   
                    global.Sample_Number = StringToSampleNumberEnum(sample_num);
                    break;
                default:
                    IniFileClass.Ini_Write("INFO", "number", "NO_500", file_path);
                    break;
            }
            //打开INI文件//
            IniFileClass.Ini_Open(file_path);
            String baud_rate = null;
            baud_rate = IniFileClass.Ini_Read("INFO", "baud_rate", file_path);
            // Only the four rates the confirm handler knows are accepted. Anything else, including
            // a missing entry, rewrites "1M" and keeps the current global value.
            switch (baud_rate)
            {
                case "1M":
                case "500K":
                case "250K":
                case "125K": //读入波特率
                    global.can_baud_rate_str = baud_rate;
                    break;
                default:
                    IniFileClass.Ini_Write("INFO", "baud_rate", "1M", file_path);
                    break;
            }           
        }
        //字符串转化采样点数量枚举//
        private SharedObjects.sample_numbers_enum_t StringToSampleNumberEnum(String str_num)
        {
            SharedObjects.sample_numbers_enum_t ret_num = SharedObjects.sample_numbers_enum_t.NO_500;
            // The values unbox as UInt16 because that is the enum's underlying type, so changing
            // that type would make this cast throw.
            foreach (UInt16 en in Enum.GetValues(typeof(SharedObjects.sample_numbers_enum_t)))
            {
                string names = Enum.GetName(typeof(SharedObjects.sample_numbers_enum_t), en);
                // Matches by member name, so "NO_250" returns NO_250 (250). No match leaves the
                // NO_500 default.
                if (names == str_num)
                {
                    ret_num = (SharedObjects.sample_numbers_enum_t)en;
                }
            }
            return ret_num;
        }
        //切换语言//
        public void TransportConfigInitLanguage()
        {
            //切换语言//
            global.changeLanguage(global.Language);
            //刷新界面//
            gb_connectparam.Text = global.getLocalizationString("KEY_TRANSPORT_GB_CONNECT_PARAMS");
            // Each text is read after changeLanguage above, so it comes from the culture just set.
            // tsm_Language starts as "Language" in the designer and is replaced here too.
            label1.Text = global.getLocalizationString("KEY_TRANSPORT_LB_PORT");
            label3.Text = global.getLocalizationString("KEY_TRANSPORT_LB_BAUD_RATE");
            label2.Text = global.getLocalizationString("KEY_TRANSPORT_LB_STANDARD_FRAME_ID");
            btn_scan_port.Text = global.getLocalizationString("KEY_TRANSPORT_BT_SCAN_PORT");
            tsm_AdvancedFUN.Text = global.getLocalizationString("KEY_TRANSPORT_TSM_ADVANCED");
            tsm_NonLinearRevise.Text = global.getLocalizationString("KEY_TRANSPORT_TSM_NON_LINEAR_REVISE");
            tsm_About.Text = global.getLocalizationString("KEY_TRANSPORT_TSM_ABOUT");
            tsm_Language.Text = global.getLocalizationString("KEY_TRANSPORT_TSM_LANGUAGE");
            tsm_Chinese.Text = global.getLocalizationString("KEY_TRANSPORT_TSM_CHINESE");
            tsm_English.Text = global.getLocalizationString("KEY_TRANSPORT_TSM_ENGLISH");
            bt_autoscan.Text = global.getLocalizationString("KEY_TRANSPORT_BT_AUTO_CONNECT");
            btn_confirm.Text = global.getLocalizationString("KEY_TRANSPORT_BT_CONNECT");
        }
        //扫描端口响应//
        private void btn_scan_port_Click(object sender, EventArgs e)
        {
            //COMBOXBOX端口列表菜单栏弹出前清空菜单栏内容，重新扫描可用的串口号加入端口列表//
            cb_port.Items.Clear();
            // Same rebuild as in Load: the first port found is shown, or the text is cleared when
            // no port exists.
            string[] port_names = SerialPort.GetPortNames();//获取可用串口
            foreach (string strDisplayName in port_names)
            {
                cb_port.Items.Add(strDisplayName);//将可用串口加入COMBOXBOX中
            }
            if ((port_names.Length != 0) && (!String.IsNullOrEmpty(port_names[0])))
                cb_port.Text = port_names[0];//串口列表显示第一项
            else
                cb_port.Text = null;//清空串口列表
        }
        //自动扫描响应//
        private void cb_port_DropDown(object sender, EventArgs e)
        {
            //COMBOXBOX端口列表菜单栏弹出前清空菜单栏内容，重新扫描可用的串口号加入端口列表//
            Boolean isporthere = false;
            // Rebuilt every time the list opens. The port remembered at the last close is
            // reselected if it is still present, and otherwise the first port is shown.
            cb_port.Items.Clear();
            string[] port_names = SerialPort.GetPortNames();//获取可用串口
            foreach (string strDisplayName in port_names)
            {
                cb_port.Items.Add(strDisplayName);//将可用串口加入COMBOXBOX中
            }
            if ((port_names.Length != 0) && (!String.IsNullOrEmpty(port_names[0])))
            {
                // Items were added in port_names order, so index i is the same entry in both.
                for (UInt16 i = 0; i < port_names.Length; i++)
                {
                    if (port_names[i] == assign_port_temp)
                    {
                        cb_port.Text = cb_port.Items[i].ToString();//串口列表显示已连接串口项
                        isporthere = true;
                    }
                }
                if (!isporthere)
                {
                    cb_port.Text = cb_port.Items[0].ToString();
                }
            }
            else
                cb_port.Text = null;
        }
        //记录上次连接的端口响应//
        private void cb_port_DropDownClosed(object sender, EventArgs e)
        {
            // Remembers the current pick, which cb_port_DropDown restores on the next refresh.
            assign_port_temp = cb_port.Text;
        }
        //选择UART通讯响应//
        private void rdb_uart_CheckedChanged(object sender, EventArgs e)
        {
            //关闭can设置//
            tb_stdid.Enabled = false;
            // Radio CheckedChanged fires for both buttons on a switch, and each handler sets the
            // full state for its own transport.
            cb_baudrate.Enabled = false;
            //打开UART自动连接//
            bt_autoscan.Enabled = true;
        }
        //选择CAN通讯响应//
        private void rdb_can_CheckedChanged(object sender, EventArgs e)
        {
            //打开can设置//
            tb_stdid.Enabled = true;
            cb_baudrate.Enabled = true;
            //关闭UART自动连接//
            bt_autoscan.Enabled = false;
        }
        //自动连接响应//
        private void bt_autoscan_Click(object sender, EventArgs e)
        {
            //创建传输层UART对象//
            global.transportObj = new UARTTransportClass("UART");
            //设置UART参数//
            serial_port_conf_t conf_obj = new serial_port_conf_t();
            // Same 8N1 settings as the manual UART path. Only portName changes per candidate.
            conf_obj.bauddRate = 115200;
            conf_obj.dataBits = 8;
            conf_obj.parity = System.IO.Ports.Parity.None;
            conf_obj.stopBit = System.IO.Ports.StopBits.One;
            //创建UART参数对象//
            Utils.AbstractUnpackClass unpackObj = new Unpack();
            //创建API指定为UART设备//
            global.uartdevObj = new Tof16xuart_device_Class("16xuart_device");
            unpackObj.setCRCObject(new CRCClass());
            global.uartdevObj.setUnpackObj(unpackObj);
            //搜索可用端口//
            string[] port_names = SerialPort.GetPortNames();
            // Tries every serial port in turn. The first port whose connect() returns true wins
            // and ends the loop. A port that throws is skipped silently, and the next one is
            // tried.
            foreach (string t in port_names)
            {
                conf_obj.portName = t;
                try
                {
                    //UART对象设置传输层参数//
                    global.transportObj.setTransportPara(conf_obj);
                    //API方法设置传输层对象//
                    global.uartdevObj.setTransportObj(global.transportObj);
                    
                    // The same transport object is reconfigured for each candidate port and given
                    // again to the device object before each connect attempt.
                    if (global.uartdevObj.connect() == true)
                    {                        
                        global.isconnect = true;
                        global.isuartObj = true;
                        global.assign_port = t;
                        // The only place in this form that sets is_auto_connect.
                        global.is_auto_connect = true;//自动连接标志//
                        break;
                    }
                    else
                    {                
                        continue;
                    }
                }
                catch
                { 
                }
            }
            //连接成功跳转//
            if (global.isconnect == true)
            {
                //创建主窗口//
                Form mainform = new MainForm();
                //隐藏当前窗口//
                this.Hide();
                //显示主窗口//
                mainform.ShowDialog();
                //关闭当前窗口//
                Close();
            }
            else
            {
                // Reached when no port connected, including when no serial ports exist.
                MessageBox.Show(global.getLocalizationString("KEY_TRANSPORT_NOTE3"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
        }
        //菜单栏中文事件//
        private void tsm_Chinese_Click(object sender, EventArgs e)
        {
            // Acts only on a real switch, so clicking the language already in use does nothing.
            // The "1" written here is what Load_Config_File maps to ZH_CN.
            if (global.Language == SharedObjects.language_enum_t.EN_US)
            {
                //切换到中文//
                global.Language = SharedObjects.language_enum_t.ZH_CN;
                tsm_Chinese.Checked = true;
                tsm_English.Checked = false;
                //写入INI配置文件//
                String path = Directory.GetCurrentDirectory();
                String file_path = Path.Combine(path, "system.ini");
                IniFileClass.Ini_Open(file_path);
                IniFileClass.Ini_Write("INFO","lang","1",file_path);
                //初始化语言//
                TransportConfigInitLanguage();
            }            
        }
        //菜单栏英文事件//
        private void tsm_English_Click(object sender, EventArgs e)
        {
            // Mirror of tsm_Chinese_Click. It writes "2", which Load_Config_File maps to EN_US.
            if (global.Language == SharedObjects.language_enum_t.ZH_CN)
            {
                //切换到英文//
                global.Language = SharedObjects.language_enum_t.EN_US;
                tsm_English.Checked = true;
                tsm_Chinese.Checked = false;
                //写入INI配置文件//
                String path = Directory.GetCurrentDirectory();
                String file_path = Path.Combine(path, "system.ini");
                IniFileClass.Ini_Open(file_path);
                IniFileClass.Ini_Write("INFO","lang","2",file_path);
                //初始化语言//
                TransportConfigInitLanguage();
            }
        }
        //波特率响应//
        private void cb_baudrate_DropDown(object sender, EventArgs e)
        {
            // Rebuilds the four rates and reselects the pending one. For example, "500K" is found
            // at index 2. If it is not found, index2 stays 0 and "125K" is shown.
            UInt16 index1 = 0, index2 = 0;
            cb_baudrate.Items.Clear();
            cb_baudrate.Items.Add("125K");
            cb_baudrate.Items.Add("250K");
            cb_baudrate.Items.Add("500K");
            cb_baudrate.Items.Add("1M");
            for (index1 = 0; index1 < cb_baudrate.Items.Count; index1++)
            {
                if (cb_baudrate.Items[index1].ToString() == can_baud_rate_str_temp)
                {
                    index2 = index1;
                    break;
                }
            }
            cb_baudrate.Text = cb_baudrate.Items[index2].ToString();
        }
        //波特率响应//
        private void cb_baudrate_DropDownClosed(object sender, EventArgs e)
        {
            // Updates only the pending value, which the confirm handler commits.
            can_baud_rate_str_temp = cb_baudrate.Text;
        }
        //按键事件处理-高级功能//
        private void FrmTConfig_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt + F12 //
            if ((e.Modifiers.CompareTo(Keys.Alt) == 0) && (e.KeyCode == Keys.F12))
            {
                // Reached on a key with exactly Alt as its modifier, so Ctrl+Alt+F12 does not
                // match. KeyPreview in the designer lets the form see keys before its controls.
                // Visibility is re-read from global.isSuperuser after the modal dialog closes.
                SuperUser superuser = new SuperUser();
                superuser.StartPosition = FormStartPosition.CenterParent;
                superuser.ShowDialog();
                if (global.isSuperuser == false)//隐藏高级功能//
                {
                    tsm_NonLinearRevise.Visible = false;
                }
                else//显示高级功能//
                {
                    tsm_NonLinearRevise.Visible = true;
                }
            }
        }


        //菜单栏非线性误差校正响应//
        private void tsm_NonLinearRevise_Click(object sender, EventArgs e)
        {
            //创建非线性误差校正窗口//
            Form formNonLinearRevise = new NonLinearRevise();
            //隐藏当前窗口//
            this.Hide();
            //显示非线性误差校正窗口//
            formNonLinearRevise.ShowDialog();
            //退出当前窗口//
            Close();
        }

        //菜单栏关于响应//
        private void tsm_About_Click(object sender, EventArgs e)
        {
            // Modal, owned by this form and centered on it, so this form stays open underneath.
            Form aboutform = new About();
            aboutform.StartPosition = FormStartPosition.CenterParent;
            aboutform.ShowDialog(this);
        }
    }
}
