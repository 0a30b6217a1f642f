namespace CyvoVia
{
    partial class OtherSetting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            panel2 = new System.Windows.Forms.Panel();
            groupBox1 = new System.Windows.Forms.GroupBox();
            bt_getcanotherparam = new System.Windows.Forms.Button();
            rb_profileseldisable = new System.Windows.Forms.RadioButton();
            rb_profileselenable = new System.Windows.Forms.RadioButton();
            bt_profilesel = new System.Windows.Forms.Button();
            bt_tempp2 = new System.Windows.Forms.Button();
            bt_tempp1 = new System.Windows.Forms.Button();
            tb_phasebase = new System.Windows.Forms.TextBox();
            tb_tempp3 = new System.Windows.Forms.TextBox();
            tb_tempp2 = new System.Windows.Forms.TextBox();
            tb_tempp1 = new System.Windows.Forms.TextBox();
            label12 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            bt_distancethre = new System.Windows.Forms.Button();
            bt_magthre = new System.Windows.Forms.Button();
            bt_sensitivity = new System.Windows.Forms.Button();
            bt_afetempoffset = new System.Windows.Forms.Button();
            tb_distancethre = new System.Windows.Forms.TextBox();
            tb_magthre = new System.Windows.Forms.TextBox();
            tb_sensitivity = new System.Windows.Forms.TextBox();
            tb_afetemp = new System.Windows.Forms.TextBox();
            tb_afetempoffset = new System.Windows.Forms.TextBox();
            bt_distanceoffset = new System.Windows.Forms.Button();
            tb_afetempbase = new System.Windows.Forms.TextBox();
            tb_distanceoffset = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            panel1.Controls.Add(panel2);
            panel1.Location = new System.Drawing.Point(12, 12);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(410, 438);
            panel1.TabIndex = 0;
            panel1.Paint += panel1_Paint;
            // 
            // panel2
            // 
            panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            panel2.Controls.Add(groupBox1);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(406, 434);
            panel2.TabIndex = 1;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(bt_getcanotherparam);
            groupBox1.Controls.Add(rb_profileseldisable);
            groupBox1.Controls.Add(rb_profileselenable);
            groupBox1.Controls.Add(bt_profilesel);
            groupBox1.Controls.Add(bt_tempp2);
            groupBox1.Controls.Add(bt_tempp1);
            groupBox1.Controls.Add(tb_phasebase);
            groupBox1.Controls.Add(tb_tempp3);
            groupBox1.Controls.Add(tb_tempp2);
            groupBox1.Controls.Add(tb_tempp1);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label14);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(bt_distancethre);
            groupBox1.Controls.Add(bt_magthre);
            groupBox1.Controls.Add(bt_sensitivity);
            groupBox1.Controls.Add(bt_afetempoffset);
            groupBox1.Controls.Add(tb_distancethre);
            groupBox1.Controls.Add(tb_magthre);
            groupBox1.Controls.Add(tb_sensitivity);
            groupBox1.Controls.Add(tb_afetemp);
            groupBox1.Controls.Add(tb_afetempoffset);
            groupBox1.Controls.Add(bt_distanceoffset);
            groupBox1.Controls.Add(tb_afetempbase);
            groupBox1.Controls.Add(tb_distanceoffset);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            groupBox1.Location = new System.Drawing.Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(402, 430);
            groupBox1.TabIndex = 39;
            groupBox1.TabStop = false;
            groupBox1.Text = "其它配置";
            // 
            // bt_getcanotherparam
            // 
            bt_getcanotherparam.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_getcanotherparam.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_getcanotherparam.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_getcanotherparam.Location = new System.Drawing.Point(104, 386);
            bt_getcanotherparam.Name = "bt_getcanotherparam";
            bt_getcanotherparam.Size = new System.Drawing.Size(185, 30);
            bt_getcanotherparam.TabIndex = 77;
            bt_getcanotherparam.Text = "获取";
            bt_getcanotherparam.UseVisualStyleBackColor = false;
            bt_getcanotherparam.Click += bt_getcanotherparam_Click;
            // 
            // rb_profileseldisable
            // 
            rb_profileseldisable.AutoSize = true;
            rb_profileseldisable.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            rb_profileseldisable.Location = new System.Drawing.Point(227, 358);
            rb_profileseldisable.Name = "rb_profileseldisable";
            rb_profileseldisable.Size = new System.Drawing.Size(59, 16);
            rb_profileseldisable.TabIndex = 76;
            rb_profileseldisable.TabStop = true;
            rb_profileseldisable.Text = "不使能";
            rb_profileseldisable.UseVisualStyleBackColor = true;
            // 
            // rb_profileselenable
            // 
            rb_profileselenable.AutoSize = true;
            rb_profileselenable.Checked = true;
            rb_profileselenable.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            rb_profileselenable.Location = new System.Drawing.Point(161, 358);
            rb_profileselenable.Name = "rb_profileselenable";
            rb_profileselenable.Size = new System.Drawing.Size(47, 16);
            rb_profileselenable.TabIndex = 75;
            rb_profileselenable.TabStop = true;
            rb_profileselenable.Text = "使能";
            rb_profileselenable.UseVisualStyleBackColor = true;
            // 
            // bt_profilesel
            // 
            bt_profilesel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_profilesel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_profilesel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_profilesel.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_profilesel.Location = new System.Drawing.Point(307, 353);
            bt_profilesel.Name = "bt_profilesel";
            bt_profilesel.Size = new System.Drawing.Size(75, 26);
            bt_profilesel.TabIndex = 74;
            bt_profilesel.Text = "设置";
            bt_profilesel.UseVisualStyleBackColor = false;
            bt_profilesel.Click += bt_profilesel_Click;
            // 
            // bt_tempp2
            // 
            bt_tempp2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_tempp2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_tempp2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_tempp2.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_tempp2.Location = new System.Drawing.Point(307, 263);
            bt_tempp2.Name = "bt_tempp2";
            bt_tempp2.Size = new System.Drawing.Size(75, 26);
            bt_tempp2.TabIndex = 73;
            bt_tempp2.Text = "设置";
            bt_tempp2.UseVisualStyleBackColor = false;
            bt_tempp2.Click += bt_tempp2_Click;
            // 
            // bt_tempp1
            // 
            bt_tempp1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_tempp1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_tempp1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_tempp1.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_tempp1.Location = new System.Drawing.Point(307, 233);
            bt_tempp1.Name = "bt_tempp1";
            bt_tempp1.Size = new System.Drawing.Size(75, 26);
            bt_tempp1.TabIndex = 72;
            bt_tempp1.Text = "设置";
            bt_tempp1.UseVisualStyleBackColor = false;
            bt_tempp1.Click += bt_tempp1_Click;
            // 
            // tb_phasebase
            // 
            tb_phasebase.Enabled = false;
            tb_phasebase.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_phasebase.Location = new System.Drawing.Point(162, 327);
            tb_phasebase.Name = "tb_phasebase";
            tb_phasebase.Size = new System.Drawing.Size(121, 21);
            tb_phasebase.TabIndex = 71;
            tb_phasebase.Text = "0";
            // 
            // tb_tempp3
            // 
            tb_tempp3.Enabled = false;
            tb_tempp3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_tempp3.Location = new System.Drawing.Point(162, 297);
            tb_tempp3.Name = "tb_tempp3";
            tb_tempp3.Size = new System.Drawing.Size(121, 21);
            tb_tempp3.TabIndex = 70;
            tb_tempp3.Text = "0";
            // 
            // tb_tempp2
            // 
            tb_tempp2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_tempp2.Location = new System.Drawing.Point(162, 267);
            tb_tempp2.Name = "tb_tempp2";
            tb_tempp2.Size = new System.Drawing.Size(121, 21);
            tb_tempp2.TabIndex = 69;
            tb_tempp2.Text = "-7.9";
            // 
            // tb_tempp1
            // 
            tb_tempp1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_tempp1.Location = new System.Drawing.Point(162, 237);
            tb_tempp1.Name = "tb_tempp1";
            tb_tempp1.Size = new System.Drawing.Size(121, 21);
            tb_tempp1.TabIndex = 68;
            tb_tempp1.Text = "0.1019";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label12.Location = new System.Drawing.Point(14, 359);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(122, 12);
            label12.TabIndex = 67;
            label12.Text = "加载配置文件使能：";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label11.Location = new System.Drawing.Point(14, 330);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(70, 12);
            label11.TabIndex = 66;
            label11.Text = "相位基值：";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label10.Location = new System.Drawing.Point(14, 300);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(83, 12);
            label10.TabIndex = 65;
            label10.Text = "温补常数项：";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label9.Location = new System.Drawing.Point(14, 270);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(109, 12);
            label9.TabIndex = 64;
            label9.Text = "温补一次项系数：";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label8.Location = new System.Drawing.Point(14, 240);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(109, 12);
            label8.TabIndex = 63;
            label8.Text = "温补二次项系数：";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            label14.Location = new System.Drawing.Point(284, 30);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(17, 12);
            label14.TabIndex = 59;
            label14.Text = "mm";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            label13.Location = new System.Drawing.Point(284, 121);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(17, 12);
            label13.TabIndex = 58;
            label13.Text = "℉";
            // 
            // bt_distancethre
            // 
            bt_distancethre.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_distancethre.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_distancethre.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_distancethre.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_distancethre.Location = new System.Drawing.Point(307, 202);
            bt_distancethre.Name = "bt_distancethre";
            bt_distancethre.Size = new System.Drawing.Size(75, 26);
            bt_distancethre.TabIndex = 57;
            bt_distancethre.Text = "设置";
            bt_distancethre.UseVisualStyleBackColor = false;
            bt_distancethre.Click += bt_distancethre_Click;
            // 
            // bt_magthre
            // 
            bt_magthre.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_magthre.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_magthre.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_magthre.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_magthre.Location = new System.Drawing.Point(307, 172);
            bt_magthre.Name = "bt_magthre";
            bt_magthre.Size = new System.Drawing.Size(75, 26);
            bt_magthre.TabIndex = 56;
            bt_magthre.Text = "设置";
            bt_magthre.UseVisualStyleBackColor = false;
            bt_magthre.Click += bt_magthre_Click;
            // 
            // bt_sensitivity
            // 
            bt_sensitivity.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_sensitivity.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_sensitivity.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_sensitivity.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_sensitivity.Location = new System.Drawing.Point(307, 142);
            bt_sensitivity.Name = "bt_sensitivity";
            bt_sensitivity.Size = new System.Drawing.Size(75, 26);
            bt_sensitivity.TabIndex = 55;
            bt_sensitivity.Text = "设置";
            bt_sensitivity.UseVisualStyleBackColor = false;
            bt_sensitivity.Click += bt_sensitivity_Click;
            // 
            // bt_afetempoffset
            // 
            bt_afetempoffset.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_afetempoffset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_afetempoffset.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_afetempoffset.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_afetempoffset.Location = new System.Drawing.Point(307, 82);
            bt_afetempoffset.Name = "bt_afetempoffset";
            bt_afetempoffset.Size = new System.Drawing.Size(75, 26);
            bt_afetempoffset.TabIndex = 54;
            bt_afetempoffset.Text = "设置";
            bt_afetempoffset.UseVisualStyleBackColor = false;
            bt_afetempoffset.Click += bt_afetempoffset_Click;
            // 
            // tb_distancethre
            // 
            tb_distancethre.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_distancethre.Location = new System.Drawing.Point(162, 206);
            tb_distancethre.Name = "tb_distancethre";
            tb_distancethre.Size = new System.Drawing.Size(119, 21);
            tb_distancethre.TabIndex = 53;
            tb_distancethre.Text = "50000";
            // 
            // tb_magthre
            // 
            tb_magthre.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_magthre.Location = new System.Drawing.Point(162, 176);
            tb_magthre.Name = "tb_magthre";
            tb_magthre.Size = new System.Drawing.Size(119, 21);
            tb_magthre.TabIndex = 52;
            tb_magthre.Text = "1.6";
            // 
            // tb_sensitivity
            // 
            tb_sensitivity.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_sensitivity.Location = new System.Drawing.Point(162, 146);
            tb_sensitivity.Name = "tb_sensitivity";
            tb_sensitivity.Size = new System.Drawing.Size(119, 21);
            tb_sensitivity.TabIndex = 51;
            tb_sensitivity.Text = "0";
            // 
            // tb_afetemp
            // 
            tb_afetemp.Enabled = false;
            tb_afetemp.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_afetemp.Location = new System.Drawing.Point(162, 116);
            tb_afetemp.Name = "tb_afetemp";
            tb_afetemp.Size = new System.Drawing.Size(119, 21);
            tb_afetemp.TabIndex = 50;
            tb_afetemp.Text = "0";
            // 
            // tb_afetempoffset
            // 
            tb_afetempoffset.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_afetempoffset.Location = new System.Drawing.Point(162, 86);
            tb_afetempoffset.Name = "tb_afetempoffset";
            tb_afetempoffset.Size = new System.Drawing.Size(119, 21);
            tb_afetempoffset.TabIndex = 49;
            tb_afetempoffset.Text = "-13";
            // 
            // bt_distanceoffset
            // 
            bt_distanceoffset.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_distanceoffset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_distanceoffset.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_distanceoffset.ForeColor = System.Drawing.SystemColors.ControlText;
            bt_distanceoffset.Location = new System.Drawing.Point(307, 23);
            bt_distanceoffset.Name = "bt_distanceoffset";
            bt_distanceoffset.Size = new System.Drawing.Size(75, 26);
            bt_distanceoffset.TabIndex = 48;
            bt_distanceoffset.Text = "设置";
            bt_distanceoffset.UseVisualStyleBackColor = false;
            bt_distanceoffset.Click += bt_distanceoffset_Click;
            // 
            // tb_afetempbase
            // 
            tb_afetempbase.Enabled = false;
            tb_afetempbase.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_afetempbase.Location = new System.Drawing.Point(162, 56);
            tb_afetempbase.Name = "tb_afetempbase";
            tb_afetempbase.Size = new System.Drawing.Size(119, 21);
            tb_afetempbase.TabIndex = 47;
            tb_afetempbase.Text = "0";
            // 
            // tb_distanceoffset
            // 
            tb_distanceoffset.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            tb_distanceoffset.Location = new System.Drawing.Point(162, 26);
            tb_distanceoffset.Name = "tb_distanceoffset";
            tb_distanceoffset.Size = new System.Drawing.Size(119, 21);
            tb_distanceoffset.TabIndex = 46;
            tb_distanceoffset.Text = "0";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label7.Location = new System.Drawing.Point(14, 207);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(70, 12);
            label7.TabIndex = 45;
            label7.Text = "距离阈值：";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label6.Location = new System.Drawing.Point(14, 177);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(70, 12);
            label6.TabIndex = 44;
            label6.Text = "光强阈值：";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label5.Location = new System.Drawing.Point(14, 147);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(96, 12);
            label5.TabIndex = 43;
            label5.Text = "滤波器灵敏度：";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label4.Location = new System.Drawing.Point(14, 117);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(78, 12);
            label4.TabIndex = 42;
            label4.Text = "AFE温度值：";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label3.Location = new System.Drawing.Point(14, 87);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(117, 12);
            label3.TabIndex = 41;
            label3.Text = "AFE温度偏差补偿：";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label2.Location = new System.Drawing.Point(14, 57);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(91, 12);
            label2.TabIndex = 40;
            label2.Text = "AFE温度基值：";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label1.Location = new System.Drawing.Point(14, 27);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(96, 12);
            label1.TabIndex = 39;
            label1.Text = "距离偏差补偿：";
            // 
            // OtherSetting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(434, 462);
            Controls.Add(panel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "OtherSetting";
            Text = "OtherSetting";
            Load += OtherSetting_Load;
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bt_distancethre;
        private System.Windows.Forms.Button bt_magthre;
        private System.Windows.Forms.Button bt_sensitivity;
        private System.Windows.Forms.Button bt_afetempoffset;
        private System.Windows.Forms.TextBox tb_distancethre;
        private System.Windows.Forms.TextBox tb_magthre;
        private System.Windows.Forms.TextBox tb_sensitivity;
        private System.Windows.Forms.TextBox tb_afetemp;
        private System.Windows.Forms.TextBox tb_afetempoffset;
        private System.Windows.Forms.Button bt_distanceoffset;
        private System.Windows.Forms.TextBox tb_afetempbase;
        private System.Windows.Forms.TextBox tb_distanceoffset;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button bt_getcanotherparam;
        private System.Windows.Forms.RadioButton rb_profileseldisable;
        private System.Windows.Forms.RadioButton rb_profileselenable;
        private System.Windows.Forms.Button bt_profilesel;
        private System.Windows.Forms.Button bt_tempp2;
        private System.Windows.Forms.Button bt_tempp1;
        private System.Windows.Forms.TextBox tb_phasebase;
        private System.Windows.Forms.TextBox tb_tempp3;
        private System.Windows.Forms.TextBox tb_tempp2;
        private System.Windows.Forms.TextBox tb_tempp1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
    }
}
