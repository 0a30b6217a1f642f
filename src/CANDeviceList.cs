/*
 * A dialog that lists the sensors found on the CAN bus and lets the user pick one. On load it
 * takes the shared CAN device object from SharedObjects, connects, searches the bus, fills the
 * list view, and highlights the row matching the current selection. Clicking rows updates a
 * working copy of the selection. Confirm writes the chosen row into the device object's selection
 * unless another row shows the same sensor ID. Every close disconnects and raises TransfEvent,
 * with true only after a successful Confirm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static CyvoVia.Tof16xcan_device_class;

namespace CyvoVia
{
    public class CANDeviceList : Form
    {
        /// <summary>
        /// Working copy of the chosen sensor, taken from the device object on load and updated on
        /// each row click; refresh and rejected confirms use it to re-highlight a row.
        /// </summary>
        private CANBUSDeviceInfoTypeDef Select_sensor_device_info_temp;

        private ListView lv_devicelist;
        private Label label1;
        private Button bt_confirm;
        private SharedObjects global = SharedObjects.getInstance();
        private ColumnHeader ch_num;
        private ColumnHeader ch_sensorid;
        private ColumnHeader ch_frametype;
        private ColumnHeader ch_frameid;
        private Button bt_refresh;
        /// <summary>
        /// Set only when Confirm succeeds; FormClosing reads it to choose the value passed to
        /// TransfEvent.
        /// </summary>
        public bool is_click_confirm = false;

        /// <summary>
        /// Replaced in the Load handler by global.candevObj, so every call below acts on the
        /// application-wide CAN object.
        /// </summary>
        private Tof16xcan_device_class candevObj = new Tof16xcan_device_class("");

        private IContainer components = null;

        public CANDeviceList()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Column indexes 0 to 3 must stay in the order the columns are added in
        /// InitializeComponent.
        /// </summary>
        public void CANParamsInitLanguage()
        {
            global.changeLanguage(global.Language);
            this.Text = global.getLocalizationString("KEY_CANDEVICELIST_TITLE");
            label1.Text = global.getLocalizationString("KEY_CANDEVICELIST_LB_NOTE");
            bt_refresh.Text = global.getLocalizationString("KEY_CANDEVICELIST_BT_REFRESH");
            bt_confirm.Text = global.getLocalizationString("KEY_CANDEVICELIST_BT_COMFIRM");
            lv_devicelist.Columns[0].Text = global.getLocalizationString("KEY_CANDEVICELIST_LV_COLUMNS_NUMBER");
            lv_devicelist.Columns[1].Text = global.getLocalizationString("KEY_CANDEVICELIST_LV_COLUMNS_SENSORID");
            lv_devicelist.Columns[2].Text = global.getLocalizationString("KEY_CANDEVICELIST_LV_COLUMNS_FRAMETYPE");
            lv_devicelist.Columns[3].Text = global.getLocalizationString("KEY_CANDEVICELIST_LV_COLUMNS_FRAMEID");
        }

        private void CANDeviceList_Load(object sender, EventArgs e)
        {
            CANParamsInitLanguage();
            candevObj = global.candevObj;

            Select_sensor_device_info_temp = candevObj.Select_sensor_device_info;

            // On a failed connect the user is told and the form closes at once; FormClosing still
            // runs, so it disconnects and reports false.
            if (candevObj.CAN_Try_Connect())
            {
                refresh_fun(candevObj.Select_sensor_device_info);
            }
            else
            {
                MessageBox.Show(global.getLocalizationString("KEY_CANDEVICELIST_NOTE1"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);

                this.Hide();
                this.Close();
            }
        }
        private void CANDeviceList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the failed-connect path in Load.
            candevObj.CAN_Disconnect();
            if (is_click_confirm)
            {
                TransfEvent(true);

            }
            else
            {
                TransfEvent(false);
            }

        }

        private void refresh_fun(CANBUSDeviceInfoTypeDef sensor_info_temp)
        {
            //搜索CAN总线上的传感器
            int num = candevObj.Search_CAN_Connect_Sensor();
            // When the search finds no sensor, sampling is started again and the list stays empty.
            if (num == 0)
            {
                candevObj.Start_All_Sample();
            }
            //将传感器信息放入改变listview
            for (int i = 0; i < num; i++)
            {
                // IDs are shown as lowercase hex with a 0x prefix, which Convert with base 16
                // accepts when parsing them back. For example, frame ID 0x123 is shown as
                // 0x00000123 for an extended frame and as 0x123 otherwise.
                listview_add_item(("0x" + candevObj.Select_sensor_device_list_info[i].sensor_id.ToString("x")),
                    candevObj.CANFrameTypeDefToString(candevObj.Select_sensor_device_list_info[i].frame_type, global.Language),
                    ("0x" + candevObj.Select_sensor_device_list_info[i].frame_id.ToString((candevObj.Select_sensor_device_list_info[i].frame_type == CANFrameTypeDef.EXTEND_FRAME) ?
                    "x8" : "x3")));
            }

            // Sets the last column to 113 pixels for up to 11 rows and to 96 pixels from 12 rows
            // on.
            if (lv_devicelist.Items.Count <= 11)
            {
                lv_devicelist.Columns[3].Width = 96 + 17;
            }
            else
            {
                lv_devicelist.Columns[3].Width = 96;
            }

            ShowSelectedSensor_fun(sensor_info_temp);
        }

        //选中搜索到的传感器信息，在本地listview上出现
        private void ShowSelectedSensor_fun(CANBUSDeviceInfoTypeDef sensor_info_temp)
        {
            // With an empty list, Items[0] throws here and the exception is swallowed, so nothing
            // gets selected.
            try
            {

                lv_devicelist.Select();
                int now_select_sensor_pos = listview_select_item(sensor_info_temp);
                lv_devicelist.Items[now_select_sensor_pos].Selected = true;
                lv_devicelist.EnsureVisible(now_select_sensor_pos);
            }
            catch { }
        }

        //向搜索的listview添加一行数据
        private void listview_add_item(string sensor_id, string frame_type, string frame_id)
        {
            // The first column holds the 1-based row number as text; Confirm subtracts 1 from it
            // to get the row index.
            var newItem = lv_devicelist.Items.Add(lv_devicelist.Items.Count + 1 + "");
            newItem.Font = new Font("宋体", 10f, FontStyle.Regular);

            newItem.SubItems.Add(sensor_id);
            newItem.SubItems.Add(frame_type);
            newItem.SubItems.Add(frame_id);
        }
        //根据传入的CANBUSDeviceInfoTypeDef结构体变量，搜索listview上等同的item
        private int listview_select_item(CANBUSDeviceInfoTypeDef sensor_info_temp)
        {
            // Parses each row's three columns back and compares them with the given sensor. Rows
            // that fail to parse are skipped. When nothing matches, 0 is returned, so the first
            // row is selected just as if it had matched.
            int select_num = 0;
            while (select_num < lv_devicelist.Items.Count)
            {
                try
                {
                    if (Convert.ToByte(lv_devicelist.Items[select_num].SubItems[1].Text, 16) == sensor_info_temp.sensor_id
                        && candevObj.StringToCANFrameTypeDef
                        (lv_devicelist.Items[select_num].SubItems[2].Text, global.Language) == sensor_info_temp.frame_type
                        && Convert.ToUInt32(lv_devicelist.Items[select_num].SubItems[3].Text, 16) == sensor_info_temp.frame_id)
                    {
                        break;
                    }
                }
                catch { }
                select_num++;
            }
            return (select_num == lv_devicelist.Items.Count) ? 0 : select_num;
        }
        //锁定列表头宽度
        private void lv_devicelist_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Cancels every resize, so the column widths stay as code sets them.
            e.NewWidth = lv_devicelist.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }
        //按下“刷新”按钮
        private void bt_refresh_Click(object sender, EventArgs e)
        {
            // The list is cleared first, so it stays empty if stopping the sampling fails. A
            // successful search then re-highlights the row the user last clicked.
            lv_devicelist.Items.Clear();
            if (candevObj.Stop_All_Sample())
            {
                refresh_fun(Select_sensor_device_info_temp);
            }
            else
            {
                MessageBox.Show(global.getLocalizationString("KEY_CANDEVICELIST_NOTE2"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
        }
        //按下“确定”按钮
        private void bt_confirm_Click(object sender, EventArgs e)
        {
            if (lv_devicelist.Items.Count == 0)
            {
                MessageBox.Show(global.getLocalizationString("KEY_CANDEVICELIST_NOTE3"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                ShowSelectedSensor_fun(Select_sensor_device_info_temp);
                return;
            }
            else
            {
                int senser_num = 0;
                // Kept to put back if the chosen sensor is refused below.
                CANBUSDeviceInfoTypeDef selected = candevObj.Select_sensor_device_info;
                try
                {
                    // If no row is selected, SelectedItems[0] throws and the catch shows the
                    // message. The device's selection is written field by field before the
                    // duplicate check below, which is why it may need restoring.
                    senser_num = Convert.ToInt32(lv_devicelist.SelectedItems[0].SubItems[0].Text);

                    candevObj.Select_sensor_device_info.sensor_id = Convert.ToByte(lv_devicelist.SelectedItems[0].SubItems[1].Text, 16);
                    candevObj.Select_sensor_device_info.frame_type = candevObj.StringToCANFrameTypeDef(lv_devicelist.SelectedItems[0].SubItems[2].Text, global.Language);
                    candevObj.Select_sensor_device_info.frame_id = Convert.ToUInt32(lv_devicelist.SelectedItems[0].SubItems[3].Text, 16);
                }
                catch
                {

                    MessageBox.Show(global.getLocalizationString("KEY_CANDEVICELIST_NOTE3"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                    ShowSelectedSensor_fun(Select_sensor_device_info_temp);
                    return;
                }


                // A confirm is refused when any other row has the same sensor ID text, whatever
                // its frame type or frame ID.
                if (IsHasSameSensorID(senser_num - 1))
                {
                    candevObj.Select_sensor_device_info = selected;
                    MessageBox.Show(global.getLocalizationString("KEY_CANDEVICELIST_NOTE4"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                    ShowSelectedSensor_fun(Select_sensor_device_info_temp);
                    return;
                }
            }
            is_click_confirm = true;
            this.Hide();
            Close();
        }

        /// <summary>
        /// Compares the sensor ID column of row pos with every other row. If the loop finishes with
        /// i equal to Count, there is no duplicate. For example, with rows 0x1, 0x2 and 0x1 and pos
        /// 0, the loop breaks at i = 2 and the method returns true. An out-of-range pos throws and
        /// returns false.
        /// </summary>
        private bool IsHasSameSensorID(int pos)
        {
            int i = 0;
            try
            {
                for (i = 0; i < lv_devicelist.Items.Count; i++)
                {
                    if (i != pos)
                    {
                        if (lv_devicelist.Items[pos].SubItems[1].Text == lv_devicelist.Items[i].SubItems[1].Text)
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return (i == lv_devicelist.Items.Count) ? false : true;
        }
        //选择Listview控件时响应的事件
        private void lv_devicelist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // WinForms also raises this event when the selection is cleared. SelectedItems[0] then
            // throws, and the working copy keeps its last values.
            try
            {
                Select_sensor_device_info_temp.sensor_id = Convert.ToByte(lv_devicelist.SelectedItems[0].SubItems[1].Text, 16);
                Select_sensor_device_info_temp.frame_type = candevObj.StringToCANFrameTypeDef(lv_devicelist.SelectedItems[0].SubItems[2].Text, global.Language);
                Select_sensor_device_info_temp.frame_id = Convert.ToUInt32(lv_devicelist.SelectedItems[0].SubItems[3].Text, 16);
            }
            catch
            { }
        }

        public delegate void TransfDelegate(bool value);
        /// <summary>
        /// Raised from FormClosing with the outcome of Confirm; subscribers should attach before
        /// the form closes.
        /// </summary>
        public event TransfDelegate TransfEvent;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header and label texts set here are replaced by the localized strings in
        /// CANParamsInitLanguage when the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.lv_devicelist = new ListView();
            this.ch_num = new ColumnHeader();
            this.ch_sensorid = new ColumnHeader();
            this.ch_frametype = new ColumnHeader();
            this.ch_frameid = new ColumnHeader();
            this.label1 = new Label();
            this.bt_confirm = new Button();
            this.bt_refresh = new Button();
            this.SuspendLayout();
            // 
            // lv_devicelist
            // 
            this.lv_devicelist.BackColor = SystemColors.Window;
            this.lv_devicelist.Columns.AddRange(new ColumnHeader[] {
            this.ch_num,
            this.ch_sensorid,
            this.ch_frametype,
            this.ch_frameid});
            this.lv_devicelist.Font = new Font("宋体", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lv_devicelist.FullRowSelect = true;
            this.lv_devicelist.GridLines = true;
            this.lv_devicelist.Location = new Point(12, 32);
            this.lv_devicelist.MultiSelect = false;
            this.lv_devicelist.Name = "lv_devicelist";
            this.lv_devicelist.Size = new Size(359, 226);
            this.lv_devicelist.TabIndex = 0;
            this.lv_devicelist.UseCompatibleStateImageBehavior = false;
            this.lv_devicelist.View = View.Details;
            this.lv_devicelist.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.lv_devicelist_ColumnWidthChanging);
            this.lv_devicelist.SelectedIndexChanged += new EventHandler(this.lv_devicelist_SelectedIndexChanged);
            // 
            // ch_num
            // 
            this.ch_num.Text = "序号";
            this.ch_num.Width = 48;
            // 
            // ch_sensorid
            // 
            this.ch_sensorid.Text = "传感器ID";
            this.ch_sensorid.Width = 84;
            // 
            // ch_frametype
            // 
            this.ch_frametype.Text = "帧类型";
            this.ch_frametype.Width = 110;
            // 
            // ch_frameid
            // 
            this.ch_frameid.Text = "数据帧ID";
            this.ch_frameid.Width = 113;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(161, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "请选择一个传感器连接：";
            // 
            // bt_confirm
            // 
            this.bt_confirm.BackColor = SystemColors.ActiveCaption;
            this.bt_confirm.FlatStyle = FlatStyle.Popup;
            this.bt_confirm.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.bt_confirm.Location = new Point(237, 264);
            this.bt_confirm.Name = "bt_confirm";
            this.bt_confirm.Size = new Size(75, 27);
            this.bt_confirm.TabIndex = 2;
            this.bt_confirm.Text = "确定";
            this.bt_confirm.UseVisualStyleBackColor = false;
            this.bt_confirm.Click += new EventHandler(this.bt_confirm_Click);
            // 
            // bt_refresh
            // 
            this.bt_refresh.BackColor = SystemColors.ActiveCaption;
            this.bt_refresh.FlatStyle = FlatStyle.Popup;
            this.bt_refresh.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.bt_refresh.Location = new Point(67, 264);
            this.bt_refresh.Name = "bt_refresh";
            this.bt_refresh.Size = new Size(75, 27);
            this.bt_refresh.TabIndex = 3;
            this.bt_refresh.Text = "刷新";
            this.bt_refresh.UseVisualStyleBackColor = false;
            this.bt_refresh.Click += new EventHandler(this.bt_refresh_Click);
            // 
            // CANDeviceList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(382, 300);
            this.Controls.Add(this.bt_refresh);
            this.Controls.Add(this.bt_confirm);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lv_devicelist);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "CANDeviceList";
            this.Text = "此CAN总线上传感器列表";
            this.FormClosing += new FormClosingEventHandler(this.CANDeviceList_FormClosing);
            this.Load += new EventHandler(this.CANDeviceList_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
