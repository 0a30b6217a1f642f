using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoVia
{
    partial class GuideRailControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuideRailControl));
            this.gb_motoconnectparam = new System.Windows.Forms.GroupBox();
            this.cb_motobaudrate = new System.Windows.Forms.ComboBox();
            this.label50 = new System.Windows.Forms.Label();
            this.cb_motoport = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.bt_motoautoconnect = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_currentpos = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lb_motostate = new System.Windows.Forms.Label();
            this.rdb_rundown = new System.Windows.Forms.RadioButton();
            this.rdb_runup = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.bt_steprun = new System.Windows.Forms.Button();
            this.bt_motostop = new System.Windows.Forms.Button();
            this.bt_motoreset = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.tb_distep = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.connectstatus_timer = new System.Windows.Forms.Timer(this.components);
            this.heartbeat_timer = new System.Windows.Forms.Timer(this.components);
            this.gb_motoconnectparam.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_motoconnectparam
            // 
            this.gb_motoconnectparam.Controls.Add(this.cb_motobaudrate);
            this.gb_motoconnectparam.Controls.Add(this.label50);
            this.gb_motoconnectparam.Controls.Add(this.cb_motoport);
            this.gb_motoconnectparam.Controls.Add(this.label5);
            this.gb_motoconnectparam.Controls.Add(this.bt_motoautoconnect);
            this.gb_motoconnectparam.Location = new System.Drawing.Point(12, 50);
            this.gb_motoconnectparam.Name = "gb_motoconnectparam";
            this.gb_motoconnectparam.Size = new System.Drawing.Size(277, 119);
            this.gb_motoconnectparam.TabIndex = 2;
            this.gb_motoconnectparam.TabStop = false;
            this.gb_motoconnectparam.Text = "电机参数";
            // 
            // cb_motobaudrate
            // 
            this.cb_motobaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_motobaudrate.FormattingEnabled = true;
            this.cb_motobaudrate.Items.AddRange(new object[] {
            "115200",
            "921600"});
            this.cb_motobaudrate.Location = new System.Drawing.Point(131, 49);
            this.cb_motobaudrate.Name = "cb_motobaudrate";
            this.cb_motobaudrate.Size = new System.Drawing.Size(102, 20);
            this.cb_motobaudrate.TabIndex = 26;
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(35, 52);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(53, 12);
            this.label50.TabIndex = 25;
            this.label50.Text = "波特率：";
            // 
            // cb_motoport
            // 
            this.cb_motoport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_motoport.FormattingEnabled = true;
            this.cb_motoport.Location = new System.Drawing.Point(131, 24);
            this.cb_motoport.Name = "cb_motoport";
            this.cb_motoport.Size = new System.Drawing.Size(102, 20);
            this.cb_motoport.TabIndex = 10;
            this.cb_motoport.DropDown += new System.EventHandler(this.cb_motoport_DropDown);
            this.cb_motoport.DropDownClosed += new System.EventHandler(this.cb_motoport_DropDownClosed);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(35, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "电机端口：";
            // 
            // bt_motoautoconnect
            // 
            this.bt_motoautoconnect.BackColor = System.Drawing.Color.Red;
            this.bt_motoautoconnect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bt_motoautoconnect.Location = new System.Drawing.Point(131, 75);
            this.bt_motoautoconnect.Name = "bt_motoautoconnect";
            this.bt_motoautoconnect.Size = new System.Drawing.Size(102, 27);
            this.bt_motoautoconnect.TabIndex = 16;
            this.bt_motoautoconnect.Text = "断开连接";
            this.bt_motoautoconnect.UseVisualStyleBackColor = false;
            this.bt_motoautoconnect.Click += new System.EventHandler(this.bt_motoautoconnect_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tb_currentpos);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lb_motostate);
            this.groupBox1.Controls.Add(this.rdb_rundown);
            this.groupBox1.Controls.Add(this.rdb_runup);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.bt_steprun);
            this.groupBox1.Controls.Add(this.bt_motostop);
            this.groupBox1.Controls.Add(this.bt_motoreset);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.tb_distep);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(12, 175);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(277, 185);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "电机控制";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(214, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(21, 14);
            this.label3.TabIndex = 26;
            this.label3.Text = "mm";
            // 
            // tb_currentpos
            // 
            this.tb_currentpos.Location = new System.Drawing.Point(131, 56);
            this.tb_currentpos.MaxLength = 5;
            this.tb_currentpos.Name = "tb_currentpos";
            this.tb_currentpos.Size = new System.Drawing.Size(81, 21);
            this.tb_currentpos.TabIndex = 25;
            this.tb_currentpos.Text = "1000";
            this.tb_currentpos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(35, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 24;
            this.label4.Text = "当前距离：";
            // 
            // lb_motostate
            // 
            this.lb_motostate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_motostate.ForeColor = System.Drawing.Color.Red;
            this.lb_motostate.Location = new System.Drawing.Point(4, 145);
            this.lb_motostate.Name = "lb_motostate";
            this.lb_motostate.Size = new System.Drawing.Size(267, 32);
            this.lb_motostate.TabIndex = 23;
            this.lb_motostate.Text = "电机状态";
            this.lb_motostate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rdb_rundown
            // 
            this.rdb_rundown.AutoSize = true;
            this.rdb_rundown.Location = new System.Drawing.Point(190, 85);
            this.rdb_rundown.Name = "rdb_rundown";
            this.rdb_rundown.Size = new System.Drawing.Size(47, 16);
            this.rdb_rundown.TabIndex = 22;
            this.rdb_rundown.Text = "向后";
            this.rdb_rundown.UseVisualStyleBackColor = true;
            // 
            // rdb_runup
            // 
            this.rdb_runup.AutoSize = true;
            this.rdb_runup.Checked = true;
            this.rdb_runup.Location = new System.Drawing.Point(131, 85);
            this.rdb_runup.Name = "rdb_runup";
            this.rdb_runup.Size = new System.Drawing.Size(47, 16);
            this.rdb_runup.TabIndex = 21;
            this.rdb_runup.TabStop = true;
            this.rdb_runup.Text = "向前";
            this.rdb_runup.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(35, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 20;
            this.label2.Text = "运行方向：";
            // 
            // bt_steprun
            // 
            this.bt_steprun.BackColor = System.Drawing.Color.LimeGreen;
            this.bt_steprun.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bt_steprun.Location = new System.Drawing.Point(37, 111);
            this.bt_steprun.Name = "bt_steprun";
            this.bt_steprun.Size = new System.Drawing.Size(67, 27);
            this.bt_steprun.TabIndex = 19;
            this.bt_steprun.Text = "单步运行";
            this.bt_steprun.UseVisualStyleBackColor = false;
            this.bt_steprun.Click += new System.EventHandler(this.bt_steprun_Click);
            // 
            // bt_motostop
            // 
            this.bt_motostop.BackColor = System.Drawing.Color.Red;
            this.bt_motostop.Enabled = false;
            this.bt_motostop.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bt_motostop.Location = new System.Drawing.Point(181, 111);
            this.bt_motostop.Name = "bt_motostop";
            this.bt_motostop.Size = new System.Drawing.Size(52, 27);
            this.bt_motostop.TabIndex = 18;
            this.bt_motostop.Text = "急停";
            this.bt_motostop.UseVisualStyleBackColor = false;
            this.bt_motostop.Click += new System.EventHandler(this.bt_motostop_Click);
            // 
            // bt_motoreset
            // 
            this.bt_motoreset.BackColor = System.Drawing.Color.Yellow;
            this.bt_motoreset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bt_motoreset.Location = new System.Drawing.Point(117, 111);
            this.bt_motoreset.Name = "bt_motoreset";
            this.bt_motoreset.Size = new System.Drawing.Size(52, 27);
            this.bt_motoreset.TabIndex = 17;
            this.bt_motoreset.Text = "复位";
            this.bt_motoreset.UseVisualStyleBackColor = false;
            this.bt_motoreset.Click += new System.EventHandler(this.bt_motoreset_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label11.Location = new System.Drawing.Point(214, 30);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(21, 14);
            this.label11.TabIndex = 15;
            this.label11.Text = "cm";
            // 
            // tb_distep
            // 
            this.tb_distep.Location = new System.Drawing.Point(131, 28);
            this.tb_distep.MaxLength = 3;
            this.tb_distep.Name = "tb_distep";
            this.tb_distep.Size = new System.Drawing.Size(81, 21);
            this.tb_distep.TabIndex = 13;
            this.tb_distep.Text = "10";
            this.tb_distep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(35, 31);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(65, 12);
            this.label13.TabIndex = 12;
            this.label13.Text = "单步位移：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(86, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 19);
            this.label1.TabIndex = 4;
            this.label1.Text = "导轨控制界面";
            // 
            // connectstatus_timer
            // 
            this.connectstatus_timer.Interval = 1000;
            this.connectstatus_timer.Tick += new System.EventHandler(this.connectstatus_timer_Tick);
            // 
            // heartbeat_timer
            // 
            this.heartbeat_timer.Interval = 500;
            this.heartbeat_timer.Tick += new System.EventHandler(this.heartbeat_timer_Tick);
            // 
            // GuideRailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(302, 372);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gb_motoconnectparam);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "GuideRailControl";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GuideRailControl_FormClosing);
            this.Load += new System.EventHandler(this.GuideRailControl_Load);
            this.gb_motoconnectparam.ResumeLayout(false);
            this.gb_motoconnectparam.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.GroupBox gb_motoconnectparam;
        private System.Windows.Forms.ComboBox cb_motobaudrate;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.ComboBox cb_motoport;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bt_motostop;
        private System.Windows.Forms.Button bt_motoreset;
        private System.Windows.Forms.Button bt_motoautoconnect;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tb_distep;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bt_steprun;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdb_rundown;
        private System.Windows.Forms.RadioButton rdb_runup;
        private System.Windows.Forms.Label lb_motostate;
        private System.Windows.Forms.Timer connectstatus_timer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tb_currentpos;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Timer heartbeat_timer;
    }
}
