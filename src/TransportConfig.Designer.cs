namespace CyvoVia
{
    partial class TransportConfig
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gb_connectparam = new System.Windows.Forms.GroupBox();
            this.cb_baudrate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rdb_can = new System.Windows.Forms.RadioButton();
            this.rdb_uart = new System.Windows.Forms.RadioButton();
            this.btn_scan_port = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_stdid = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cb_port = new System.Windows.Forms.ComboBox();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.bt_autoscan = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsm_AdvancedFUN = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_NonLinearRevise = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_About = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_Language = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_Chinese = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_English = new System.Windows.Forms.ToolStripMenuItem();
            this.gb_connectparam.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_connectparam
            // 
            this.gb_connectparam.Controls.Add(this.cb_baudrate);
            this.gb_connectparam.Controls.Add(this.label3);
            this.gb_connectparam.Controls.Add(this.rdb_can);
            this.gb_connectparam.Controls.Add(this.rdb_uart);
            this.gb_connectparam.Controls.Add(this.btn_scan_port);
            this.gb_connectparam.Controls.Add(this.label2);
            this.gb_connectparam.Controls.Add(this.tb_stdid);
            this.gb_connectparam.Controls.Add(this.label1);
            this.gb_connectparam.Controls.Add(this.cb_port);
            this.gb_connectparam.Location = new System.Drawing.Point(31, 42);
            this.gb_connectparam.Name = "gb_connectparam";
            this.gb_connectparam.Size = new System.Drawing.Size(393, 202);
            this.gb_connectparam.TabIndex = 11;
            this.gb_connectparam.TabStop = false;
            this.gb_connectparam.Text = "连接参数配置";
            // 
            // cb_baudrate
            // 
            this.cb_baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_baudrate.FormattingEnabled = true;
            this.cb_baudrate.Location = new System.Drawing.Point(178, 78);
            this.cb_baudrate.Name = "cb_baudrate";
            this.cb_baudrate.Size = new System.Drawing.Size(83, 20);
            this.cb_baudrate.TabIndex = 18;
            this.cb_baudrate.DropDown += new System.EventHandler(this.cb_baudrate_DropDown);
            this.cb_baudrate.DropDownClosed += new System.EventHandler(this.cb_baudrate_DropDownClosed);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(29, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 17;
            this.label3.Text = "波特率：";
            // 
            // rdb_can
            // 
            this.rdb_can.AutoSize = true;
            this.rdb_can.Location = new System.Drawing.Point(245, 163);
            this.rdb_can.Name = "rdb_can";
            this.rdb_can.Size = new System.Drawing.Size(41, 16);
            this.rdb_can.TabIndex = 15;
            this.rdb_can.Text = "CAN";
            this.rdb_can.UseVisualStyleBackColor = true;
            this.rdb_can.CheckedChanged += new System.EventHandler(this.rdb_can_CheckedChanged);
            // 
            // rdb_uart
            // 
            this.rdb_uart.AutoSize = true;
            this.rdb_uart.Checked = true;
            this.rdb_uart.Location = new System.Drawing.Point(109, 163);
            this.rdb_uart.Name = "rdb_uart";
            this.rdb_uart.Size = new System.Drawing.Size(47, 16);
            this.rdb_uart.TabIndex = 14;
            this.rdb_uart.TabStop = true;
            this.rdb_uart.Text = "UART";
            this.rdb_uart.UseVisualStyleBackColor = true;
            this.rdb_uart.CheckedChanged += new System.EventHandler(this.rdb_uart_CheckedChanged);
            // 
            // btn_scan_port
            // 
            this.btn_scan_port.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btn_scan_port.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_scan_port.Location = new System.Drawing.Point(283, 34);
            this.btn_scan_port.Name = "btn_scan_port";
            this.btn_scan_port.Size = new System.Drawing.Size(75, 20);
            this.btn_scan_port.TabIndex = 13;
            this.btn_scan_port.Text = "扫描端口";
            this.btn_scan_port.UseVisualStyleBackColor = false;
            this.btn_scan_port.Click += new System.EventHandler(this.btn_scan_port_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 126);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(137, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "标准帧ID（十六进制）：";
            // 
            // tb_stdid
            // 
            this.tb_stdid.Enabled = false;
            this.tb_stdid.Location = new System.Drawing.Point(178, 122);
            this.tb_stdid.Name = "tb_stdid";
            this.tb_stdid.Size = new System.Drawing.Size(83, 21);
            this.tb_stdid.TabIndex = 2;
            this.tb_stdid.Text = "0x731";
            this.tb_stdid.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "端口号：";
            // 
            // cb_port
            // 
            this.cb_port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_port.FormattingEnabled = true;
            this.cb_port.Location = new System.Drawing.Point(178, 35);
            this.cb_port.Name = "cb_port";
            this.cb_port.Size = new System.Drawing.Size(83, 20);
            this.cb_port.TabIndex = 1;
            this.cb_port.DropDown += new System.EventHandler(this.cb_port_DropDown);
            this.cb_port.DropDownClosed += new System.EventHandler(this.cb_port_DropDownClosed);
            // 
            // btn_confirm
            // 
            this.btn_confirm.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.btn_confirm.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_confirm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_confirm.Location = new System.Drawing.Point(276, 255);
            this.btn_confirm.Name = "btn_confirm";
            this.btn_confirm.Size = new System.Drawing.Size(75, 30);
            this.btn_confirm.TabIndex = 12;
            this.btn_confirm.Text = "连接";
            this.btn_confirm.UseVisualStyleBackColor = false;
            this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);
            // 
            // bt_autoscan
            // 
            this.bt_autoscan.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.bt_autoscan.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bt_autoscan.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_autoscan.Location = new System.Drawing.Point(95, 255);
            this.bt_autoscan.Name = "bt_autoscan";
            this.bt_autoscan.Size = new System.Drawing.Size(92, 30);
            this.bt_autoscan.TabIndex = 13;
            this.bt_autoscan.Text = "自动连接";
            this.bt_autoscan.UseVisualStyleBackColor = false;
            this.bt_autoscan.Click += new System.EventHandler(this.bt_autoscan_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsm_AdvancedFUN,
            this.tsm_Language});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(455, 25);
            this.menuStrip1.TabIndex = 15;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // tsm_AdvancedFUN
            // 
            this.tsm_AdvancedFUN.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsm_NonLinearRevise,
            this.tsm_About});
            this.tsm_AdvancedFUN.Name = "tsm_AdvancedFUN";
            this.tsm_AdvancedFUN.Size = new System.Drawing.Size(68, 21);
            this.tsm_AdvancedFUN.Text = "高级功能";
            // 
            // tsm_NonLinearRevise
            // 
            this.tsm_NonLinearRevise.Name = "tsm_NonLinearRevise";
            this.tsm_NonLinearRevise.Size = new System.Drawing.Size(180, 22);
            this.tsm_NonLinearRevise.Text = "非线性误差校正";
            this.tsm_NonLinearRevise.Visible = false;
            this.tsm_NonLinearRevise.Click += new System.EventHandler(this.tsm_NonLinearRevise_Click);
            // 
            // tsm_About
            // 
            this.tsm_About.Name = "tsm_About";
            this.tsm_About.Size = new System.Drawing.Size(180, 22);
            this.tsm_About.Text = "关于";
            this.tsm_About.Click += new System.EventHandler(this.tsm_About_Click);
            // 
            // tsm_Language
            // 
            this.tsm_Language.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsm_Chinese,
            this.tsm_English});
            this.tsm_Language.Name = "tsm_Language";
            this.tsm_Language.Size = new System.Drawing.Size(77, 21);
            this.tsm_Language.Text = "Language";
            // 
            // tsm_Chinese
            // 
            this.tsm_Chinese.Name = "tsm_Chinese";
            this.tsm_Chinese.Size = new System.Drawing.Size(117, 22);
            this.tsm_Chinese.Text = "中文";
            this.tsm_Chinese.Click += new System.EventHandler(this.tsm_Chinese_Click);
            // 
            // tsm_English
            // 
            this.tsm_English.Name = "tsm_English";
            this.tsm_English.Size = new System.Drawing.Size(117, 22);
            this.tsm_English.Text = "English";
            this.tsm_English.Click += new System.EventHandler(this.tsm_English_Click);
            // 
            // TransportConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(455, 300);
            this.Controls.Add(this.bt_autoscan);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.gb_connectparam);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "TransportConfig";
            this.Load += new System.EventHandler(this.TransportConfig_Load);
            this.gb_connectparam.ResumeLayout(false);
            this.gb_connectparam.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox gb_connectparam;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_stdid;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cb_port;
        private System.Windows.Forms.Button btn_confirm;
        private System.Windows.Forms.Button btn_scan_port;
        private System.Windows.Forms.RadioButton rdb_can;
        private System.Windows.Forms.RadioButton rdb_uart;
        private System.Windows.Forms.Button bt_autoscan;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cb_baudrate;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsm_AdvancedFUN;
        private System.Windows.Forms.ToolStripMenuItem tsm_NonLinearRevise;
        private System.Windows.Forms.ToolStripMenuItem tsm_About;
        private System.Windows.Forms.ToolStripMenuItem tsm_Language;
        private System.Windows.Forms.ToolStripMenuItem tsm_Chinese;
        private System.Windows.Forms.ToolStripMenuItem tsm_English;
    }
}
