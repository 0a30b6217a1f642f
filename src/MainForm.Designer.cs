namespace CyvoVia
{
    partial class MainForm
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
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            tsm_setting = new System.Windows.Forms.ToolStripMenuItem();
            tsm_othersetting = new System.Windows.Forms.ToolStripMenuItem();
            tsm_saveuser = new System.Windows.Forms.ToolStripMenuItem();
            tsm_restoreuser = new System.Windows.Forms.ToolStripMenuItem();
            tsm_savefactory = new System.Windows.Forms.ToolStripMenuItem();
            tsm_restorefactory = new System.Windows.Forms.ToolStripMenuItem();
            tsm_guiderail = new System.Windows.Forms.ToolStripMenuItem();
            gb_sensorinfo = new System.Windows.Forms.GroupBox();
            lb_uuid = new System.Windows.Forms.Label();
            tb_uuid = new System.Windows.Forms.TextBox();
            lb_version = new System.Windows.Forms.Label();
            tb_version = new System.Windows.Forms.TextBox();
            pn_caninfo = new System.Windows.Forms.Panel();
            lb_sensorid = new System.Windows.Forms.Label();
            tb_sensorid = new System.Windows.Forms.TextBox();
            lb_frametype = new System.Windows.Forms.Label();
            tb_frametype = new System.Windows.Forms.TextBox();
            lb_frameid = new System.Windows.Forms.Label();
            tb_frameid = new System.Windows.Forms.TextBox();
            gb_measure = new System.Windows.Forms.GroupBox();
            rb_single = new System.Windows.Forms.RadioButton();
            rb_continuous = new System.Windows.Forms.RadioButton();
            bt_start = new System.Windows.Forms.Button();
            lb_distance = new System.Windows.Forms.Label();
            tb_distance = new System.Windows.Forms.TextBox();
            lb_intensity = new System.Windows.Forms.Label();
            tb_intensity = new System.Windows.Forms.TextBox();
            lb_ambient = new System.Windows.Forms.Label();
            tb_ambient = new System.Windows.Forms.TextBox();
            lb_accuracy = new System.Windows.Forms.Label();
            tb_accuracy = new System.Windows.Forms.TextBox();
            gb_statistics = new System.Windows.Forms.GroupBox();
            lb_count = new System.Windows.Forms.Label();
            tb_count = new System.Windows.Forms.TextBox();
            lb_max = new System.Windows.Forms.Label();
            tb_max = new System.Windows.Forms.TextBox();
            lb_min = new System.Windows.Forms.Label();
            tb_min = new System.Windows.Forms.TextBox();
            lb_average = new System.Windows.Forms.Label();
            tb_average = new System.Windows.Forms.TextBox();
            lb_stddev = new System.Windows.Forms.Label();
            tb_stddev = new System.Windows.Forms.TextBox();
            gb_samples = new System.Windows.Forms.GroupBox();
            lb_samples = new System.Windows.Forms.ListBox();
            gb_canparam = new System.Windows.Forms.GroupBox();
            bt_readcanparam = new System.Windows.Forms.Button();
            lb_canframetype = new System.Windows.Forms.Label();
            cb_canframetype = new System.Windows.Forms.ComboBox();
            bt_setcanframetype = new System.Windows.Forms.Button();
            lb_canframeid = new System.Windows.Forms.Label();
            tb_canframeid = new System.Windows.Forms.TextBox();
            bt_setcanframeid = new System.Windows.Forms.Button();
            lb_terminalres = new System.Windows.Forms.Label();
            ck_terminalres = new System.Windows.Forms.CheckBox();
            bt_setterminalres = new System.Windows.Forms.Button();
            lb_startsample = new System.Windows.Forms.Label();
            ck_startsample = new System.Windows.Forms.CheckBox();
            bt_setstartsample = new System.Windows.Forms.Button();
            lb_preheat = new System.Windows.Forms.Label();
            tb_preheat = new System.Windows.Forms.TextBox();
            bt_setpreheat = new System.Windows.Forms.Button();
            lb_timeout = new System.Windows.Forms.Label();
            tb_timeout = new System.Windows.Forms.TextBox();
            bt_settimeout = new System.Windows.Forms.Button();
            lb_freqdiv = new System.Windows.Forms.Label();
            tb_freqdiv = new System.Windows.Forms.TextBox();
            bt_setfreqdiv = new System.Windows.Forms.Button();
            lb_cansensorid = new System.Windows.Forms.Label();
            tb_cansensorid = new System.Windows.Forms.TextBox();
            bt_setcansensorid = new System.Windows.Forms.Button();
            bt_restorecanfactory = new System.Windows.Forms.Button();
            menuStrip1.SuspendLayout();
            gb_sensorinfo.SuspendLayout();
            pn_caninfo.SuspendLayout();
            gb_measure.SuspendLayout();
            gb_statistics.SuspendLayout();
            gb_samples.SuspendLayout();
            gb_canparam.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            menuStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsm_setting, tsm_guiderail });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new System.Drawing.Size(832, 25);
            menuStrip1.TabIndex = 0;
            // 
            // tsm_setting
            // 
            tsm_setting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { tsm_othersetting, tsm_saveuser, tsm_restoreuser, tsm_savefactory, tsm_restorefactory });
            tsm_setting.Name = "tsm_setting";
            tsm_setting.Text = "设置";
            // 
            // tsm_othersetting
            // 
            tsm_othersetting.Name = "tsm_othersetting";
            tsm_othersetting.Text = "其它配置";
            tsm_othersetting.Click += tsm_othersetting_Click;
            // 
            // tsm_saveuser
            // 
            tsm_saveuser.Name = "tsm_saveuser";
            tsm_saveuser.Text = "保存用户配置";
            tsm_saveuser.Click += tsm_saveuser_Click;
            // 
            // tsm_restoreuser
            // 
            tsm_restoreuser.Name = "tsm_restoreuser";
            tsm_restoreuser.Text = "恢复用户配置";
            tsm_restoreuser.Click += tsm_restoreuser_Click;
            // 
            // tsm_savefactory
            // 
            tsm_savefactory.Name = "tsm_savefactory";
            tsm_savefactory.Text = "保存出厂配置";
            tsm_savefactory.Click += tsm_savefactory_Click;
            // 
            // tsm_restorefactory
            // 
            tsm_restorefactory.Name = "tsm_restorefactory";
            tsm_restorefactory.Text = "恢复出厂配置";
            tsm_restorefactory.Click += tsm_restorefactory_Click;
            // 
            // tsm_guiderail
            // 
            tsm_guiderail.Name = "tsm_guiderail";
            tsm_guiderail.Text = "导轨控制";
            tsm_guiderail.Click += tsm_guiderail_Click;
            // 
            // gb_sensorinfo
            // 
            gb_sensorinfo.Controls.Add(lb_uuid);
            gb_sensorinfo.Controls.Add(tb_uuid);
            gb_sensorinfo.Controls.Add(lb_version);
            gb_sensorinfo.Controls.Add(tb_version);
            gb_sensorinfo.Controls.Add(pn_caninfo);
            gb_sensorinfo.Location = new System.Drawing.Point(12, 32);
            gb_sensorinfo.Name = "gb_sensorinfo";
            gb_sensorinfo.Size = new System.Drawing.Size(416, 112);
            gb_sensorinfo.TabIndex = 1;
            gb_sensorinfo.TabStop = false;
            gb_sensorinfo.Text = "传感器信息";
            // 
            // lb_uuid
            // 
            lb_uuid.AutoSize = true;
            lb_uuid.Location = new System.Drawing.Point(10, 22);
            lb_uuid.Name = "lb_uuid";
            lb_uuid.TabIndex = 2;
            lb_uuid.Text = "UUID:";
            // 
            // tb_uuid
            // 
            tb_uuid.Multiline = true;
            tb_uuid.Location = new System.Drawing.Point(80, 18);
            tb_uuid.Name = "tb_uuid";
            tb_uuid.ReadOnly = true;
            tb_uuid.Size = new System.Drawing.Size(324, 34);
            tb_uuid.TabIndex = 3;
            // 
            // lb_version
            // 
            lb_version.AutoSize = true;
            lb_version.Location = new System.Drawing.Point(10, 62);
            lb_version.Name = "lb_version";
            lb_version.TabIndex = 4;
            lb_version.Text = "固件版本：";
            // 
            // tb_version
            // 
            tb_version.Location = new System.Drawing.Point(80, 58);
            tb_version.Name = "tb_version";
            tb_version.ReadOnly = true;
            tb_version.Size = new System.Drawing.Size(324, 21);
            tb_version.TabIndex = 5;
            // 
            // pn_caninfo
            // 
            pn_caninfo.Controls.Add(lb_sensorid);
            pn_caninfo.Controls.Add(tb_sensorid);
            pn_caninfo.Controls.Add(lb_frametype);
            pn_caninfo.Controls.Add(tb_frametype);
            pn_caninfo.Controls.Add(lb_frameid);
            pn_caninfo.Controls.Add(tb_frameid);
            pn_caninfo.Location = new System.Drawing.Point(4, 82);
            pn_caninfo.Name = "pn_caninfo";
            pn_caninfo.Size = new System.Drawing.Size(406, 26);
            pn_caninfo.TabIndex = 6;
            // 
            // lb_sensorid
            // 
            lb_sensorid.AutoSize = true;
            lb_sensorid.Location = new System.Drawing.Point(6, 6);
            lb_sensorid.Name = "lb_sensorid";
            lb_sensorid.TabIndex = 7;
            lb_sensorid.Text = "传感器ID：";
            // 
            // tb_sensorid
            // 
            tb_sensorid.Location = new System.Drawing.Point(76, 2);
            tb_sensorid.Name = "tb_sensorid";
            tb_sensorid.ReadOnly = true;
            tb_sensorid.Size = new System.Drawing.Size(36, 21);
            tb_sensorid.TabIndex = 8;
            // 
            // lb_frametype
            // 
            lb_frametype.AutoSize = true;
            lb_frametype.Location = new System.Drawing.Point(120, 6);
            lb_frametype.Name = "lb_frametype";
            lb_frametype.TabIndex = 9;
            lb_frametype.Text = "帧类型：";
            // 
            // tb_frametype
            // 
            tb_frametype.Location = new System.Drawing.Point(196, 2);
            tb_frametype.Name = "tb_frametype";
            tb_frametype.ReadOnly = true;
            tb_frametype.Size = new System.Drawing.Size(80, 21);
            tb_frametype.TabIndex = 10;
            // 
            // lb_frameid
            // 
            lb_frameid.AutoSize = true;
            lb_frameid.Location = new System.Drawing.Point(284, 6);
            lb_frameid.Name = "lb_frameid";
            lb_frameid.TabIndex = 11;
            lb_frameid.Text = "帧ID：";
            // 
            // tb_frameid
            // 
            tb_frameid.Location = new System.Drawing.Point(340, 2);
            tb_frameid.Name = "tb_frameid";
            tb_frameid.ReadOnly = true;
            tb_frameid.Size = new System.Drawing.Size(64, 21);
            tb_frameid.TabIndex = 12;
            // 
            // gb_measure
            // 
            gb_measure.Controls.Add(rb_single);
            gb_measure.Controls.Add(rb_continuous);
            gb_measure.Controls.Add(bt_start);
            gb_measure.Controls.Add(lb_distance);
            gb_measure.Controls.Add(tb_distance);
            gb_measure.Controls.Add(lb_intensity);
            gb_measure.Controls.Add(tb_intensity);
            gb_measure.Controls.Add(lb_ambient);
            gb_measure.Controls.Add(tb_ambient);
            gb_measure.Controls.Add(lb_accuracy);
            gb_measure.Controls.Add(tb_accuracy);
            gb_measure.Location = new System.Drawing.Point(12, 150);
            gb_measure.Name = "gb_measure";
            gb_measure.Size = new System.Drawing.Size(250, 204);
            gb_measure.TabIndex = 13;
            gb_measure.TabStop = false;
            gb_measure.Text = "测量";
            // 
            // rb_single
            // 
            rb_single.AutoSize = true;
            rb_single.Checked = true;
            rb_single.Location = new System.Drawing.Point(14, 22);
            rb_single.Name = "rb_single";
            rb_single.TabIndex = 14;
            rb_single.TabStop = true;
            rb_single.Text = "单次";
            // 
            // rb_continuous
            // 
            rb_continuous.AutoSize = true;
            rb_continuous.Location = new System.Drawing.Point(120, 22);
            rb_continuous.Name = "rb_continuous";
            rb_continuous.TabIndex = 15;
            rb_continuous.Text = "连续";
            // 
            // bt_start
            // 
            bt_start.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_start.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_start.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_start.Location = new System.Drawing.Point(14, 46);
            bt_start.Name = "bt_start";
            bt_start.Size = new System.Drawing.Size(222, 30);
            bt_start.TabIndex = 16;
            bt_start.Text = "开始";
            bt_start.UseVisualStyleBackColor = false;
            bt_start.Click += bt_start_Click;
            // 
            // lb_distance
            // 
            lb_distance.AutoSize = true;
            lb_distance.Location = new System.Drawing.Point(14, 92);
            lb_distance.Name = "lb_distance";
            lb_distance.TabIndex = 17;
            lb_distance.Text = "距离(m)：";
            // 
            // tb_distance
            // 
            tb_distance.Location = new System.Drawing.Point(120, 88);
            tb_distance.Name = "tb_distance";
            tb_distance.ReadOnly = true;
            tb_distance.Size = new System.Drawing.Size(116, 21);
            tb_distance.TabIndex = 18;
            // 
            // lb_intensity
            // 
            lb_intensity.AutoSize = true;
            lb_intensity.Location = new System.Drawing.Point(14, 120);
            lb_intensity.Name = "lb_intensity";
            lb_intensity.TabIndex = 19;
            lb_intensity.Text = "信号强度：";
            // 
            // tb_intensity
            // 
            tb_intensity.Location = new System.Drawing.Point(120, 116);
            tb_intensity.Name = "tb_intensity";
            tb_intensity.ReadOnly = true;
            tb_intensity.Size = new System.Drawing.Size(116, 21);
            tb_intensity.TabIndex = 20;
            // 
            // lb_ambient
            // 
            lb_ambient.AutoSize = true;
            lb_ambient.Location = new System.Drawing.Point(14, 148);
            lb_ambient.Name = "lb_ambient";
            lb_ambient.TabIndex = 21;
            lb_ambient.Text = "环境红外强度：";
            // 
            // tb_ambient
            // 
            tb_ambient.Location = new System.Drawing.Point(120, 144);
            tb_ambient.Name = "tb_ambient";
            tb_ambient.ReadOnly = true;
            tb_ambient.Size = new System.Drawing.Size(116, 21);
            tb_ambient.TabIndex = 22;
            // 
            // lb_accuracy
            // 
            lb_accuracy.AutoSize = true;
            lb_accuracy.Location = new System.Drawing.Point(14, 176);
            lb_accuracy.Name = "lb_accuracy";
            lb_accuracy.TabIndex = 23;
            lb_accuracy.Text = "精度：";
            // 
            // tb_accuracy
            // 
            tb_accuracy.Location = new System.Drawing.Point(120, 172);
            tb_accuracy.Name = "tb_accuracy";
            tb_accuracy.ReadOnly = true;
            tb_accuracy.Size = new System.Drawing.Size(116, 21);
            tb_accuracy.TabIndex = 24;
            // 
            // gb_statistics
            // 
            gb_statistics.Controls.Add(lb_count);
            gb_statistics.Controls.Add(tb_count);
            gb_statistics.Controls.Add(lb_max);
            gb_statistics.Controls.Add(tb_max);
            gb_statistics.Controls.Add(lb_min);
            gb_statistics.Controls.Add(tb_min);
            gb_statistics.Controls.Add(lb_average);
            gb_statistics.Controls.Add(tb_average);
            gb_statistics.Controls.Add(lb_stddev);
            gb_statistics.Controls.Add(tb_stddev);
            gb_statistics.Location = new System.Drawing.Point(12, 360);
            gb_statistics.Name = "gb_statistics";
            gb_statistics.Size = new System.Drawing.Size(250, 165);
            gb_statistics.TabIndex = 25;
            gb_statistics.TabStop = false;
            gb_statistics.Text = "统计(mm)";
            // 
            // lb_count
            // 
            lb_count.AutoSize = true;
            lb_count.Location = new System.Drawing.Point(14, 26);
            lb_count.Name = "lb_count";
            lb_count.TabIndex = 26;
            lb_count.Text = "采样数：";
            // 
            // tb_count
            // 
            tb_count.Location = new System.Drawing.Point(120, 22);
            tb_count.Name = "tb_count";
            tb_count.ReadOnly = true;
            tb_count.Size = new System.Drawing.Size(116, 21);
            tb_count.TabIndex = 27;
            // 
            // lb_max
            // 
            lb_max.AutoSize = true;
            lb_max.Location = new System.Drawing.Point(14, 54);
            lb_max.Name = "lb_max";
            lb_max.TabIndex = 28;
            lb_max.Text = "最大值：";
            // 
            // tb_max
            // 
            tb_max.Location = new System.Drawing.Point(120, 50);
            tb_max.Name = "tb_max";
            tb_max.ReadOnly = true;
            tb_max.Size = new System.Drawing.Size(116, 21);
            tb_max.TabIndex = 29;
            // 
            // lb_min
            // 
            lb_min.AutoSize = true;
            lb_min.Location = new System.Drawing.Point(14, 82);
            lb_min.Name = "lb_min";
            lb_min.TabIndex = 30;
            lb_min.Text = "最小值：";
            // 
            // tb_min
            // 
            tb_min.Location = new System.Drawing.Point(120, 78);
            tb_min.Name = "tb_min";
            tb_min.ReadOnly = true;
            tb_min.Size = new System.Drawing.Size(116, 21);
            tb_min.TabIndex = 31;
            // 
            // lb_average
            // 
            lb_average.AutoSize = true;
            lb_average.Location = new System.Drawing.Point(14, 110);
            lb_average.Name = "lb_average";
            lb_average.TabIndex = 32;
            lb_average.Text = "平均值：";
            // 
            // tb_average
            // 
            tb_average.Location = new System.Drawing.Point(120, 106);
            tb_average.Name = "tb_average";
            tb_average.ReadOnly = true;
            tb_average.Size = new System.Drawing.Size(116, 21);
            tb_average.TabIndex = 33;
            // 
            // lb_stddev
            // 
            lb_stddev.AutoSize = true;
            lb_stddev.Location = new System.Drawing.Point(14, 138);
            lb_stddev.Name = "lb_stddev";
            lb_stddev.TabIndex = 34;
            lb_stddev.Text = "标准差：";
            // 
            // tb_stddev
            // 
            tb_stddev.Location = new System.Drawing.Point(120, 134);
            tb_stddev.Name = "tb_stddev";
            tb_stddev.ReadOnly = true;
            tb_stddev.Size = new System.Drawing.Size(116, 21);
            tb_stddev.TabIndex = 35;
            // 
            // gb_samples
            // 
            gb_samples.Controls.Add(lb_samples);
            gb_samples.Location = new System.Drawing.Point(270, 150);
            gb_samples.Name = "gb_samples";
            gb_samples.Size = new System.Drawing.Size(158, 375);
            gb_samples.TabIndex = 36;
            gb_samples.TabStop = false;
            gb_samples.Text = "采样数据(mm)";
            // 
            // lb_samples
            // 
            lb_samples.Dock = System.Windows.Forms.DockStyle.Fill;
            lb_samples.IntegralHeight = false;
            lb_samples.Name = "lb_samples";
            lb_samples.TabIndex = 37;
            // 
            // gb_canparam
            // 
            gb_canparam.Controls.Add(bt_readcanparam);
            gb_canparam.Controls.Add(lb_canframetype);
            gb_canparam.Controls.Add(cb_canframetype);
            gb_canparam.Controls.Add(bt_setcanframetype);
            gb_canparam.Controls.Add(lb_canframeid);
            gb_canparam.Controls.Add(tb_canframeid);
            gb_canparam.Controls.Add(bt_setcanframeid);
            gb_canparam.Controls.Add(lb_terminalres);
            gb_canparam.Controls.Add(ck_terminalres);
            gb_canparam.Controls.Add(bt_setterminalres);
            gb_canparam.Controls.Add(lb_startsample);
            gb_canparam.Controls.Add(ck_startsample);
            gb_canparam.Controls.Add(bt_setstartsample);
            gb_canparam.Controls.Add(lb_preheat);
            gb_canparam.Controls.Add(tb_preheat);
            gb_canparam.Controls.Add(bt_setpreheat);
            gb_canparam.Controls.Add(lb_timeout);
            gb_canparam.Controls.Add(tb_timeout);
            gb_canparam.Controls.Add(bt_settimeout);
            gb_canparam.Controls.Add(lb_freqdiv);
            gb_canparam.Controls.Add(tb_freqdiv);
            gb_canparam.Controls.Add(bt_setfreqdiv);
            gb_canparam.Controls.Add(lb_cansensorid);
            gb_canparam.Controls.Add(tb_cansensorid);
            gb_canparam.Controls.Add(bt_setcansensorid);
            gb_canparam.Controls.Add(bt_restorecanfactory);
            gb_canparam.Location = new System.Drawing.Point(440, 32);
            gb_canparam.Name = "gb_canparam";
            gb_canparam.Size = new System.Drawing.Size(380, 366);
            gb_canparam.TabIndex = 38;
            gb_canparam.TabStop = false;
            gb_canparam.Text = "CAN参数配置";
            // 
            // bt_readcanparam
            // 
            bt_readcanparam.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_readcanparam.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_readcanparam.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_readcanparam.Location = new System.Drawing.Point(14, 22);
            bt_readcanparam.Name = "bt_readcanparam";
            bt_readcanparam.Size = new System.Drawing.Size(350, 28);
            bt_readcanparam.TabIndex = 39;
            bt_readcanparam.Text = "获取";
            bt_readcanparam.UseVisualStyleBackColor = false;
            bt_readcanparam.Click += bt_readcanparam_Click;
            // 
            // lb_canframetype
            // 
            lb_canframetype.AutoSize = true;
            lb_canframetype.Location = new System.Drawing.Point(14, 66);
            lb_canframetype.Name = "lb_canframetype";
            lb_canframetype.TabIndex = 40;
            lb_canframetype.Text = "帧类型：";
            // 
            // cb_canframetype
            // 
            cb_canframetype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb_canframetype.Location = new System.Drawing.Point(150, 62);
            cb_canframetype.Name = "cb_canframetype";
            cb_canframetype.Size = new System.Drawing.Size(120, 20);
            cb_canframetype.TabIndex = 41;
            // 
            // bt_setcanframetype
            // 
            bt_setcanframetype.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_setcanframetype.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_setcanframetype.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_setcanframetype.Location = new System.Drawing.Point(289, 60);
            bt_setcanframetype.Name = "bt_setcanframetype";
            bt_setcanframetype.Size = new System.Drawing.Size(75, 26);
            bt_setcanframetype.TabIndex = 42;
            bt_setcanframetype.Text = "设置";
            bt_setcanframetype.UseVisualStyleBackColor = false;
            bt_setcanframetype.Click += bt_setcanframetype_Click;
            // 
            // lb_canframeid
            // 
            lb_canframeid.AutoSize = true;
            lb_canframeid.Location = new System.Drawing.Point(14, 98);
            lb_canframeid.Name = "lb_canframeid";
            lb_canframeid.TabIndex = 43;
            lb_canframeid.Text = "帧ID：";
            // 
            // tb_canframeid
            // 
            tb_canframeid.Location = new System.Drawing.Point(150, 94);
            tb_canframeid.Name = "tb_canframeid";
            tb_canframeid.Size = new System.Drawing.Size(120, 21);
            tb_canframeid.TabIndex = 44;
            // 
            // bt_setcanframeid
            // 
            bt_setcanframeid.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_setcanframeid.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_setcanframeid.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_setcanframeid.Location = new System.Drawing.Point(289, 92);
            bt_setcanframeid.Name = "bt_setcanframeid";
            bt_setcanframeid.Size = new System.Drawing.Size(75, 26);
            bt_setcanframeid.TabIndex = 45;
            bt_setcanframeid.Text = "设置";
            bt_setcanframeid.UseVisualStyleBackColor = false;
            bt_setcanframeid.Click += bt_setcanframeid_Click;
            // 
            // lb_terminalres
            // 
            lb_terminalres.AutoSize = true;
            lb_terminalres.Location = new System.Drawing.Point(14, 130);
            lb_terminalres.Name = "lb_terminalres";
            lb_terminalres.TabIndex = 46;
            lb_terminalres.Text = "终端电阻：";
            // 
            // ck_terminalres
            // 
            ck_terminalres.AutoSize = true;
            ck_terminalres.Location = new System.Drawing.Point(150, 128);
            ck_terminalres.Name = "ck_terminalres";
            ck_terminalres.TabIndex = 47;
            ck_terminalres.Text = "使能";
            // 
            // bt_setterminalres
            // 
            bt_setterminalres.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_setterminalres.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_setterminalres.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_setterminalres.Location = new System.Drawing.Point(289, 124);
            bt_setterminalres.Name = "bt_setterminalres";
            bt_setterminalres.Size = new System.Drawing.Size(75, 26);
            bt_setterminalres.TabIndex = 48;
            bt_setterminalres.Text = "设置";
            bt_setterminalres.UseVisualStyleBackColor = false;
            bt_setterminalres.Click += bt_setterminalres_Click;
            // 
            // lb_startsample
            // 
            lb_startsample.AutoSize = true;
            lb_startsample.Location = new System.Drawing.Point(14, 162);
            lb_startsample.Name = "lb_startsample";
            lb_startsample.TabIndex = 49;
            lb_startsample.Text = "上电开始采样：";
            // 
            // ck_startsample
            // 
            ck_startsample.AutoSize = true;
            ck_startsample.Location = new System.Drawing.Point(150, 160);
            ck_startsample.Name = "ck_startsample";
            ck_startsample.TabIndex = 50;
            ck_startsample.Text = "使能";
            // 
            // bt_setstartsample
            // 
            bt_setstartsample.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_setstartsample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_setstartsample.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_setstartsample.Location = new System.Drawing.Point(289, 156);
            bt_setstartsample.Name = "bt_setstartsample";
            bt_setstartsample.Size = new System.Drawing.Size(75, 26);
            bt_setstartsample.TabIndex = 51;
            bt_setstartsample.Text = "设置";
            bt_setstartsample.UseVisualStyleBackColor = false;
            bt_setstartsample.Click += bt_setstartsample_Click;
            // 
            // lb_preheat
            // 
            lb_preheat.AutoSize = true;
            lb_preheat.Location = new System.Drawing.Point(14, 194);
            lb_preheat.Name = "lb_preheat";
            lb_preheat.TabIndex = 52;
            lb_preheat.Text = "预热时间(s)：";
            // 
            // tb_preheat
            // 
            tb_preheat.Location = new System.Drawing.Point(150, 190);
            tb_preheat.Name = "tb_preheat";
            tb_preheat.Size = new System.Drawing.Size(120, 21);
            tb_preheat.TabIndex = 53;
            // 
            // bt_setpreheat
            // 
            bt_setpreheat.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_setpreheat.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_setpreheat.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_setpreheat.Location = new System.Drawing.Point(289, 188);
            bt_setpreheat.Name = "bt_setpreheat";
            bt_setpreheat.Size = new System.Drawing.Size(75, 26);
            bt_setpreheat.TabIndex = 54;
            bt_setpreheat.Text = "设置";
            bt_setpreheat.UseVisualStyleBackColor = false;
            bt_setpreheat.Click += bt_setpreheat_Click;
            // 
            // lb_timeout
            // 
            lb_timeout.AutoSize = true;
            lb_timeout.Location = new System.Drawing.Point(14, 226);
            lb_timeout.Name = "lb_timeout";
            lb_timeout.TabIndex = 55;
            lb_timeout.Text = "超时时间：";
            // 
            // tb_timeout
            // 
            tb_timeout.Location = new System.Drawing.Point(150, 222);
            tb_timeout.Name = "tb_timeout";
            tb_timeout.Size = new System.Drawing.Size(120, 21);
            tb_timeout.TabIndex = 56;
            // 
            // bt_settimeout
            // 
            bt_settimeout.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_settimeout.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_settimeout.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_settimeout.Location = new System.Drawing.Point(289, 220);
            bt_settimeout.Name = "bt_settimeout";
            bt_settimeout.Size = new System.Drawing.Size(75, 26);
            bt_settimeout.TabIndex = 57;
            bt_settimeout.Text = "设置";
            bt_settimeout.UseVisualStyleBackColor = false;
            bt_settimeout.Click += bt_settimeout_Click;
            // 
            // lb_freqdiv
            // 
            lb_freqdiv.AutoSize = true;
            lb_freqdiv.Location = new System.Drawing.Point(14, 258);
            lb_freqdiv.Name = "lb_freqdiv";
            lb_freqdiv.TabIndex = 58;
            lb_freqdiv.Text = "输出分频：";
            // 
            // tb_freqdiv
            // 
            tb_freqdiv.Location = new System.Drawing.Point(150, 254);
            tb_freqdiv.Name = "tb_freqdiv";
            tb_freqdiv.Size = new System.Drawing.Size(120, 21);
            tb_freqdiv.TabIndex = 59;
            // 
            // bt_setfreqdiv
            // 
            bt_setfreqdiv.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_setfreqdiv.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_setfreqdiv.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_setfreqdiv.Location = new System.Drawing.Point(289, 252);
            bt_setfreqdiv.Name = "bt_setfreqdiv";
            bt_setfreqdiv.Size = new System.Drawing.Size(75, 26);
            bt_setfreqdiv.TabIndex = 60;
            bt_setfreqdiv.Text = "设置";
            bt_setfreqdiv.UseVisualStyleBackColor = false;
            bt_setfreqdiv.Click += bt_setfreqdiv_Click;
            // 
            // lb_cansensorid
            // 
            lb_cansensorid.AutoSize = true;
            lb_cansensorid.Location = new System.Drawing.Point(14, 290);
            lb_cansensorid.Name = "lb_cansensorid";
            lb_cansensorid.TabIndex = 61;
            lb_cansensorid.Text = "传感器ID：";
            // 
            // tb_cansensorid
            // 
            tb_cansensorid.Location = new System.Drawing.Point(150, 286);
            tb_cansensorid.Name = "tb_cansensorid";
            tb_cansensorid.Size = new System.Drawing.Size(120, 21);
            tb_cansensorid.TabIndex = 62;
            // 
            // bt_setcansensorid
            // 
            bt_setcansensorid.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_setcansensorid.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_setcansensorid.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_setcansensorid.Location = new System.Drawing.Point(289, 284);
            bt_setcansensorid.Name = "bt_setcansensorid";
            bt_setcansensorid.Size = new System.Drawing.Size(75, 26);
            bt_setcansensorid.TabIndex = 63;
            bt_setcansensorid.Text = "设置";
            bt_setcansensorid.UseVisualStyleBackColor = false;
            bt_setcansensorid.Click += bt_setcansensorid_Click;
            // 
            // bt_restorecanfactory
            // 
            bt_restorecanfactory.BackColor = System.Drawing.SystemColors.ActiveCaption;
            bt_restorecanfactory.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            bt_restorecanfactory.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            bt_restorecanfactory.Location = new System.Drawing.Point(14, 322);
            bt_restorecanfactory.Name = "bt_restorecanfactory";
            bt_restorecanfactory.Size = new System.Drawing.Size(350, 28);
            bt_restorecanfactory.TabIndex = 64;
            bt_restorecanfactory.Text = "恢复CAN出厂设置";
            bt_restorecanfactory.UseVisualStyleBackColor = false;
            bt_restorecanfactory.Click += bt_restorecanfactory_Click;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(832, 537);
            Controls.Add(gb_sensorinfo);
            Controls.Add(gb_measure);
            Controls.Add(gb_statistics);
            Controls.Add(gb_samples);
            Controls.Add(gb_canparam);
            Controls.Add(menuStrip1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MainMenuStrip = menuStrip1;
            MaximizeBox = false;
            Name = "MainForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "MainForm";
            FormClosing += MainForm_FormClosing;
            Load += MainForm_Load;
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            gb_sensorinfo.ResumeLayout(false);
            gb_sensorinfo.PerformLayout();
            pn_caninfo.ResumeLayout(false);
            pn_caninfo.PerformLayout();
            gb_measure.ResumeLayout(false);
            gb_measure.PerformLayout();
            gb_statistics.ResumeLayout(false);
            gb_statistics.PerformLayout();
            gb_samples.ResumeLayout(false);
            gb_canparam.ResumeLayout(false);
            gb_canparam.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsm_setting;
        private System.Windows.Forms.ToolStripMenuItem tsm_othersetting;
        private System.Windows.Forms.ToolStripMenuItem tsm_saveuser;
        private System.Windows.Forms.ToolStripMenuItem tsm_restoreuser;
        private System.Windows.Forms.ToolStripMenuItem tsm_savefactory;
        private System.Windows.Forms.ToolStripMenuItem tsm_restorefactory;
        private System.Windows.Forms.ToolStripMenuItem tsm_guiderail;
        private System.Windows.Forms.GroupBox gb_sensorinfo;
        private System.Windows.Forms.Label lb_uuid;
        private System.Windows.Forms.TextBox tb_uuid;
        private System.Windows.Forms.Label lb_version;
        private System.Windows.Forms.TextBox tb_version;
        private System.Windows.Forms.Panel pn_caninfo;
        private System.Windows.Forms.Label lb_sensorid;
        private System.Windows.Forms.TextBox tb_sensorid;
        private System.Windows.Forms.Label lb_frametype;
        private System.Windows.Forms.TextBox tb_frametype;
        private System.Windows.Forms.Label lb_frameid;
        private System.Windows.Forms.TextBox tb_frameid;
        private System.Windows.Forms.GroupBox gb_measure;
        private System.Windows.Forms.RadioButton rb_single;
        private System.Windows.Forms.RadioButton rb_continuous;
        private System.Windows.Forms.Button bt_start;
        private System.Windows.Forms.Label lb_distance;
        private System.Windows.Forms.TextBox tb_distance;
        private System.Windows.Forms.Label lb_intensity;
        private System.Windows.Forms.TextBox tb_intensity;
        private System.Windows.Forms.Label lb_ambient;
        private System.Windows.Forms.TextBox tb_ambient;
        private System.Windows.Forms.Label lb_accuracy;
        private System.Windows.Forms.TextBox tb_accuracy;
        private System.Windows.Forms.GroupBox gb_statistics;
        private System.Windows.Forms.Label lb_count;
        private System.Windows.Forms.TextBox tb_count;
        private System.Windows.Forms.Label lb_max;
        private System.Windows.Forms.TextBox tb_max;
        private System.Windows.Forms.Label lb_min;
        private System.Windows.Forms.TextBox tb_min;
        private System.Windows.Forms.Label lb_average;
        private System.Windows.Forms.TextBox tb_average;
        private System.Windows.Forms.Label lb_stddev;
        private System.Windows.Forms.TextBox tb_stddev;
        private System.Windows.Forms.GroupBox gb_samples;
        private System.Windows.Forms.ListBox lb_samples;
        private System.Windows.Forms.GroupBox gb_canparam;
        private System.Windows.Forms.Button bt_readcanparam;
        private System.Windows.Forms.Label lb_canframetype;
        private System.Windows.Forms.ComboBox cb_canframetype;
        private System.Windows.Forms.Button bt_setcanframetype;
        private System.Windows.Forms.Label lb_canframeid;
        private System.Windows.Forms.TextBox tb_canframeid;
        private System.Windows.Forms.Button bt_setcanframeid;
        private System.Windows.Forms.Label lb_terminalres;
        private System.Windows.Forms.CheckBox ck_terminalres;
        private System.Windows.Forms.Button bt_setterminalres;
        private System.Windows.Forms.Label lb_startsample;
        private System.Windows.Forms.CheckBox ck_startsample;
        private System.Windows.Forms.Button bt_setstartsample;
        private System.Windows.Forms.Label lb_preheat;
        private System.Windows.Forms.TextBox tb_preheat;
        private System.Windows.Forms.Button bt_setpreheat;
        private System.Windows.Forms.Label lb_timeout;
        private System.Windows.Forms.TextBox tb_timeout;
        private System.Windows.Forms.Button bt_settimeout;
        private System.Windows.Forms.Label lb_freqdiv;
        private System.Windows.Forms.TextBox tb_freqdiv;
        private System.Windows.Forms.Button bt_setfreqdiv;
        private System.Windows.Forms.Label lb_cansensorid;
        private System.Windows.Forms.TextBox tb_cansensorid;
        private System.Windows.Forms.Button bt_setcansensorid;
        private System.Windows.Forms.Button bt_restorecanfactory;
    }
}
