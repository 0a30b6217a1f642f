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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            panel17 = new System.Windows.Forms.Panel();
            panel18 = new System.Windows.Forms.Panel();
            panel1 = new System.Windows.Forms.Panel();
            gb_sensorconnectparam1 = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            cb_connectport1 = new System.Windows.Forms.ComboBox();
            bt_sensorconnect1 = new System.Windows.Forms.Button();
            label9 = new System.Windows.Forms.Label();
            tb_connect1sensornumb = new System.Windows.Forms.TextBox();
            rdb1_166 = new System.Windows.Forms.RadioButton();
            rdb1_166L = new System.Windows.Forms.RadioButton();
            rdb1_167 = new System.Windows.Forms.RadioButton();
            rdb1_167L = new System.Windows.Forms.RadioButton();
            rdb1_other = new System.Windows.Forms.RadioButton();
            gb_dev1_1 = new System.Windows.Forms.GroupBox();
            label12 = new System.Windows.Forms.Label();
            tb_devno1_1 = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            tb_verno1_1 = new System.Windows.Forms.TextBox();
            gb_dev1_2 = new System.Windows.Forms.GroupBox();
            label19 = new System.Windows.Forms.Label();
            tb_devno1_2 = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            tb_verno1_2 = new System.Windows.Forms.TextBox();
            gb_dev1_3 = new System.Windows.Forms.GroupBox();
            label35 = new System.Windows.Forms.Label();
            tb_devno1_3 = new System.Windows.Forms.TextBox();
            label34 = new System.Windows.Forms.Label();
            tb_verno1_3 = new System.Windows.Forms.TextBox();
            gb_dev1_4 = new System.Windows.Forms.GroupBox();
            label45 = new System.Windows.Forms.Label();
            tb_devno1_4 = new System.Windows.Forms.TextBox();
            label44 = new System.Windows.Forms.Label();
            tb_verno1_4 = new System.Windows.Forms.TextBox();
            gb_dev1_5 = new System.Windows.Forms.GroupBox();
            label21 = new System.Windows.Forms.Label();
            tb_devno1_5 = new System.Windows.Forms.TextBox();
            label20 = new System.Windows.Forms.Label();
            tb_verno1_5 = new System.Windows.Forms.TextBox();
            gb_dev1_6 = new System.Windows.Forms.GroupBox();
            label27 = new System.Windows.Forms.Label();
            tb_devno1_6 = new System.Windows.Forms.TextBox();
            label26 = new System.Windows.Forms.Label();
            tb_verno1_6 = new System.Windows.Forms.TextBox();
            gb_dev1_7 = new System.Windows.Forms.GroupBox();
            label39 = new System.Windows.Forms.Label();
            tb_devno1_7 = new System.Windows.Forms.TextBox();
            label38 = new System.Windows.Forms.Label();
            tb_verno1_7 = new System.Windows.Forms.TextBox();
            gb_dev1_8 = new System.Windows.Forms.GroupBox();
            label29 = new System.Windows.Forms.Label();
            tb_devno1_8 = new System.Windows.Forms.TextBox();
            label28 = new System.Windows.Forms.Label();
            tb_verno1_8 = new System.Windows.Forms.TextBox();
            gb_sensorconnectparam2 = new System.Windows.Forms.GroupBox();
            label11 = new System.Windows.Forms.Label();
            cb_connectport2 = new System.Windows.Forms.ComboBox();
            bt_sensorconnect2 = new System.Windows.Forms.Button();
            label10 = new System.Windows.Forms.Label();
            tb_connect2sensornumb = new System.Windows.Forms.TextBox();
            rdb2_166 = new System.Windows.Forms.RadioButton();
            rdb2_166L = new System.Windows.Forms.RadioButton();
            rdb2_167 = new System.Windows.Forms.RadioButton();
            rdb2_167L = new System.Windows.Forms.RadioButton();
            rdb2_other = new System.Windows.Forms.RadioButton();
            gb_dev2_1 = new System.Windows.Forms.GroupBox();
            label15 = new System.Windows.Forms.Label();
            tb_devno2_1 = new System.Windows.Forms.TextBox();
            label14 = new System.Windows.Forms.Label();
            tb_verno2_1 = new System.Windows.Forms.TextBox();
            gb_dev2_2 = new System.Windows.Forms.GroupBox();
            label17 = new System.Windows.Forms.Label();
            tb_devno2_2 = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            tb_verno2_2 = new System.Windows.Forms.TextBox();
            gb_dev2_3 = new System.Windows.Forms.GroupBox();
            label43 = new System.Windows.Forms.Label();
            tb_devno2_3 = new System.Windows.Forms.TextBox();
            label42 = new System.Windows.Forms.Label();
            tb_verno2_3 = new System.Windows.Forms.TextBox();
            gb_dev2_4 = new System.Windows.Forms.GroupBox();
            label37 = new System.Windows.Forms.Label();
            tb_devno2_4 = new System.Windows.Forms.TextBox();
            label36 = new System.Windows.Forms.Label();
            tb_verno2_4 = new System.Windows.Forms.TextBox();
            gb_dev2_5 = new System.Windows.Forms.GroupBox();
            label23 = new System.Windows.Forms.Label();
            tb_devno2_5 = new System.Windows.Forms.TextBox();
            label22 = new System.Windows.Forms.Label();
            tb_verno2_5 = new System.Windows.Forms.TextBox();
            gb_dev2_6 = new System.Windows.Forms.GroupBox();
            label25 = new System.Windows.Forms.Label();
            tb_devno2_6 = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            tb_verno2_6 = new System.Windows.Forms.TextBox();
            gb_dev2_7 = new System.Windows.Forms.GroupBox();
            label41 = new System.Windows.Forms.Label();
            tb_devno2_7 = new System.Windows.Forms.TextBox();
            label40 = new System.Windows.Forms.Label();
            tb_verno2_7 = new System.Windows.Forms.TextBox();
            gb_dev2_8 = new System.Windows.Forms.GroupBox();
            label33 = new System.Windows.Forms.Label();
            tb_devno2_8 = new System.Windows.Forms.TextBox();
            label32 = new System.Windows.Forms.Label();
            tb_verno2_8 = new System.Windows.Forms.TextBox();
            gb_motoconnectparam = new System.Windows.Forms.GroupBox();
            tc_page = new System.Windows.Forms.TabControl();
            tabPage5 = new System.Windows.Forms.TabPage();
            tabPage6 = new System.Windows.Forms.TabPage();
            label5 = new System.Windows.Forms.Label();
            cb_motoport = new System.Windows.Forms.ComboBox();
            label50 = new System.Windows.Forms.Label();
            cb_motobaudrate = new System.Windows.Forms.ComboBox();
            bt_motoautoconnect = new System.Windows.Forms.Button();
            label4 = new System.Windows.Forms.Label();
            tb_disstartoffset = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            tb_distep = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            bt_motoreset = new System.Windows.Forms.Button();
            label46 = new System.Windows.Forms.Label();
            tb_motostartpos = new System.Windows.Forms.TextBox();
            label30 = new System.Windows.Forms.Label();
            label47 = new System.Windows.Forms.Label();
            tb_motorundistance = new System.Windows.Forms.TextBox();
            label31 = new System.Windows.Forms.Label();
            bt_motoscramstop = new System.Windows.Forms.Button();
            label48 = new System.Windows.Forms.Label();
            tb_currentstepcount = new System.Windows.Forms.TextBox();
            label49 = new System.Windows.Forms.Label();
            tb_surplusstepcount = new System.Windows.Forms.TextBox();
            cb_recordfile = new System.Windows.Forms.CheckBox();
            bt_startrevise = new System.Windows.Forms.Button();
            bt_starttest = new System.Windows.Forms.Button();
            lb_pertime = new System.Windows.Forms.Label();
            lb_alltime = new System.Windows.Forms.Label();
            lb_motostate = new System.Windows.Forms.Label();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            panel2 = new System.Windows.Forms.Panel();
            label236 = new System.Windows.Forms.Label();
            cb_deviceList = new System.Windows.Forms.ComboBox();
            bt_getcurrentdevstep = new System.Windows.Forms.Button();
            label243 = new System.Windows.Forms.Label();
            tb_currentdevno = new System.Windows.Forms.TextBox();
            bt_getcurrentdevrevisetable = new System.Windows.Forms.Button();
            label244 = new System.Windows.Forms.Label();
            tb_currentverno = new System.Windows.Forms.TextBox();
            bt_clearcurrentdevrevisetable = new System.Windows.Forms.Button();
            lv_devdeviatetable = new System.Windows.Forms.ListView();
            ch_stepnumber = new System.Windows.Forms.ColumnHeader();
            ch_realvalue = new System.Windows.Forms.ColumnHeader();
            ch_messagevalue = new System.Windows.Forms.ColumnHeader();
            ch_deviatevalue = new System.Windows.Forms.ColumnHeader();
            ch_testmessagevalue = new System.Windows.Forms.ColumnHeader();
            ch_testdeviatevalue = new System.Windows.Forms.ColumnHeader();
            groupBox10 = new System.Windows.Forms.GroupBox();
            rtb_outputinfo = new System.Windows.Forms.RichTextBox();
            bt_clearoutputinfo = new System.Windows.Forms.Button();
            connectstatus_timer = new System.Windows.Forms.Timer(components);
            heartbeat_timer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // tableLayoutPanel1：两个集线器各一列，右列为电机、校正参数和校正表
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel1.Controls.Add(panel17, 0, 0);
            tableLayoutPanel1.Controls.Add(panel18, 1, 0);
            tableLayoutPanel1.Controls.Add(panel1, 2, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            panel17.Dock = System.Windows.Forms.DockStyle.Fill;
            panel18.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel17.Controls.Add(gb_sensorconnectparam1);
            // gb_sensorconnectparam1：传感器一
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 24);
            label1.Text = "端口：";
            cb_connectport1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb_connectport1.Location = new System.Drawing.Point(46, 20);
            cb_connectport1.Size = new System.Drawing.Size(90, 20);
            cb_connectport1.DropDown += new System.EventHandler(cb_connectport1_DropDown);
            cb_connectport1.DropDownClosed += new System.EventHandler(cb_connectport1_DropDownClosed);
            bt_sensorconnect1.Location = new System.Drawing.Point(142, 18);
            bt_sensorconnect1.Size = new System.Drawing.Size(76, 24);
            bt_sensorconnect1.BackColor = System.Drawing.Color.LimeGreen;
            bt_sensorconnect1.Text = "连接";
            bt_sensorconnect1.Click += new System.EventHandler(bt_sensorconnect1_Click);
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(226, 24);
            label9.Text = "数量：";
            tb_connect1sensornumb.Location = new System.Drawing.Point(266, 20);
            tb_connect1sensornumb.Size = new System.Drawing.Size(40, 21);
            tb_connect1sensornumb.ReadOnly = true;
            tb_connect1sensornumb.Text = "0";
            rdb1_166.Location = new System.Drawing.Point(6, 50);
            rdb1_166.Size = new System.Drawing.Size(56, 16);
            rdb1_166.Checked = true;
            rdb1_166.Text = "166";
            rdb1_166L.Location = new System.Drawing.Point(66, 50);
            rdb1_166L.Size = new System.Drawing.Size(56, 16);
            rdb1_166L.Text = "166L";
            rdb1_167.Location = new System.Drawing.Point(126, 50);
            rdb1_167.Size = new System.Drawing.Size(56, 16);
            rdb1_167.Text = "167";
            rdb1_167L.Location = new System.Drawing.Point(186, 50);
            rdb1_167L.Size = new System.Drawing.Size(56, 16);
            rdb1_167L.Text = "167L";
            rdb1_other.Location = new System.Drawing.Point(246, 50);
            rdb1_other.Size = new System.Drawing.Size(56, 16);
            rdb1_other.Text = "其他";
            gb_dev1_1.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_1, tb_verno1_1, label12, label13 });
            gb_dev1_1.Location = new System.Drawing.Point(6, 76);
            gb_dev1_1.Size = new System.Drawing.Size(340, 75);
            gb_dev1_1.Text = "UART1";
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(8, 22);
            label12.Text = "编号：";
            tb_devno1_1.Location = new System.Drawing.Point(50, 18);
            tb_devno1_1.Size = new System.Drawing.Size(280, 21);
            tb_devno1_1.ReadOnly = true;
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(8, 48);
            label13.Text = "版本：";
            tb_verno1_1.Location = new System.Drawing.Point(50, 44);
            tb_verno1_1.Size = new System.Drawing.Size(280, 21);
            tb_verno1_1.ReadOnly = true;
            gb_dev1_2.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_2, tb_verno1_2, label19, label18 });
            gb_dev1_2.Location = new System.Drawing.Point(6, 155);
            gb_dev1_2.Size = new System.Drawing.Size(340, 75);
            gb_dev1_2.Text = "UART2";
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(8, 22);
            label19.Text = "编号：";
            tb_devno1_2.Location = new System.Drawing.Point(50, 18);
            tb_devno1_2.Size = new System.Drawing.Size(280, 21);
            tb_devno1_2.ReadOnly = true;
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(8, 48);
            label18.Text = "版本：";
            tb_verno1_2.Location = new System.Drawing.Point(50, 44);
            tb_verno1_2.Size = new System.Drawing.Size(280, 21);
            tb_verno1_2.ReadOnly = true;
            gb_dev1_3.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_3, tb_verno1_3, label35, label34 });
            gb_dev1_3.Location = new System.Drawing.Point(6, 234);
            gb_dev1_3.Size = new System.Drawing.Size(340, 75);
            gb_dev1_3.Text = "UART3";
            label35.AutoSize = true;
            label35.Location = new System.Drawing.Point(8, 22);
            label35.Text = "编号：";
            tb_devno1_3.Location = new System.Drawing.Point(50, 18);
            tb_devno1_3.Size = new System.Drawing.Size(280, 21);
            tb_devno1_3.ReadOnly = true;
            label34.AutoSize = true;
            label34.Location = new System.Drawing.Point(8, 48);
            label34.Text = "版本：";
            tb_verno1_3.Location = new System.Drawing.Point(50, 44);
            tb_verno1_3.Size = new System.Drawing.Size(280, 21);
            tb_verno1_3.ReadOnly = true;
            gb_dev1_4.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_4, tb_verno1_4, label45, label44 });
            gb_dev1_4.Location = new System.Drawing.Point(6, 313);
            gb_dev1_4.Size = new System.Drawing.Size(340, 75);
            gb_dev1_4.Text = "UART4";
            label45.AutoSize = true;
            label45.Location = new System.Drawing.Point(8, 22);
            label45.Text = "编号：";
            tb_devno1_4.Location = new System.Drawing.Point(50, 18);
            tb_devno1_4.Size = new System.Drawing.Size(280, 21);
            tb_devno1_4.ReadOnly = true;
            label44.AutoSize = true;
            label44.Location = new System.Drawing.Point(8, 48);
            label44.Text = "版本：";
            tb_verno1_4.Location = new System.Drawing.Point(50, 44);
            tb_verno1_4.Size = new System.Drawing.Size(280, 21);
            tb_verno1_4.ReadOnly = true;
            gb_dev1_5.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_5, tb_verno1_5, label21, label20 });
            gb_dev1_5.Location = new System.Drawing.Point(6, 392);
            gb_dev1_5.Size = new System.Drawing.Size(340, 75);
            gb_dev1_5.Text = "UART5";
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(8, 22);
            label21.Text = "编号：";
            tb_devno1_5.Location = new System.Drawing.Point(50, 18);
            tb_devno1_5.Size = new System.Drawing.Size(280, 21);
            tb_devno1_5.ReadOnly = true;
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(8, 48);
            label20.Text = "版本：";
            tb_verno1_5.Location = new System.Drawing.Point(50, 44);
            tb_verno1_5.Size = new System.Drawing.Size(280, 21);
            tb_verno1_5.ReadOnly = true;
            gb_dev1_6.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_6, tb_verno1_6, label27, label26 });
            gb_dev1_6.Location = new System.Drawing.Point(6, 471);
            gb_dev1_6.Size = new System.Drawing.Size(340, 75);
            gb_dev1_6.Text = "UART6";
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(8, 22);
            label27.Text = "编号：";
            tb_devno1_6.Location = new System.Drawing.Point(50, 18);
            tb_devno1_6.Size = new System.Drawing.Size(280, 21);
            tb_devno1_6.ReadOnly = true;
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(8, 48);
            label26.Text = "版本：";
            tb_verno1_6.Location = new System.Drawing.Point(50, 44);
            tb_verno1_6.Size = new System.Drawing.Size(280, 21);
            tb_verno1_6.ReadOnly = true;
            gb_dev1_7.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_7, tb_verno1_7, label39, label38 });
            gb_dev1_7.Location = new System.Drawing.Point(6, 550);
            gb_dev1_7.Size = new System.Drawing.Size(340, 75);
            gb_dev1_7.Text = "UART7";
            label39.AutoSize = true;
            label39.Location = new System.Drawing.Point(8, 22);
            label39.Text = "编号：";
            tb_devno1_7.Location = new System.Drawing.Point(50, 18);
            tb_devno1_7.Size = new System.Drawing.Size(280, 21);
            tb_devno1_7.ReadOnly = true;
            label38.AutoSize = true;
            label38.Location = new System.Drawing.Point(8, 48);
            label38.Text = "版本：";
            tb_verno1_7.Location = new System.Drawing.Point(50, 44);
            tb_verno1_7.Size = new System.Drawing.Size(280, 21);
            tb_verno1_7.ReadOnly = true;
            gb_dev1_8.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno1_8, tb_verno1_8, label29, label28 });
            gb_dev1_8.Location = new System.Drawing.Point(6, 629);
            gb_dev1_8.Size = new System.Drawing.Size(340, 75);
            gb_dev1_8.Text = "UART8";
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(8, 22);
            label29.Text = "编号：";
            tb_devno1_8.Location = new System.Drawing.Point(50, 18);
            tb_devno1_8.Size = new System.Drawing.Size(280, 21);
            tb_devno1_8.ReadOnly = true;
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(8, 48);
            label28.Text = "版本：";
            tb_verno1_8.Location = new System.Drawing.Point(50, 44);
            tb_verno1_8.Size = new System.Drawing.Size(280, 21);
            tb_verno1_8.ReadOnly = true;
            gb_sensorconnectparam1.Controls.AddRange(new System.Windows.Forms.Control[] { cb_connectport1, bt_sensorconnect1,
                tb_connect1sensornumb, rdb1_166, rdb1_166L, rdb1_167, rdb1_167L, rdb1_other, gb_dev1_1, gb_dev1_2, gb_dev1_3,
                gb_dev1_4, gb_dev1_5, gb_dev1_6, gb_dev1_7, gb_dev1_8, label1, label9 });
            gb_sensorconnectparam1.Dock = System.Windows.Forms.DockStyle.Fill;
            gb_sensorconnectparam1.Text = "传感器一";
            panel18.Controls.Add(gb_sensorconnectparam2);
            // gb_sensorconnectparam2：传感器二
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(6, 24);
            label11.Text = "端口：";
            cb_connectport2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb_connectport2.Location = new System.Drawing.Point(46, 20);
            cb_connectport2.Size = new System.Drawing.Size(90, 20);
            cb_connectport2.DropDown += new System.EventHandler(cb_connectport2_DropDown);
            cb_connectport2.DropDownClosed += new System.EventHandler(cb_connectport2_DropDownClosed);
            bt_sensorconnect2.Location = new System.Drawing.Point(142, 18);
            bt_sensorconnect2.Size = new System.Drawing.Size(76, 24);
            bt_sensorconnect2.BackColor = System.Drawing.Color.LimeGreen;
            bt_sensorconnect2.Text = "连接";
            bt_sensorconnect2.Click += new System.EventHandler(bt_sensorconnect2_Click);
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(226, 24);
            label10.Text = "数量：";
            tb_connect2sensornumb.Location = new System.Drawing.Point(266, 20);
            tb_connect2sensornumb.Size = new System.Drawing.Size(40, 21);
            tb_connect2sensornumb.ReadOnly = true;
            tb_connect2sensornumb.Text = "0";
            rdb2_166.Location = new System.Drawing.Point(6, 50);
            rdb2_166.Size = new System.Drawing.Size(56, 16);
            rdb2_166.Checked = true;
            rdb2_166.Text = "166";
            rdb2_166L.Location = new System.Drawing.Point(66, 50);
            rdb2_166L.Size = new System.Drawing.Size(56, 16);
            rdb2_166L.Text = "166L";
            rdb2_167.Location = new System.Drawing.Point(126, 50);
            rdb2_167.Size = new System.Drawing.Size(56, 16);
            rdb2_167.Text = "167";
            rdb2_167L.Location = new System.Drawing.Point(186, 50);
            rdb2_167L.Size = new System.Drawing.Size(56, 16);
            rdb2_167L.Text = "167L";
            rdb2_other.Location = new System.Drawing.Point(246, 50);
            rdb2_other.Size = new System.Drawing.Size(56, 16);
            rdb2_other.Text = "其他";
            gb_dev2_1.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_1, tb_verno2_1, label15, label14 });
            gb_dev2_1.Location = new System.Drawing.Point(6, 76);
            gb_dev2_1.Size = new System.Drawing.Size(340, 75);
            gb_dev2_1.Text = "UART1";
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(8, 22);
            label15.Text = "编号：";
            tb_devno2_1.Location = new System.Drawing.Point(50, 18);
            tb_devno2_1.Size = new System.Drawing.Size(280, 21);
            tb_devno2_1.ReadOnly = true;
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(8, 48);
            label14.Text = "版本：";
            tb_verno2_1.Location = new System.Drawing.Point(50, 44);
            tb_verno2_1.Size = new System.Drawing.Size(280, 21);
            tb_verno2_1.ReadOnly = true;
            gb_dev2_2.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_2, tb_verno2_2, label17, label16 });
            gb_dev2_2.Location = new System.Drawing.Point(6, 155);
            gb_dev2_2.Size = new System.Drawing.Size(340, 75);
            gb_dev2_2.Text = "UART2";
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(8, 22);
            label17.Text = "编号：";
            tb_devno2_2.Location = new System.Drawing.Point(50, 18);
            tb_devno2_2.Size = new System.Drawing.Size(280, 21);
            tb_devno2_2.ReadOnly = true;
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(8, 48);
            label16.Text = "版本：";
            tb_verno2_2.Location = new System.Drawing.Point(50, 44);
            tb_verno2_2.Size = new System.Drawing.Size(280, 21);
            tb_verno2_2.ReadOnly = true;
            gb_dev2_3.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_3, tb_verno2_3, label43, label42 });
            gb_dev2_3.Location = new System.Drawing.Point(6, 234);
            gb_dev2_3.Size = new System.Drawing.Size(340, 75);
            gb_dev2_3.Text = "UART3";
            label43.AutoSize = true;
            label43.Location = new System.Drawing.Point(8, 22);
            label43.Text = "编号：";
            tb_devno2_3.Location = new System.Drawing.Point(50, 18);
            tb_devno2_3.Size = new System.Drawing.Size(280, 21);
            tb_devno2_3.ReadOnly = true;
            label42.AutoSize = true;
            label42.Location = new System.Drawing.Point(8, 48);
            label42.Text = "版本：";
            tb_verno2_3.Location = new System.Drawing.Point(50, 44);
            tb_verno2_3.Size = new System.Drawing.Size(280, 21);
            tb_verno2_3.ReadOnly = true;
            gb_dev2_4.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_4, tb_verno2_4, label37, label36 });
            gb_dev2_4.Location = new System.Drawing.Point(6, 313);
            gb_dev2_4.Size = new System.Drawing.Size(340, 75);
            gb_dev2_4.Text = "UART4";
            label37.AutoSize = true;
            label37.Location = new System.Drawing.Point(8, 22);
            label37.Text = "编号：";
            tb_devno2_4.Location = new System.Drawing.Point(50, 18);
            tb_devno2_4.Size = new System.Drawing.Size(280, 21);
            tb_devno2_4.ReadOnly = true;
            label36.AutoSize = true;
            label36.Location = new System.Drawing.Point(8, 48);
            label36.Text = "版本：";
            tb_verno2_4.Location = new System.Drawing.Point(50, 44);
            tb_verno2_4.Size = new System.Drawing.Size(280, 21);
            tb_verno2_4.ReadOnly = true;
            gb_dev2_5.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_5, tb_verno2_5, label23, label22 });
            gb_dev2_5.Location = new System.Drawing.Point(6, 392);
            gb_dev2_5.Size = new System.Drawing.Size(340, 75);
            gb_dev2_5.Text = "UART5";
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(8, 22);
            label23.Text = "编号：";
            tb_devno2_5.Location = new System.Drawing.Point(50, 18);
            tb_devno2_5.Size = new System.Drawing.Size(280, 21);
            tb_devno2_5.ReadOnly = true;
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(8, 48);
            label22.Text = "版本：";
            tb_verno2_5.Location = new System.Drawing.Point(50, 44);
            tb_verno2_5.Size = new System.Drawing.Size(280, 21);
            tb_verno2_5.ReadOnly = true;
            gb_dev2_6.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_6, tb_verno2_6, label25, label24 });
            gb_dev2_6.Location = new System.Drawing.Point(6, 471);
            gb_dev2_6.Size = new System.Drawing.Size(340, 75);
            gb_dev2_6.Text = "UART6";
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(8, 22);
            label25.Text = "编号：";
            tb_devno2_6.Location = new System.Drawing.Point(50, 18);
            tb_devno2_6.Size = new System.Drawing.Size(280, 21);
            tb_devno2_6.ReadOnly = true;
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(8, 48);
            label24.Text = "版本：";
            tb_verno2_6.Location = new System.Drawing.Point(50, 44);
            tb_verno2_6.Size = new System.Drawing.Size(280, 21);
            tb_verno2_6.ReadOnly = true;
            gb_dev2_7.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_7, tb_verno2_7, label41, label40 });
            gb_dev2_7.Location = new System.Drawing.Point(6, 550);
            gb_dev2_7.Size = new System.Drawing.Size(340, 75);
            gb_dev2_7.Text = "UART7";
            label41.AutoSize = true;
            label41.Location = new System.Drawing.Point(8, 22);
            label41.Text = "编号：";
            tb_devno2_7.Location = new System.Drawing.Point(50, 18);
            tb_devno2_7.Size = new System.Drawing.Size(280, 21);
            tb_devno2_7.ReadOnly = true;
            label40.AutoSize = true;
            label40.Location = new System.Drawing.Point(8, 48);
            label40.Text = "版本：";
            tb_verno2_7.Location = new System.Drawing.Point(50, 44);
            tb_verno2_7.Size = new System.Drawing.Size(280, 21);
            tb_verno2_7.ReadOnly = true;
            gb_dev2_8.Controls.AddRange(new System.Windows.Forms.Control[] { tb_devno2_8, tb_verno2_8, label33, label32 });
            gb_dev2_8.Location = new System.Drawing.Point(6, 629);
            gb_dev2_8.Size = new System.Drawing.Size(340, 75);
            gb_dev2_8.Text = "UART8";
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(8, 22);
            label33.Text = "编号：";
            tb_devno2_8.Location = new System.Drawing.Point(50, 18);
            tb_devno2_8.Size = new System.Drawing.Size(280, 21);
            tb_devno2_8.ReadOnly = true;
            label32.AutoSize = true;
            label32.Location = new System.Drawing.Point(8, 48);
            label32.Text = "版本：";
            tb_verno2_8.Location = new System.Drawing.Point(50, 44);
            tb_verno2_8.Size = new System.Drawing.Size(280, 21);
            tb_verno2_8.ReadOnly = true;
            gb_sensorconnectparam2.Controls.AddRange(new System.Windows.Forms.Control[] { cb_connectport2, bt_sensorconnect2,
                tb_connect2sensornumb, rdb2_166, rdb2_166L, rdb2_167, rdb2_167L, rdb2_other, gb_dev2_1, gb_dev2_2, gb_dev2_3,
                gb_dev2_4, gb_dev2_5, gb_dev2_6, gb_dev2_7, gb_dev2_8, label11, label10 });
            gb_sensorconnectparam2.Dock = System.Windows.Forms.DockStyle.Fill;
            gb_sensorconnectparam2.Text = "传感器二";
            panel1.Controls.Add(tc_page);
            panel1.Controls.Add(gb_motoconnectparam);
            // gb_motoconnectparam：电机与校正参数
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(8, 26);
            label5.Text = "电机端口：";
            cb_motoport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb_motoport.Location = new System.Drawing.Point(74, 22);
            cb_motoport.Size = new System.Drawing.Size(84, 20);
            cb_motoport.DropDown += new System.EventHandler(cb_motoport_DropDown);
            cb_motoport.DropDownClosed += new System.EventHandler(cb_motoport_DropDownClosed);
            label50.AutoSize = true;
            label50.Location = new System.Drawing.Point(166, 26);
            label50.Text = "波特率：";
            cb_motobaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb_motobaudrate.Items.AddRange(new object[] { "115200", "921600" });
            cb_motobaudrate.Location = new System.Drawing.Point(232, 22);
            cb_motobaudrate.Size = new System.Drawing.Size(80, 20);
            bt_motoautoconnect.Location = new System.Drawing.Point(320, 20);
            bt_motoautoconnect.Size = new System.Drawing.Size(140, 26);
            bt_motoautoconnect.BackColor = System.Drawing.Color.LimeGreen;
            bt_motoautoconnect.Text = "自动连接";
            bt_motoautoconnect.Click += new System.EventHandler(bt_motoautoconnect_Click);
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 58);
            label4.Text = "起始偏置：";
            tb_disstartoffset.Location = new System.Drawing.Point(74, 54);
            tb_disstartoffset.Size = new System.Drawing.Size(66, 21);
            tb_disstartoffset.MaxLength = 4;
            tb_disstartoffset.Text = "1000";
            tb_disstartoffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(tb_KeyPress);
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(142, 58);
            label6.Text = "mm";
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(166, 58);
            label7.Text = "步长：";
            tb_distep.Location = new System.Drawing.Point(232, 54);
            tb_distep.Size = new System.Drawing.Size(50, 21);
            tb_distep.MaxLength = 3;
            tb_distep.Text = "10";
            tb_distep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(tb_KeyPress);
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(284, 58);
            label8.Text = "cm";
            bt_motoreset.Location = new System.Drawing.Point(320, 52);
            bt_motoreset.Size = new System.Drawing.Size(140, 26);
            bt_motoreset.Enabled = false;
            bt_motoreset.Text = "电机复位";
            bt_motoreset.Click += new System.EventHandler(bt_motoreset_Click);
            label46.AutoSize = true;
            label46.Location = new System.Drawing.Point(8, 90);
            label46.Text = "初始位置：";
            tb_motostartpos.Location = new System.Drawing.Point(74, 86);
            tb_motostartpos.Size = new System.Drawing.Size(66, 21);
            tb_motostartpos.MaxLength = 3;
            tb_motostartpos.Text = "50";
            tb_motostartpos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(tb_KeyPress);
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(142, 90);
            label30.Text = "cm";
            label47.AutoSize = true;
            label47.Location = new System.Drawing.Point(166, 90);
            label47.Text = "运行距离：";
            tb_motorundistance.Location = new System.Drawing.Point(232, 86);
            tb_motorundistance.Size = new System.Drawing.Size(50, 21);
            tb_motorundistance.MaxLength = 3;
            tb_motorundistance.Text = "200";
            tb_motorundistance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(tb_KeyPress);
            label31.AutoSize = true;
            label31.Location = new System.Drawing.Point(284, 90);
            label31.Text = "cm";
            bt_motoscramstop.Location = new System.Drawing.Point(320, 84);
            bt_motoscramstop.Size = new System.Drawing.Size(140, 26);
            bt_motoscramstop.Enabled = false;
            bt_motoscramstop.Text = "急停";
            bt_motoscramstop.Click += new System.EventHandler(bt_motoscramstop_Click);
            label48.AutoSize = true;
            label48.Location = new System.Drawing.Point(8, 122);
            label48.Text = "当前步数：";
            tb_currentstepcount.Location = new System.Drawing.Point(74, 118);
            tb_currentstepcount.Size = new System.Drawing.Size(66, 21);
            tb_currentstepcount.ReadOnly = true;
            label49.AutoSize = true;
            label49.Location = new System.Drawing.Point(166, 122);
            label49.Text = "剩余步数：";
            tb_surplusstepcount.Location = new System.Drawing.Point(232, 118);
            tb_surplusstepcount.Size = new System.Drawing.Size(50, 21);
            tb_surplusstepcount.ReadOnly = true;
            cb_recordfile.AutoSize = true;
            cb_recordfile.Location = new System.Drawing.Point(320, 120);
            cb_recordfile.Text = "记录文件";
            bt_startrevise.Location = new System.Drawing.Point(8, 148);
            bt_startrevise.Size = new System.Drawing.Size(220, 32);
            bt_startrevise.BackColor = System.Drawing.Color.Orange;
            bt_startrevise.Enabled = false;
            bt_startrevise.Text = "开始校正";
            bt_startrevise.Click += new System.EventHandler(bt_startrevise_Click);
            bt_starttest.Location = new System.Drawing.Point(240, 148);
            bt_starttest.Size = new System.Drawing.Size(220, 32);
            bt_starttest.BackColor = System.Drawing.Color.LimeGreen;
            bt_starttest.Enabled = false;
            bt_starttest.Text = "开始测试";
            bt_starttest.Click += new System.EventHandler(bt_starttest_Click);
            lb_pertime.AutoSize = true;
            lb_pertime.Location = new System.Drawing.Point(8, 190);
            lb_pertime.Text = "单步时长：";
            lb_alltime.AutoSize = true;
            lb_alltime.Location = new System.Drawing.Point(240, 190);
            lb_alltime.Text = "总时长：";
            lb_motostate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            lb_motostate.ForeColor = System.Drawing.Color.Red;
            lb_motostate.Location = new System.Drawing.Point(8, 210);
            lb_motostate.Size = new System.Drawing.Size(452, 30);
            lb_motostate.Text = "电机状态";
            lb_motostate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            gb_motoconnectparam.Controls.AddRange(new System.Windows.Forms.Control[] { cb_motoport, cb_motobaudrate,
                bt_motoautoconnect, tb_disstartoffset, tb_distep, bt_motoreset, tb_motostartpos, tb_motorundistance,
                bt_motoscramstop, tb_currentstepcount, tb_surplusstepcount, cb_recordfile, bt_startrevise, bt_starttest,
                lb_pertime, lb_alltime, lb_motostate, label5, label50, label4, label6, label7, label8, label46, label30,
                label47, label31, label48, label49 });
            gb_motoconnectparam.Dock = System.Windows.Forms.DockStyle.Top;
            gb_motoconnectparam.Size = new System.Drawing.Size(470, 250);
            gb_motoconnectparam.Text = "电机与校正参数";
            // tc_page：校正表、输出信息
            tc_page.Controls.Add(tabPage5);
            tc_page.Controls.Add(tabPage6);
            tc_page.Dock = System.Windows.Forms.DockStyle.Fill;
            tabPage5.Controls.Add(tableLayoutPanel2);
            tabPage5.Text = "校正表";
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(panel2, 0, 0);
            tableLayoutPanel2.Controls.Add(lv_devdeviatetable, 0, 1);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            label236.AutoSize = true;
            label236.Location = new System.Drawing.Point(4, 8);
            label236.Text = "设备：";
            cb_deviceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb_deviceList.Location = new System.Drawing.Point(50, 4);
            cb_deviceList.Size = new System.Drawing.Size(200, 20);
            cb_deviceList.DropDownClosed += new System.EventHandler(cb_deviceList_DropDownClosed);
            bt_getcurrentdevstep.Location = new System.Drawing.Point(262, 2);
            bt_getcurrentdevstep.Size = new System.Drawing.Size(110, 24);
            bt_getcurrentdevstep.Text = "读取步长";
            bt_getcurrentdevstep.Click += new System.EventHandler(bt_getcurrentdevstep_Click);
            label243.AutoSize = true;
            label243.Location = new System.Drawing.Point(4, 36);
            label243.Text = "编号：";
            tb_currentdevno.Location = new System.Drawing.Point(50, 32);
            tb_currentdevno.Size = new System.Drawing.Size(200, 21);
            tb_currentdevno.ReadOnly = true;
            bt_getcurrentdevrevisetable.Location = new System.Drawing.Point(262, 30);
            bt_getcurrentdevrevisetable.Size = new System.Drawing.Size(110, 24);
            bt_getcurrentdevrevisetable.Text = "读取校正表";
            bt_getcurrentdevrevisetable.Click += new System.EventHandler(bt_getcurrentdevrevisetable_Click);
            label244.AutoSize = true;
            label244.Location = new System.Drawing.Point(4, 64);
            label244.Text = "版本：";
            tb_currentverno.Location = new System.Drawing.Point(50, 60);
            tb_currentverno.Size = new System.Drawing.Size(200, 21);
            tb_currentverno.ReadOnly = true;
            bt_clearcurrentdevrevisetable.Location = new System.Drawing.Point(262, 58);
            bt_clearcurrentdevrevisetable.Size = new System.Drawing.Size(110, 24);
            bt_clearcurrentdevrevisetable.Text = "擦除校正表";
            bt_clearcurrentdevrevisetable.Click += new System.EventHandler(bt_clearcurrentdevrevisetable_Click);
            panel2.Controls.AddRange(new System.Windows.Forms.Control[] { cb_deviceList, bt_getcurrentdevstep,
                tb_currentdevno, bt_getcurrentdevrevisetable, tb_currentverno, bt_clearcurrentdevrevisetable, label236,
                label243, label244 });
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            lv_devdeviatetable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { ch_stepnumber, ch_realvalue,
                ch_messagevalue, ch_deviatevalue, ch_testmessagevalue, ch_testdeviatevalue });
            lv_devdeviatetable.Dock = System.Windows.Forms.DockStyle.Fill;
            lv_devdeviatetable.FullRowSelect = true;
            lv_devdeviatetable.GridLines = true;
            lv_devdeviatetable.View = System.Windows.Forms.View.Details;
            lv_devdeviatetable.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(lv_devdeviatetable_ColumnWidthChanging);
            ch_stepnumber.Text = "序号";
            ch_stepnumber.Width = 50;
            ch_realvalue.Text = "实际值(mm)";
            ch_realvalue.Width = 80;
            ch_messagevalue.Text = "测量值(mm)";
            ch_messagevalue.Width = 80;
            ch_deviatevalue.Text = "偏差(cm)";
            ch_deviatevalue.Width = 70;
            ch_testmessagevalue.Text = "测试值(mm)";
            ch_testmessagevalue.Width = 80;
            ch_testdeviatevalue.Text = "测试偏差(mm)";
            ch_testdeviatevalue.Width = 90;
            tabPage6.Controls.Add(groupBox10);
            tabPage6.Text = "输出信息";
            groupBox10.Controls.Add(rtb_outputinfo);
            groupBox10.Controls.Add(bt_clearoutputinfo);
            groupBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox10.Text = "输出信息";
            rtb_outputinfo.Dock = System.Windows.Forms.DockStyle.Fill;
            rtb_outputinfo.ReadOnly = true;
            bt_clearoutputinfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            bt_clearoutputinfo.Text = "清除";
            bt_clearoutputinfo.Click += new System.EventHandler(bt_clearoutputinfo_Click);
            // 定时器：连接状态闪烁 1 s，端口心跳 0.5 s
            connectstatus_timer.Interval = 1000;
            connectstatus_timer.Tick += new System.EventHandler(connectstatus_timer_Tick);
            heartbeat_timer.Interval = 500;
            heartbeat_timer.Tick += new System.EventHandler(heartbeat_timer_Tick);
            // NonLinearRevise
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1200, 720);
            Controls.Add(tableLayoutPanel1);
            Name = "NonLinearRevise";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "非线性误差校正";
            Load += new System.EventHandler(NonLinearRevise_Load);
            SizeChanged += new System.EventHandler(main_SizeChanged);
            ResumeLayout(false);
        }

        #endregion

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
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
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
                        th_connectscan1 = new System.Threading.Thread(ScanThreadMethod1);
                        th_connectscan1.IsBackground = true;
                        th_connectscan1.Start();
                    }
                }
                if (port2isconnect)
                {
                    isopenth2 = true;
                    if (th_connectscan2.IsAlive == false)
                    {
                        th_connectscan2 = new System.Threading.Thread(ScanThreadMethod2);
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
                        th_connectscan1 = new System.Threading.Thread(ScanThreadMethod1);
                        th_connectscan1.IsBackground = true;
                        th_connectscan1.Start();
                    }
                }
                if (port2isconnect)
                {
                    isopenth2 = true;
                    if (th_connectscan2.IsAlive == false)
                    {
                        th_connectscan2 = new System.Threading.Thread(ScanThreadMethod2);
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
                for (byte count = 0; count < SENSOR_SCAN_NUM; count++)
                {
                    if (sensorlist1data[count].portid != 0)
                    {
                        rtb_outputinfo.AppendText("端口" + assign_sensor_port1_str + "的UART" + sensorlist1data[count].portid + "断开!\n");
                        Remove_DeviceList(assign_sensor_port1_str + " UART" + (count + 1) + "-1");
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                        dev1no_array[count].Text = null;
                        ver1no_array[count].Text = null;
                    }
                    gb1_array[count].BackColor = System.Drawing.Color.White;
                }
                Array.Clear(sensorlist1data, 0, SENSOR_SCAN_NUM);
                uartdevObj1.disconnect_revise();
                port1isconnect = false;
                assign_sensor_port1_str = null;
                ControlStatus1(true);
                if (port2isconnect)
                    Switch_Com = 2;
                bt_startrevise.Enabled = false;
                bt_starttest.Enabled = false;
            }
            if (port2isconnect && !state_bool[2]) //端口断开
            {
                isopenth2 = false;
                System.Threading.Thread.Sleep(100);
                sensorconnect2number = 0;
                tb_connect2sensornumb.Text = sensorconnect2number.ToString();
                for (byte count = 0; count < SENSOR_SCAN_NUM; count++)
                {
                    if (sensorlist2data[count].portid != 0)
                    {
                        rtb_outputinfo.AppendText("端口" + assign_sensor_port2_str + "的UART" + sensorlist2data[count].portid + "断开!\n");
                        Remove_DeviceList(assign_sensor_port2_str + " UART" + (count + 1) + "-2");
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                        dev2no_array[count].Text = null;
                        ver2no_array[count].Text = null;
                    }
                    gb2_array[count].BackColor = System.Drawing.Color.White;
                }
                Array.Clear(sensorlist2data, 0, SENSOR_SCAN_NUM);
                uartdevObj2.disconnect_revise();
                port2isconnect = false;
                assign_sensor_port2_str = null;
                ControlStatus2(true);
                if (port1isconnect)
                    Switch_Com = 1;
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
                    if (moto_per_step_dis == 0)
                    {
                        MessageBox.Show("步长 = 0？", "点击“确定”继续", MessageBoxButtons.OK);
                        return;
                    }
                    moto_step = (uint)Math.Ceiling((float)moto_distance / moto_per_step_dis) + 1;
                    moto_perstep_pwm = (uint)(moto_per_step_dis / 3d * 10000d);
                    if ((moto_start_pos + (moto_step - 1) * moto_per_step_dis) > GUIDE_TAIL_MAX_LENGTH)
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
                    MessageBox.Show(ex.Message, "点击“确定”继续", MessageBoxButtons.OK);
                    return;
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

                for (byte count = 1; count <= SENSOR_SCAN_NUM; count++)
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
                th_test = new System.Threading.Thread(TestThreadMethod);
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

        private void TestThreadMethod() //测试线程
        {
            try
            {
                motodevObj.motoRunToTermination(moto_addr); //电机自动寻找原点

                byte switch_value = 1;
                int timeout_count = 0;
                while (isclosethtest == false)
                {
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_FIND_HOME, 0, 0);
                    if (!motodevObj.getSwitchState(moto_addr, 1, out switch_value))
                    {
                        if (++timeout_count == 20)
                        {
                            updateRunStatusInDelegate(STATUS_ENUM.STATUS_FIND_HOME_NO, 0, 0);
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
                if (isclosethtest) return;

                uint distancetemp = (uint)(moto_start_pos / 3d * 10000d);
                motodevObj.motoRunAsync(moto_addr, MOTO_DIR.MOTO_DIR_UP, distancetemp);
                while (motodevObj.getMotoState(moto_addr) != 0)
                {
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_MOVETO_STARTPOS, 0, 0);
                    if (isclosethtest) return;
                }
                updateRunStatusInDelegate(STATUS_ENUM.STATUS_STOP_ALL, 0, 0);

                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                long totaltime = 0;
                for (long step_count = 1; step_count <= moto_step; step_count++)
                {
                    stopwatch.Restart();
                    Tof16xcan_device_class.SampleDataTypeDef data;
                    data = new Tof16xcan_device_class.SampleDataTypeDef();
                    ushort[] tempdis_uart = new ushort[SENSOR_SHOT_SIMPLE_COUNT];
                    if (isclosethtest) return;
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_TOTALSTEP_VALUE, (int)step_count, 0);
                    for (byte count = 1; count <= SENSOR_SCAN_NUM; count++)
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
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_GRID_REFRESH, 0, 0);
                    }
                    if (step_count != moto_step)
                    {
                        motodevObj.motoRunAsync(moto_addr, MOTO_DIR.MOTO_DIR_UP, moto_perstep_pwm);
                        while (motodevObj.getMotoState(moto_addr) != 0)
                        {
                            updateRunStatusInDelegate(STATUS_ENUM.STATUS_MOVING, 0, 0);
                            if (isclosethtest) return;
                        }
                        updateRunStatusInDelegate(STATUS_ENUM.STATUS_STOP_ALL, 0, 0);
                    }

                    stopwatch.Stop();
                    totaltime = totaltime + stopwatch.ElapsedMilliseconds;
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_RUN_TIME_VALUE, (int)step_count, stopwatch.ElapsedMilliseconds);
                    updateRunStatusInDelegate(STATUS_ENUM.STATUS_SET_TOTAL_TIME_VALUE, (int)step_count, totaltime);
                }
                istesting = false;
                isclosethtest = true;
                updateRunStatusInDelegate(STATUS_ENUM.STATUS_TEST_END, 0, 0);
            }
            catch (Exception ex)
            {
                istesting = false;
                isclosethtest = true;
                updateRunStatusInDelegate(STATUS_ENUM.STATUS_FIND_HOME_NO, 0, 0);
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
                        th_connectscan1 = new System.Threading.Thread(ScanThreadMethod1);
                        th_connectscan1.IsBackground = true;
                        th_connectscan1.Start();
                    }
                }
                if (port2isconnect)
                {
                    isopenth2 = true;
                    if (th_connectscan2.IsAlive == false)
                    {
                        th_connectscan2 = new System.Threading.Thread(ScanThreadMethod2);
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
