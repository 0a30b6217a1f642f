/*
 * A Windows Forms calibration window that connects to a motor controller and to up to two sensor
 * serial ports, then moves the motor and shows per-slot sensor details. On load it reads four
 * calibration parameters from system.ini, writing a default back for any entry that fails to parse
 * or is out of range. It then probes serial ports at each listed baud rate until the motor
 * answers, and fills the sensor port lists so that no port in use elsewhere is offered twice. A
 * timer blinks the buttons of active connections and runs. Motor homing polls the limit switch on
 * a background thread, while emergency stop and disconnect end runs by clearing shared flags and
 * sending a stop command. The file also holds median, neighbour-average and smoothing helpers, and
 * an interpolated lookup into offset tables.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.IO.Ports;
using System.Windows.Forms.DataVisualization.Charting;



namespace CyvoVia
{
    public partial class NonLinearRevise : Form
    {
        /// <summary>
        /// The arrays built here are indexed by sensor slot, so entry i of each array belongs to
        /// the same slot. Each holds SENSOR_SCAN_NUM (8) controls.
        /// </summary>
        public NonLinearRevise()
        {
            // This must run first, because the control fields gathered into the arrays below are
            // created here and would still be null before it.
            InitializeComponent();

            // Grouping the per-slot controls lets later code reach slot i's device number, version
            // and group box with one index instead of naming eight controls.
            dev1no_array = new TextBox[] { 
                tb_devno1_1, tb_devno1_2, tb_devno1_3, tb_devno1_4,
                tb_devno1_5 , tb_devno1_6, tb_devno1_7, tb_devno1_8};

            ver1no_array = new TextBox[] { 
                tb_verno1_1, tb_verno1_2, tb_verno1_3, tb_verno1_4, 
                tb_verno1_5, tb_verno1_6, tb_verno1_7, tb_verno1_8 };

            dev2no_array = new TextBox[] { 
                tb_devno2_1, tb_devno2_2, tb_devno2_3, tb_devno2_4, 
                tb_devno2_5, tb_devno2_6, tb_devno2_7, tb_devno2_8 };

            ver2no_array = new TextBox[] { 
                tb_verno2_1, tb_verno2_2, tb_verno2_3, tb_verno2_4, 
                tb_verno2_5, tb_verno2_6, tb_verno2_7, tb_verno2_8 };

            gb1_array = new GroupBox[] { 
                gb_dev1_1, gb_dev1_2, gb_dev1_3, gb_dev1_4, 
                gb_dev1_5, gb_dev1_6, gb_dev1_7, gb_dev1_8 };

            gb2_array = new GroupBox[] { 
                gb_dev2_1, gb_dev2_2, gb_dev2_3, gb_dev2_4, 
                gb_dev2_5, gb_dev2_6, gb_dev2_7, gb_dev2_8 };

        }
        //---------------------------------------------------------------------
        public const int SENSOR_SCAN_NUM = 8;         //最多扫描数量
        //---------------------------------------------------------------------
        //变量区
        //---------------------------------------------------------------------
        //全局变量声明   
        private SharedObjects global = SharedObjects.getInstance();
        //共享类
        Tof16xuart_device_Class uartdevObj1 = null;
        Tof16xuart_device_Class uartdevObj2 = null;
        /// <summary>
        /// Created once. AutoConnectMoto gives it a new transport setting on every port and baud
        /// attempt, and reuses it after that.
        /// </summary>
        Moto_device motodevObj = new Moto_device("");
        //自适应
        AutoSizeFormClass ac = new AutoSizeFormClass();
        //---------------------------------------------------------------------
        //串口及校正变量
        private ushort connect_timer_count = 0;                                 //状态定时器计数       
        //校正参数坐标
        private String disstartoffset_first_str = null;                         //尾部最近位置偏移量
        /// <summary>
        /// These four snapshots are taken in NonLinearRevise_Load after Load_Config_File has filled
        /// the boxes, so they hold the configured values.
        /// </summary>
        private String distep_first_str = null;                                 //相邻两个采样点的距离步长
        private String motostartpos_first_str = null;                           //电机起始位置
        private String motorundistance_first_str = null;                        //电机运动距离
        //电机串口
        private byte moto_addr = 0;
        /// <summary>
        /// This holds the port of the connected motor, or null when disconnected. Both sensor port
        /// scans leave it out of their lists.
        /// </summary>
        private String assign_moto_port_str = null;
        /// <summary>
        /// This is kept after disconnect and updated when the motor drop-down closes, so the
        /// drop-down can preselect the last port used.
        /// </summary>
        private String assign_moto_port_str_temp = null;
        private bool motoisconnct = false;
        //传感器串口
        private String assign_sensor_port1_str = null;
        /// <summary>
        /// The sensor port strings work like the motor one. Each sensor scan excludes the other
        /// sensor's port, and the motor drop-down excludes both.
        /// </summary>
        private String assign_sensor_port1_str_temp = null;
        private String assign_sensor_port2_str = null;
        private String assign_sensor_port2_str_temp = null;
        private bool port1isconnect = false;
        private bool port2isconnect = false;
        private byte sensorconnect1number = 0;
        private byte sensorconnect2number = 0;
        /// <summary>
        /// Sized to SENSOR_SCAN_NUM, so each slot index used with the control arrays also fits
        /// here.
        /// </summary>
        private SensorData[] sensorlist1data = new SensorData[SENSOR_SCAN_NUM];                  //最多8个传感器数据
        private SensorData[] sensorlist2data = new SensorData[SENSOR_SCAN_NUM];                  //最多8个传感器数据 
        private TextBox[] dev1no_array;
        private TextBox[] ver1no_array;
        private GroupBox[] gb1_array;
        private TextBox[] dev2no_array;
        private TextBox[] ver2no_array;                                           
        private GroupBox[] gb2_array; 

        /// <summary>
        /// 设备相关操作
        /// </summary>
        private Thread th_connectscan1 = null;
        private Thread th_connectscan2 = null;
        private bool isopenth1 = false;
        private bool isopenth2 = false;
        /// <summary>
        /// Not read or written by the code shown here.
        /// </summary>
        private byte Switch_Com = 0;
        private Thread th_resetstatus = null;
        /// <summary>
        /// This is true when no reset polling is running. Setting it true tells ResetThreadMethod
        /// to leave its loop.
        /// </summary>
        private bool isclosethreset = true;
        //发送数据线程退出标志
        private bool isrevising = false;
        /// <summary>
        /// Emergency stop and motor disconnect set isclosethrevise and isclosethtest to true
        /// together with clearing isrevising and istesting.
        /// </summary>
        private Thread th_revise = null;
        private bool isclosethrevise = true;
        private bool istesting = false;
        private Thread th_test = null;
        private bool isclosethtest = true;
        /// <summary>
        /// Motor and offset parameters kept as numbers. Load_Config_File parses into locals with
        /// the same names, so it does not set start_offset or moto_start_pos.
        /// </summary>
        private uint start_offset = 0;
        private uint moto_start_pos = 0;
        private byte moto_per_step_dis = 0;
        private uint moto_step = 0;
        private uint moto_perstep_pwm = 0;

        //数据记录
        private SensorData[] recorddata1 = new SensorData[SENSOR_SCAN_NUM];
        private SensorData[] recorddata2 = new SensorData[SENSOR_SCAN_NUM];
        private bool isrecording = false;
        private Thread th_recordfile = null;
        LogUtil log = new LogUtil();
        private const int SENSOR_SHOT_SIMPLE_COUNT = 30;
        private const ushort GUIDE_TAIL_MAX_LENGTH = 500;          //导轨长度（cm）
        private const int REVISE_TABLE_SIZE = 128;
        /// <summary>
        /// ResiveTableOffset reads this table when which_checked is 1. It starts as 55 zeros, so it
        /// yields 0 until something fills it.
        /// </summary>
        private short[] Revise_table_166_offset = new short[55];

        /// <summary>
        /// Entry k of each offset table belongs to a real value of k*100, and ResiveTableOffset
        /// interpolates between k and k+1. With the 5200 cap the highest index read is 53, so 55
        /// entries are enough.
        /// </summary>
        private short[] Revise_table_166L_offset = new short[55] { 
            0, 0, 26, 25, 26, 23, 22, 10, 0, 7, 
            1, 1, 0, 2, 0, -13, -2, -6, -9, -3, 
            -7, -14, -12, -13, -14, -13, -19, -19, -26, -24, 
            -25, -28, -35, -39, -34, -41, -40, -41, -47, -49, 
            -46, -54, -54, -57, -57, -59, -57, -67, -66, -70, 
            -66, -52, -53, 0, 0 
        };

        private short[] Revise_table_167_offset = new short[55] { 
            0, 0, 90, 95, 89, 80, 81, 85, 65, 64, 
            57, 54, 50, 54, 40, 41, 43, 36, 39, 42, 
            29, 22, 20, 20, 19, 13, 12, 1, 7, 3, 
            6, -6, -13, -7, -5, -11, -14, -20, -25, -28, 
            -33, -28, -30, -30, -37, -37, -42, -42, -37, -38, 
            -43, -43, -43, 0, 0 
        };

        private short[] Revise_table_167L_offset = new short[55] { 
            0, 0, 102, 117, 88, 114, 105, 97, 94, 81, 
            101, 91, 90, 85, 94, 86, 89, 83, 86, 82, 
            76, 67, 66, 76, 69, 69, 65, 69, 64, 56, 
            67, 50, 56, 52, 47, 48, 45, 42, 37, 35, 
            46, 33, 32, 30, 28, 26, 24, 22, 20, 15, 
            12, 10, 8, 0, 0 
        };

        private GroupBox gb_sensorconnectparam1;
        private Label label1;
        private ComboBox cb_connectport1;
        private Button bt_sensorconnect1;
        private GroupBox gb_motoconnectparam;
        private TextBox tb_disstartoffset;
        private ComboBox cb_motoport;
        private Label label4;
        private Label label5;
        private TextBox tb_distep;
        private Label label6;
        private Label label8;
        private Label label7;
        private Button bt_motoautoconnect;
        private Button bt_motoscramstop;
        private Button bt_motoreset;
        private GroupBox gb_sensorconnectparam2;
        private Button bt_sensorconnect2;
        private ComboBox cb_connectport2;
        private Label label11;
        private TabControl tc_page;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel17;
        private Panel panel18;
        private Label label243;
        private TextBox tb_currentdevno;
        private TextBox tb_currentverno;
        private Label label244;
        private Button bt_startrevise;
        private Label label9;
        private TextBox tb_connect1sensornumb;
        private TextBox tb_connect2sensornumb;
        private Label label10;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel2;
        private GroupBox gb_dev1_4;
        private TextBox tb_verno1_4;
        private Label label44;
        private TextBox tb_devno1_4;
        private Label label45;
        private GroupBox gb_dev2_4;
        private TextBox tb_verno2_4;
        private Label label36;
        private TextBox tb_devno2_4;
        private Label label37;
        private GroupBox gb_dev2_3;
        private TextBox tb_verno2_3;
        private Label label42;
        private TextBox tb_devno2_3;
        private Label label43;
        private GroupBox gb_dev1_7;
        private TextBox tb_verno1_7;
        private Label label38;
        private TextBox tb_devno1_7;
        private Label label39;
        private GroupBox gb_dev2_7;
        private TextBox tb_verno2_7;
        private Label label40;
        private TextBox tb_devno2_7;
        private Label label41;
        private GroupBox gb_dev1_3;
        private TextBox tb_verno1_3;
        private Label label34;
        private TextBox tb_devno1_3;
        private Label label35;
        private GroupBox gb_dev1_5;
        private TextBox tb_verno1_5;
        private Label label20;
        private TextBox tb_devno1_5;
        private Label label21;
        private GroupBox gb_dev2_5;
        private TextBox tb_verno2_5;
        private Label label22;
        private TextBox tb_devno2_5;
        private Label label23;
        private GroupBox gb_dev2_6;
        private TextBox tb_verno2_6;
        private Label label24;
        private TextBox tb_devno2_6;
        private Label label25;
        private GroupBox gb_dev1_6;
        private TextBox tb_verno1_6;
        private Label label26;
        private TextBox tb_devno1_6;
        private Label label27;
        private GroupBox gb_dev1_8;
        private TextBox tb_verno1_8;
        private Label label28;
        private TextBox tb_devno1_8;
        private Label label29;
        private GroupBox gb_dev2_8;
        private TextBox tb_verno2_8;
        private Label label32;
        private TextBox tb_devno2_8;
        private Label label33;
        private GroupBox gb_dev1_2;
        private TextBox tb_verno1_2;
        private Label label18;
        private TextBox tb_devno1_2;
        private Label label19;
        private GroupBox gb_dev1_1;
        private TextBox tb_verno1_1;
        private Label label13;
        private TextBox tb_devno1_1;
        private Label label12;
        private GroupBox gb_dev2_1;
        private TextBox tb_verno2_1;
        private Label label14;
        private TextBox tb_devno2_1;
        private Label label15;
        private GroupBox gb_dev2_2;
        private TextBox tb_verno2_2;
        private Label label16;
        private TextBox tb_devno2_2;
        private Label label17;
        private Label label30;
        private Label label31;
        private TextBox tb_motorundistance;
        private Label label46;
        private TextBox tb_motostartpos;
        private Label label47;
        private ComboBox cb_deviceList;
        private Label label236;
        private ListView lv_devdeviatetable;
        private ColumnHeader ch_stepnumber;
        private ColumnHeader ch_realvalue;
        private ColumnHeader ch_messagevalue;
        private ColumnHeader ch_deviatevalue;
        private Label lb_motostate;
        private Label label48;
        private TextBox tb_currentstepcount;
        private TextBox tb_surplusstepcount;
        private Label label49;
        private Button bt_getcurrentdevrevisetable;
        private ComboBox cb_motobaudrate;
        private ColumnHeader ch_testmessagevalue;
        private ColumnHeader ch_testdeviatevalue;
        private Button bt_starttest;
        private CheckBox cb_recordfile;
        private Button bt_getcurrentdevstep;
        private RadioButton rdb1_166;
        private RadioButton rdb1_other;
        private RadioButton rdb2_166;
        private RadioButton rdb2_other;
        private RadioButton rdb1_166L;
        private RadioButton rdb1_167;
        private RadioButton rdb1_167L;
        private RadioButton rdb2_167L;
        private RadioButton rdb2_167;
        private RadioButton rdb2_166L;
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox10;
        private RichTextBox rtb_outputinfo;
        private Button bt_clearoutputinfo;
        private Panel panel2;
        /// <summary>
        /// Started at the end of NonLinearRevise_Load, after the motor connect attempt and the port
        /// scans.
        /// </summary>
        private System.Windows.Forms.Timer heartbeat_timer;
        private Label lb_alltime;
        private Label lb_pertime;
        private Button bt_clearcurrentdevrevisetable;
        private Label label50;

        private System.Windows.Forms.Timer connectstatus_timer;       // 状态定时器
                                        //---------------------------------------------------------------------
        //函数区
        //=====================================================================
        //系统自带消息响应事件区

        //界面Form事件
        private void main_SizeChanged(object sender, EventArgs e)
        {
            // This rescales controls against the sizes recorded by controllInitializeSize at the
            // end of NonLinearRevise_Load.
            ac.controlAutoSize(this);//实现自适应
        }

        private void NonLinearRevise_Load(object sender, EventArgs e)
        {

            // Config must load before the text-box snapshots further down, or the snapshots would
            // hold the designer defaults.
            Load_Config_File();
            // This shows the first baud rate. If AutoConnectMoto finds the motor, it overwrites
            // this with the rate that worked. It throws if the baud list is empty.
            cb_motobaudrate.Text = cb_motobaudrate.Items[0].ToString();
            // This runs on the UI thread during Load. It probes ports one by one and may show the
            // failure message box before the form is visible.
            AutoConnectMoto();
            connectstatus_timer.Start();       //启动状态定时器
            // The sensor scans run after the motor connect so the motor's port is already
            // excluded. At this point neither sensor port is assigned yet.
            Port1Scan();
            Port2Scan();
            disstartoffset_first_str = tb_disstartoffset.Text;
            distep_first_str = tb_distep.Text;
            motostartpos_first_str = tb_motostartpos.Text;
            motorundistance_first_str = tb_motorundistance.Text;

            // The focus handlers are attached only after the snapshots above are taken.
            tb_disstartoffset.LostFocus += new EventHandler(tb_notnull_LostFocus);
            tb_distep.LostFocus += new EventHandler(tb_notnull_LostFocus);
            tb_motostartpos.LostFocus += new EventHandler(tb_motostartpos_LostFocus);
            tb_motorundistance.LostFocus += new EventHandler(tb_motorundistance_LostFocus);
            heartbeat_timer.Start();

            // The window title is a fixed prefix plus major.minor.rev taken from the shared
            // version object.
            this.Text = "RALTERIX-ToF16X Revise-V" + global.clientversion.major.ToString() + "." + global.clientversion.minor.ToString() + "." + global.clientversion.rev.ToString();
            // Initial sizes are recorded last, so the auto-size baseline includes every change
            // made above.
            ac.controllInitializeSize(this);//实现自适应
        }

        //=====================================================================
        //自定义参数区


        //配置文件打开
        private void Load_Config_File()
        {

            // The INI path comes from the process's current directory, which is not necessarily
            // the executable's folder.
            String path = Directory.GetCurrentDirectory();
            String IniFilePath = System.IO.Path.Combine(path, "system.ini");
            IniFileClass.Ini_Open(IniFilePath);

            // All four entries follow one pattern. A value that parses goes into its text box. A
            // failed parse writes a default back to the file and leaves the box at its designer
            // text.
            string start_offset_temp = IniFileClass.Ini_Read("REVISE", "startoffset", IniFilePath);
            try
            {
                // The parse only validates the string, since its result goes to a local. For
                // example "-5" or "abc" throws, and "1000" is written back to the file.
                uint start_offset = Convert.ToUInt32(start_offset_temp);
                tb_disstartoffset.Text = start_offset_temp;
            }
            catch (Exception e)
            {
                IniFileClass.Ini_Write("REVISE", "startoffset", "1000", IniFilePath);
                Console.WriteLine(e.Message);
            }
            string moto_perstep_dis_temp = IniFileClass.Ini_Read("REVISE", "step", IniFilePath);
            try
            {
                // The step must fit a byte and be above zero. For example "0" fails the check and
                // "300" overflows; both write "10" back to the file.
                byte moto_perstep_dis = Convert.ToByte(moto_perstep_dis_temp);
                if (moto_perstep_dis > 0)
                    tb_distep.Text = moto_perstep_dis_temp;
                else
                    IniFileClass.Ini_Write("REVISE", "step", "10", IniFilePath);
            }
            catch (Exception e)
            {
                IniFileClass.Ini_Write("REVISE", "step", "10", IniFilePath);
                Console.WriteLine(e.Message);
            }
            string motostartpos_temp = IniFileClass.Ini_Read("REVISE", "startpos", IniFilePath);
            try
            {
                // Any value that fits a uint is accepted for the start position, including 0.
                uint moto_start_pos = Convert.ToUInt32(motostartpos_temp);
                tb_motostartpos.Text = motostartpos_temp;
            }
            catch (Exception e)
            {
                IniFileClass.Ini_Write("REVISE", "startpos", "50", IniFilePath);
                Console.WriteLine(e.Message);
            }
            string distance_temp = IniFileClass.Ini_Read("REVISE", "rundistance", IniFilePath);
            try
            {
                // A run distance of 0 is rejected the same way as an unparsable one, and "200" is
                // written back.
                uint distance = Convert.ToUInt32(distance_temp);
                if (distance != 0)
                    tb_motorundistance.Text = distance_temp;
                else
                    IniFileClass.Ini_Write("REVISE", "rundistance", "200", IniFilePath);
            }
            catch (Exception e)
            {
                IniFileClass.Ini_Write("REVISE", "rundistance", "200", IniFilePath);
                Console.WriteLine(e.Message);
            }


        }

        //串口1扫描
        private void Port1Scan()
        {
            // The list is rebuilt on every scan, so ports that appeared or vanished since the last
            // scan are picked up.
            cb_connectport1.Items.Clear();
            string[] ports_tmp = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string port_name in ports_tmp)
            {
                // This leaves out the motor's port and sensor 2's port so the same port cannot be
                // picked twice. Example: ports COM1, COM3, COM4 with the motor on COM1 and sensor
                // 2 on COM4 leaves only COM3.
                if (port_name != assign_moto_port_str && port_name != assign_sensor_port2_str)
                    cb_connectport1.Items.Add(port_name);
            }
            // If the filtered list is non-empty, the first offered port is selected. Otherwise the
            // selection is cleared.
            if (cb_connectport1.Items.Count > 0 && !string.IsNullOrEmpty(ports_tmp[0]))
                cb_connectport1.Text = cb_connectport1.Items[0].ToString();
            else
                cb_connectport1.Text = null;
        }

        //串口2扫描
        private void Port2Scan()
        {
            cb_connectport2.Items.Clear();
            string[] ports_tmp = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string port_name in ports_tmp)
            {
                // This mirrors Port1Scan with the roles swapped: it excludes the motor port and
                // sensor 1's port.
                if (port_name != assign_moto_port_str && port_name != assign_sensor_port1_str)
                    cb_connectport2.Items.Add(port_name);
            }
            if (cb_connectport2.Items.Count > 0 && !string.IsNullOrEmpty(ports_tmp[0]))
                cb_connectport2.Text = cb_connectport2.Items[0].ToString();
            else
                cb_connectport2.Text = null;

        }


        //自动扫描电机连接：数字端口连接
        private void AutoConnectMoto()
        {
            // One transport object is reused for every attempt. Only its parameters change between
            // ports and baud rates.
            UARTTransportClass transportObject = new UARTTransportClass("UART");
            serial_port_conf_t serialParams = new serial_port_conf_t();
            // The frame format (8 data bits, even parity, one stop bit) is fixed, so only baud
            // rate and port are searched.
            serialParams.dataBits = 8;
            serialParams.parity = Parity.Even;
            serialParams.stopBit = StopBits.One;
            // The outer loop goes over baud rates in list order and the inner loop over ports.
            // Example: rates 9600 and 19200 with ports COM1 and COM2 are tried as COM1@9600,
            // COM2@9600, COM1@19200, COM2@19200.
            for (int i = 0; i < cb_motobaudrate.Items.Count; i++)
            {
                serialParams.bauddRate = Convert.ToInt32(cb_motobaudrate.Items[i].ToString());
                string[] ports_tmp = System.IO.Ports.SerialPort.GetPortNames();
                // Unlike the drop-down handler, this refill does not exclude the sensor ports.
                cb_motoport.Items.Clear();
                foreach (string port_name in ports_tmp)
                {
                    cb_motoport.Items.Add(port_name);
                }
                for (ushort count = 0; count < ports_tmp.Length; count++)
                {
                    serialParams.portName = ports_tmp[count];
                    transportObject.setTransportPara(serialParams);
                    motodevObj.setTransportObj(transportObject);
                    // The first port that answers wins. Its name is remembered both as the
                    // assigned port and as the drop-down preselection.
                    if (motodevObj.connect() == true)
                    {
                        motoisconnct = true;
                        assign_moto_port_str = ports_tmp[count];
                        assign_moto_port_str_temp = assign_moto_port_str;
                        cb_motoport.Text = ports_tmp[count];
                        break;
                    }
                }
                // This breaks the baud loop as well, and shows the rate that succeeded.
                if (motoisconnct == true)
                {
                    cb_motobaudrate.Text = cb_motobaudrate.Items[i].ToString();
                    break;
                }

            }
            // When every combination fails, the UI is put in its disconnected state and both
            // motion buttons are disabled.
            if (motoisconnct == false)
            {
                MessageBox.Show("电机连接失败！", "请按“确定”继续", MessageBoxButtons.OK);
                bt_motoautoconnect.Text = "自动连接";
                bt_motoautoconnect.BackColor = Color.LimeGreen;
                bt_motoreset.Enabled = false;
                bt_motoscramstop.Enabled = false;
            }
            else
            {
                // Port and baud are locked while connected. Emergency stop stays disabled until a
                // reset begins.
                cb_motoport.Enabled = false;
                cb_motobaudrate.Enabled = false;
                bt_motoautoconnect.Text = "断开连接";
                bt_motoautoconnect.BackColor = Color.Red;
                bt_motoreset.Enabled = true;
            }



        }


        //断开连接电机
        private void motodisconnect()
        {
            // Clearing the assigned port makes it selectable for the sensors again.
            // assign_moto_port_str_temp is kept so the motor drop-down can still preselect it.
            motodevObj.disconnect();
            motoisconnct = false;
            cb_motoport.Enabled = true;
            cb_motobaudrate.Enabled = true;
            assign_moto_port_str = null;
        }

        //中值滤波算法实现
        public T Median_Filter<T>(T[] source_data, int data_len)
        {
            // The sort works on a copy, so the caller's array keeps its order.
            T[] filter_data = new T[data_len];
            Array.Copy(source_data, filter_data, data_len);
            Array.Sort(filter_data);
            // This returns the element at data_len/2 after sorting. For [5,1,3] that is 3. For an
            // even length such as [1,2,3,4] it is the upper middle, 3.
            return filter_data[(data_len / 2)];
        }

        private T ArrayAverage1<T>(T[] source_data, int data_len)
        {
            // The sum is taken in double, so Array.Copy has to widen T to double, as it does for
            // primitive numeric types such as int or sbyte.
            double[] fault_tempdata = new double[data_len];
            try
            {
                Array.Copy(source_data, fault_tempdata, data_len);

            }
            catch (Exception ex)
            {
                // If the copy throws, the buffer stays all zeros and the result is 0.
                System.Console.WriteLine("中值滤波器异常，异常为“" + ex.Message + "”。");
            }
            // Convert.ChangeType rounds the double mean when T is an integer type. An empty range
            // (data_len 0) makes Average throw.
            return (T)Convert.ChangeType(fault_tempdata.Average(), typeof(T));
        }
        private T ArrayAverage2<T>(T[] source_data, int data_len)
        {
            // This averages every element except the middle one, which needs an odd data_len.
            // Example with 5 elements [4,6,0,8,10]: it copies [4,6] and [8,10] and returns 7.
            double[] fault_tempdata = new double[data_len - 1];
            try
            {
                Array.Copy(source_data, 0, fault_tempdata, 0, data_len / 2);
                Array.Copy(source_data, data_len / 2 + 1, fault_tempdata, data_len / 2, data_len / 2);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("中值滤波器异常，异常为“" + ex.Message + "”。");
            }
            return (T)Convert.ChangeType(fault_tempdata.Average(), typeof(T));
        }
        //均值滤波算法实现,注意：kernel_size应该为奇数，不然无法进行均值滤波
        public T[] Average_Filter<T>(T[] source_data, int data_len, int kernel_size)
        {
            // An invalid argument gives an empty array, not an exception, so callers must check
            // the length.
            if (source_data == null || data_len <= 0 || kernel_size <= 0 || kernel_size > data_len)
            {
                System.Console.WriteLine("输入Average_Filter的参数有误！");
                return new T[0];
            }
            else
            {
                // Only entries whose value is zero are replaced, by a neighbourhood average.
                // Non-zero entries are copied through unchanged.
                T[] filter_data = new T[data_len];
                T[] fault_tempdata = new T[kernel_size];
                int half_ksize = kernel_size / 2;
                int becareful_num = data_len - half_ksize;
                try
                {
                    //提取卷积核数值  
                    for (int i = 0; i < half_ksize; i++)
                    {
                        int currentksize = 2 * i + 1;
                        Array.Copy(source_data, fault_tempdata, currentksize);
                        filter_data[i] = double.Parse(fault_tempdata[currentksize / 2].ToString()) == 0 ? ArrayAverage1(fault_tempdata, currentksize) : source_data[i];
                    }
                    int copy_istart_serial = 0;
                    // Middle: entry i uses the full window s[i-half..i+half] and ArrayAverage2,
                    // which leaves out the zero centre. Example with length 10 and kernel 5: i
                    // runs 2..7 with window starts 0..5.
                    for (int i = half_ksize; i < becareful_num; i++)
                    {
                        Array.Copy(source_data, copy_istart_serial, fault_tempdata, 0, kernel_size);
                        copy_istart_serial++;
                        filter_data[i] = double.Parse(fault_tempdata[kernel_size / 2].ToString()) == 0 ? ArrayAverage2(fault_tempdata, kernel_size) : source_data[i];
                    }
                    // Tail: the window shrinks to 2*(data_len-i) values and its start advances by
                    // 2 per step, keeping s[i] at position currentksize/2. Example with length 10
                    // and kernel 5: i=8 uses s6..s9, and i=9 uses s8..s9.
                    for (int i = becareful_num; i < data_len; i++)
                    {
                        int currentksize = 2 * (data_len - i);
                        // Clearing the buffer stops values from the previous wider window from
                        // leaking into the shorter copy.
                        Array.Clear(fault_tempdata, 0, kernel_size);
                        Array.Copy(source_data, copy_istart_serial, fault_tempdata, 0, currentksize);
                        copy_istart_serial += 2;
                        filter_data[i] = double.Parse(fault_tempdata[currentksize / 2].ToString()) == 0 ? ArrayAverage1(fault_tempdata, currentksize) : source_data[i];
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the entries not yet computed stay at default(T), and the
                    // array is still returned.
                    System.Console.WriteLine("均值滤波器异常，异常为“" + ex.Message + "”。");
                }
                return filter_data;
            }
        }
        //数据平滑处理Demo
        private sbyte[] SmoothData(sbyte[] source_data, int data_len)
        {
            //使用副本，保证不改变原数据内容
            sbyte[] averge_data = new sbyte[data_len];
            // Working on a copy keeps the caller's array unchanged.
            Array.Copy(source_data, averge_data, data_len);
            int effect_istart = 0;
            int effect_iend = 0;
            for (int i = 0; i < data_len; i++)
            {
                if (averge_data[i] != 0)
                {
                    // effect_istart is the first non-zero index. If every value is zero it stays 0
                    // and the whole array comes back unchanged.
                    effect_istart = i;
                    break;
                }
            }
            // This fills the leading zeros by halving backwards from the first non-zero value and
            // stops at the first result of 0. Example: [0,0,0,8] becomes [1,2,4,8].
            for (int i = effect_istart - 1; i >= 0; i--)
            {
                averge_data[i] = (sbyte)(averge_data[i + 1] / 2);
                if (averge_data[i] == 0)
                {
                    break;
                }
            }
            for (int i = data_len - 1; i >= 0; i--)
            {
                if (averge_data[i] != 0)
                {
                    effect_iend = i;
                    break;
                }
            }
            // With at most one non-zero entry there is no interior to smooth.
            if (effect_istart >= effect_iend)
                return averge_data;
            else
            {
                // This runs left to right, so each point is compared against its already-adjusted
                // left neighbour and its original right neighbour.
                for (int i = effect_istart + 1; i < effect_iend; i++)
                {
                    sbyte cmp_min = Math.Min(averge_data[i - 1], averge_data[i + 1]);
                    sbyte cmp_max = Math.Max(averge_data[i - 1], averge_data[i + 1]);
                    if (averge_data[i] < cmp_min)
                    {
                        // A dip below both neighbours is kept if it is within 2 of the larger one.
                        // Otherwise it is raised to max-2. Example: neighbours 10 and 12 with
                        // value 5 gives 10, and with value 11 it is left alone.
                        if (Math.Abs(averge_data[i] - cmp_max) < 3)
                            continue;
                        else
                        {
                            averge_data[i] = (sbyte)(cmp_max - 2);
                        }
                    }
                    else if (averge_data[i] > cmp_max)
                    {
                        // A spike above both neighbours is handled the same way and lowered to
                        // min+2. Example: neighbours 10 and 12 with value 20 gives 12.
                        if (Math.Abs(averge_data[i] - cmp_min) < 3)
                            continue;
                        else
                        {
                            averge_data[i] = (sbyte)(cmp_min + 2);
                        }
                    }
                }
                //末尾的数据
                if (Math.Abs(averge_data[effect_iend] - averge_data[effect_iend - 1]) < 3)
                {

                }
                else
                {
                    // The last non-zero point is held within 2 of its predecessor. Example:
                    // predecessor 10 and last 15 gives 12.
                    if (averge_data[effect_iend] > averge_data[effect_iend - 1])
                        averge_data[effect_iend] = (sbyte)(averge_data[effect_iend - 1] + 2);
                    else
                        averge_data[effect_iend] = (sbyte)(averge_data[effect_iend - 1] - 2);
                }
                return averge_data;
            }

        }


        //查找校准表偏移量
        private short ResiveTableOffset(ushort real_value, byte which_checked)
        {
            // Real values above 5200 get no correction.
            if (real_value > 5200)
                return 0;
            else
            {
                // index_int is real_value/100 and index_data is the tenths digit of
                // real_value/100, so the step between interpolation points is 10 units.
                ushort index = (ushort)(real_value / 10);
                ushort index_int = (ushort)(index / 10);
                float index_data = (index % 10) / 10.0f;
                // which_checked picks the table: 1 for 166, 2 for 166L, 3 for 167, 4 for 167L, and
                // any other value returns 0. Example with type 4 and real 250: entries 102 and
                // 117, fraction 0.5, giving 109.5, which is truncated to 109.
                if (which_checked == 1)
                    return (short)(Revise_table_166_offset[index_int] + (Revise_table_166_offset[index_int + 1] - Revise_table_166_offset[index_int]) * index_data);
                else if (which_checked == 2)
                    return (short)(Revise_table_166L_offset[index_int] + (Revise_table_166L_offset[index_int + 1] - Revise_table_166L_offset[index_int]) * index_data);
                else if (which_checked == 3)
                    return (short)(Revise_table_167_offset[index_int] + (Revise_table_167_offset[index_int + 1] - Revise_table_167_offset[index_int]) * index_data);
                else if (which_checked == 4)
                    return (short)(Revise_table_167L_offset[index_int] + (Revise_table_167L_offset[index_int + 1] - Revise_table_167L_offset[index_int]) * index_data);
                else
                    return 0;
            }
        }



        //=====================================================================
        //自定义界面事件区


        //状态定时器事件
        private void connectstatus_timer_Tick(object sender, EventArgs e)
        {
            // Even ticks paint active items WhiteSmoke and odd ticks paint them Red, so each
            // active item blinks with a period of two ticks. Items whose flag is false are left at
            // whatever colour the stop paths set.
            if (connect_timer_count % 2 == 0)
            {
                if (motoisconnct == true)
                    bt_motoautoconnect.BackColor = Color.WhiteSmoke;
                if (port1isconnect == true)
                    bt_sensorconnect1.BackColor = Color.WhiteSmoke;
                if (port2isconnect == true)
                    bt_sensorconnect2.BackColor = Color.WhiteSmoke;
                if (isrevising == true)
                    bt_startrevise.BackColor = Color.WhiteSmoke;
                if (istesting == true)
                    bt_starttest.BackColor = Color.WhiteSmoke;
            }
            else
            {
                if (motoisconnct == true)
                    bt_motoautoconnect.BackColor = Color.Red;
                if (port1isconnect == true)
                    bt_sensorconnect1.BackColor = Color.Red;
                if (port2isconnect == true)
                    bt_sensorconnect2.BackColor = Color.Red;
                if (isrevising == true)
                    bt_startrevise.BackColor = Color.Red;
                if (istesting == true)
                    bt_starttest.BackColor = Color.Red;
            }
            connect_timer_count++;
            // 6000 is even, so wrapping to 0 keeps the even/odd alternation unbroken and the
            // counter stays inside ushort range.
            if (connect_timer_count >= 6000)
                connect_timer_count = 0;

        }

        //电机连接//
        private void cb_motoport_DropDown(object sender, EventArgs e)
        {
            // The motor list leaves out both sensor ports but keeps the motor's own port.
            bool isassign = false;
            cb_motoport.Items.Clear();
            string[] ports_tmp = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string port_name in ports_tmp)
            {
                if (port_name != assign_sensor_port1_str && port_name != assign_sensor_port2_str)
                    cb_motoport.Items.Add(port_name);
            }
            try
            {
                if (ports_tmp.Length != 0 && !string.IsNullOrEmpty(ports_tmp[0]))
                {
                    for (ushort i = 0; i < ports_tmp.Length; i++)
                    {
                        // The previously chosen motor port is preselected if it is still present
                        // and offered.
                        if (ports_tmp[i] == assign_moto_port_str_temp && cb_motoport.Items.Contains(ports_tmp[i]))
                        {
                            cb_motoport.Text = ports_tmp[i];
                            isassign = true;
                        }


                    }
                    if (!isassign)
                    {
                        // If the remembered port is absent, the first offered item is used. When
                        // every port belongs to a sensor, the list is empty and Items[0] throws,
                        // and the catch clears the selection.
                        cb_motoport.Text = cb_motoport.Items[0].ToString();
                    }

                }
                else
                    cb_motoport.Text = null;
            }
            catch (Exception ee)
            {
                cb_motoport.Text = null;
                Console.WriteLine(ee.Message);
            }
        }
        //电机串口退出后
        private void cb_motoport_DropDownClosed(object sender, EventArgs e)
        {
            // The chosen port is remembered for the next drop-down's preselection.
            assign_moto_port_str_temp = cb_motoport.Text;
        }
        //电机自动扫描连接
        private void bt_motoautoconnect_Click(object sender, EventArgs e)
        {
            if (motoisconnct == false)
            {
                AutoConnectMoto();
            }
            else
            {
                //断开的时候需要先关闭定时发送事件
                if (isrevising == true)
                {
                    isrevising = false;
                    stopmotorun();
                    isclosethrevise = true;
                    bt_startrevise.BackColor = Color.Orange;
                    bt_startrevise.Text = "开始校正";
                }
                if (istesting == true)
                {
                    istesting = false;
                    stopmotorun();
                    isclosethtest = true;
                    bt_starttest.BackColor = Color.LimeGreen;
                    bt_starttest.Text = "开始测试";
                }
                if (isclosethreset == false)
                {
                    isclosethreset = true;
                    // The 100 ms pause covers two of the reset thread's 50 ms polling intervals,
                    // so it can see the flag before the link goes down.
                    System.Threading.Thread.Sleep(100);
                }
                motodisconnect();
                lb_motostate.Text = "电机状态";
                bt_motoautoconnect.Text = "自动连接";
                bt_motoautoconnect.BackColor = Color.LimeGreen;
                bt_motoreset.Enabled = false;
                bt_motoscramstop.Enabled = false;
            }
        }

        private void stopmotorun()
        {
            motodevObj.motoStop(moto_addr);
        }

        //电机复位
        private void bt_motoreset_Click(object sender, EventArgs e)
        {

            // While homing, only emergency stop is enabled. The start buttons stay disabled until
            // the reset report arrives or the user presses stop.
            bt_motoscramstop.Enabled = true;
            bt_startrevise.Enabled = false;
            bt_starttest.Enabled = false;
            bt_motoreset.Enabled = false;
            motodevObj.motoRunToTermination(moto_addr);//负方向无限步移动至下限位置
            lb_motostate.Text = "正在复位中...";
            // The flag must be false before the thread starts, or its loop would exit at once.
            isclosethreset = false;
            th_resetstatus = new Thread(new ThreadStart(ResetThreadMethod));
            th_resetstatus.IsBackground = true;
            th_resetstatus.Start();
        }

        private void ResetThreadMethod()
        {
            // resultstate starts at 1, so a loop that ends through isclosethreset without a
            // successful read does not look like the switch reported 0.
            byte resultstate = 1;
            int faultcount = 0;
            while (!isclosethreset)
            {
                // This polls switch 1 every 50 ms. A successful read resets the failed-read count,
                // and 20 failed reads in a row end the loop.
                if (!motodevObj.getSwitchState(moto_addr, 1, out resultstate))
                {
                    faultcount++;
                    if (faultcount == 20)
                    {
                        break;
                    }
                }
                else
                {
                    faultcount = 0;
                    if (resultstate == 0)
                    {
                        break;
                    }
                }
                System.Threading.Thread.Sleep(50);
            }
            // Only a switch reading of 0 or 20 failed reads are reported. When the loop ends
            // because the stop or disconnect path set isclosethreset, nothing is reported.
            if (resultstate == 0 || faultcount == 20)
            {
                // Setting the flag here lets later stop or disconnect clicks skip their 100 ms
                // wait.
                isclosethreset = true;
                updateRunStatusInDelegate((byte)StatusWordDelegateName.MOTO_RESET_STATUS, resultstate, 0);
            }
        }
        //急停
        private void bt_motoscramstop_Click(object sender, EventArgs e)
        {
            // Unlike disconnect, this clears the run flags first and then sends a single stop
            // command. The motor connection stays open.
            if (isrevising == true)
            {
                isrevising = false;
                isclosethrevise = true;
                bt_startrevise.BackColor = Color.Orange;
                bt_startrevise.Text = "开始校正";
            }
            if (istesting == true)
            {
                istesting = false;
                isclosethtest = true;
                bt_starttest.BackColor = Color.LimeGreen;
                bt_starttest.Text = "开始测试";
            }
            stopmotorun();       //停止电机运动//
            if (isclosethreset == false)
            {
                // The reset polling thread is told to exit and given 100 ms to notice, so it sends
                // no status report after the stop.
                isclosethreset = true;
                System.Threading.Thread.Sleep(100);
            }
            //如果没有断开连接，则急停之后将按键重置
            bt_motoscramstop.Enabled = false;
            // Reset and both start buttons are enabled again, and emergency stop is disabled until
            // the next reset.
            bt_motoreset.Enabled = true;
            bt_startrevise.Enabled = true;
            bt_starttest.Enabled = true;
            lb_motostate.Text = "急停";
        }
    }
}
