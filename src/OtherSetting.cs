/*
 * A settings dialog that reads a sensor's miscellaneous parameters over either a UART or a CAN
 * link and writes individual values back one at a time. On load it picks the live device object
 * from the shared state, hides the write controls for some fields from non-superusers, fills the
 * text boxes from the device and then applies localized captions. Each "set" handler parses one
 * text box, calls the matching setter on whichever link global.isuartObj selects, and reports
 * success, device failure or bad input in a message box. The "get" button re-reads every field.
 */
using System;
using System.Windows.Forms;

namespace CyvoVia
{
    public partial class OtherSetting : Form
    {
        /// <summary>
        /// Shared application state: the transport choice, the connected device objects, the user's
        /// privilege and the localization lookup all come from here.
        /// </summary>
        private SharedObjects global = SharedObjects.getInstance();

        /// <summary>
        /// Both device fields start as locally built objects and only the one matching
        /// global.isuartObj is replaced in OtherSetting_Load. Every handler re-reads the same flag,
        /// so the code relies on it not changing while the form is open; otherwise a handler would
        /// talk to the unreplaced local object.
        /// </summary>
        private Tof16xcan_device_class candevObj = new Tof16xcan_device_class("");
        private Tof16xuart_device_Class uartdevObj = new Tof16xuart_device_Class("");
        /// <summary>
        /// The designer defaults (for example -13, 0.1019, -7.9, 50000) stay visible only if the
        /// device read in OtherSetting_Load fails.
        /// </summary>
        public OtherSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form first loads: it binds the device, applies the privilege limits,
        /// reads the device, then localizes.
        /// </summary>
        private void OtherSetting_Load(object sender, EventArgs e)
        {
            // Only one of the two device fields is taken from the shared state, and the other
            // keeps its placeholder.
            if (global.isuartObj) 
            {
                uartdevObj = global.uartdevObj;
            }
            else
            {
                candevObj = global.candevObj;
            }
            // For non-superusers the three fields below stay readable but can't be edited or
            // written. Their "set" buttons are hidden rather than disabled, so their click
            // handlers can't be reached.
            if (!global.isSuperuser)
            {
                tb_afetempoffset.Enabled = false;
                bt_afetempoffset.Visible = false;
                tb_tempp1.Enabled = false;
                bt_tempp1.Visible = false;
                tb_tempp2.Enabled = false;
                bt_tempp2.Visible = false;
            }
            // The result is ignored here, so a failed read on load shows no message and leaves the
            // designer defaults in the boxes.
            Get_Other_Param();
            // Localization runs after the device read and sets only captions, so it doesn't
            // overwrite any values read from the device.
            OtherSettingInitLanguage();
        }

        /// <summary>
        /// Public, so it can be called again to relabel an open form. The unit labels (label13,
        /// label14) and the value boxes keep their designer text.
        /// </summary>
        public void OtherSettingInitLanguage()
        {
            // Selects the current language first so that every getLocalizationString call below
            // returns strings for it.
            global.changeLanguage(global.Language);

            this.Text = global.getLocalizationString("KEY_OTHERSET_TITLE");
            this.groupBox1.Text = global.getLocalizationString("KEY_OTHERSET_GB_OTHER_SET");
            this.label1.Text = global.getLocalizationString("KEY_OTHERSET_LB_DISTANCE_COMPENSATION");
            this.bt_distanceoffset.Text = global.getLocalizationString("KEY_OTHERSET_BT_DISTANCE_COMPENSATION_SET");
            this.label2.Text = global.getLocalizationString("KEY_OTHERSET_LB_AFE_TEMP_BASE");
            this.label3.Text = global.getLocalizationString("KEY_OTHERSET_LB_AFE_TEMP_OFFSET");
            this.bt_afetempoffset.Text = global.getLocalizationString("KEY_OTHERSET_BT_AFE_TEMP_OFFSET_SET");
            this.label4.Text = global.getLocalizationString("KEY_OTHERSET_LB_AFE_TEMP");
            this.label5.Text = global.getLocalizationString("KEY_OTHERSET_LB_FILTER_SENSITIVITY");
            this.bt_sensitivity.Text = global.getLocalizationString("KEY_OTHERSET_BT_FILTER_SENSITIVITY_SET");
            this.label6.Text = global.getLocalizationString("KEY_OTHERSET_LB_INTENSITY_THRESHOLD");
            this.bt_magthre.Text = global.getLocalizationString("KEY_OTHERSET_BT_INTENSITY_THRESHOLD_SET");
            this.label7.Text = global.getLocalizationString("KEY_OTHERSET_LB_DISTANCE_THRESHOLD");
            this.bt_distancethre.Text = global.getLocalizationString("KEY_OTHERSET_BT_DISTANCE_THRESHOLD_SET");
            // Keys ending in COEFFICIENT2 label the tb_tempp1 row and keys ending in COEFFICIENT1
            // label the tb_tempp2 row. Keep that pairing in mind when matching temp_p1 and temp_p2
            // to captions.
            this.label8.Text = global.getLocalizationString("KEY_OTHERSET_LB_TEMP_OFFSET_COEFFICIENT2");
            this.bt_tempp1.Text = global.getLocalizationString("KEY_OTHERSET_BT_TEMP_OFFSET_COEFFICIENT2_SET");
            this.label9.Text = global.getLocalizationString("KEY_OTHERSET_LB_TEMP_OFFSET_COEFFICIENT1");
            this.bt_tempp2.Text = global.getLocalizationString("KEY_OTHERSET_BT_TEMP_OFFSET_COEFFICIENT1_SET");
            this.label10.Text = global.getLocalizationString("KEY_OTHERSET_LB_TEMP_OFFSET_CONSTANT");
            this.label11.Text = global.getLocalizationString("KEY_OTHERSET_LB_PHASE_BASE");
            this.label12.Text = global.getLocalizationString("KEY_OTHERSET_LB_LOAD_CONF_FILE");
            this.rb_profileselenable.Text = global.getLocalizationString("KEY_OTHERSET_RD_LOAD_CONF_FILE_ENABLE");
            this.rb_profileseldisable.Text = global.getLocalizationString("KEY_OTHERSET_RD_LOAD_CONF_FILE_DISABLE");
            this.bt_profilesel.Text = global.getLocalizationString("KEY_OTHERSET_BT_LOAD_CONF_FILE_SET");
            this.bt_getcanotherparam.Text = global.getLocalizationString("KEY_OTHERSET_BT_OTHER_PARAMS_GET");
        }

        /// <summary>
        /// Empty handler that the designer subscribes to panel1.Paint. Removing it also means
        /// removing that subscription in InitializeComponent.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Success is silent and only refreshes the boxes. A failure shows NOTE1 and leaves every
        /// box as it was.
        /// </summary>
        private void bt_getcanotherparam_Click(object sender, EventArgs e)
        {
            if (!Get_Other_Param())
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE1"),global.getLocalizationString("KEY_ALL_NOTE"),MessageBoxButtons.OK);
        }

        /// <summary>
        /// Fills all eleven boxes and the radio pair from one GetMiscParams call and returns
        /// whether that call succeeded. Nothing is written to the form on failure, so the boxes
        /// never show a partial read.
        /// </summary>
        private bool Get_Other_Param()
        {
            bool flag = false;
            Tof16xcan_device_class.SensorMiscParamsTypeDef misc;
            // Gives misc a definite value before the branch, although both branches assign it
            // through the out parameter.
            misc = new Tof16xcan_device_class.SensorMiscParamsTypeDef();
            //define for uart
            if (global.isuartObj)
            {
                if (uartdevObj.GetMiscParams(out misc))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }

            }
            //define for can
            else
            {
                if (candevObj.GetMiscParams(out misc))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            if (flag)
            {
                // ToString uses the current culture, so a decimal value may show a comma
                // separator. The set handlers parse with the same culture, so the text survives a
                // read and write round trip on one machine.
                this.tb_distanceoffset.Text = misc.distamce_offset.ToString();
                this.tb_afetempbase.Text = misc.afe_temp_base.ToString();
                this.tb_afetempoffset.Text = misc.afe_temp_offset.ToString();
                this.tb_afetemp.Text = misc.afe_temp.ToString();
                this.tb_sensitivity.Text = misc.sensitivity.ToString();
                this.tb_magthre.Text = misc.mag_thre.ToString();
                // The distance threshold box is filled from over_range, which is also the value
                // that bt_distancethre_Click writes through SetOverRange.
                this.tb_distancethre.Text = misc.over_range.ToString();
                // temp_p1, temp_p2 and temp_p3 fill tb_tempp1, tb_tempp2 and tb_tempp3 in order.
                // Only the first two have setters on this form.
                this.tb_tempp1.Text = misc.temp_p1.ToString();
                this.tb_tempp2.Text = misc.temp_p2.ToString();
                this.tb_tempp3.Text = misc.temp_p3.ToString();
                this.tb_phasebase.Text = misc.phase_base.ToString();
                // Both radio buttons sit in groupBox1, so checking one unchecks the other and
                // exactly one reflects profile_sel.
                if (misc.profile_sel)
                    this.rb_profileselenable.Checked = true;
                else
                    this.rb_profileseldisable.Checked = true;
            }
            return flag;
        }

        /// <summary>
        /// Writes the distance offset as a signed 16-bit value and shows NOTE2 on success, NOTE3 on
        /// device failure or NOTE4 on any exception.
        /// </summary>
        private void bt_distanceoffset_Click(object sender, EventArgs e)
        {
            bool flag = false;
            try
            {
                // Convert.ToInt16 accepts only whole numbers from -32768 to 32767. "1.5" or an
                // empty box throws FormatException and "40000" throws OverflowException; both go
                // to the catch.
                short tempvalue = Convert.ToInt16(this.tb_distanceoffset.Text);
                //define for uart
                if (global.isuartObj)
                {
                    if (uartdevObj.SetDistanceDeviatCompensat(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }

                }
                //define for can
                else
                {
                    if (candevObj.SetDistanceDeviatCompensat(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE2"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                else
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE3"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
            catch
            {
                // The catch has no exception type, so it also catches any exception thrown by the
                // device call inside the try. That exception gets the same input message as a
                // parse error.
                System.Windows.Forms.MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE4"), global.getLocalizationString("KEY_ALL_NOTE"), System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Writes the AFE temperature offset as a float, reachable only by superusers (see
        /// OtherSetting_Load). It shows NOTE5, NOTE6 or NOTE7.
        /// </summary>
        private void bt_afetempoffset_Click(object sender, EventArgs e)
        {
            bool flag = false;
            try
            {
                // Convert.ToSingle parses with the current culture, so "-13.5" and "-13,5" are
                // read differently depending on the system locale.
                float tempvalue = Convert.ToSingle(this.tb_afetempoffset.Text);
                //define for uart
                if(global.isuartObj)
                {
                    if (uartdevObj.SetTempOffset(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }

                }
                //define for can
                else
                {
                    if (candevObj.SetTempOffset(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE5"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                else
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE6"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE7"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Writes the filter sensitivity as a float and shares the bad-input message NOTE7 with the
        /// AFE offset handler.
        /// </summary>
        private void bt_sensitivity_Click(object sender, EventArgs e)
        {
            bool flag = false;
            try
            {
                float tempvalue = Convert.ToSingle(this.tb_sensitivity.Text);
                //define for uart
                if (global.isuartObj)
                {
                    if (uartdevObj.SetSensorOutFitSensitivity(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }

                }
                //define for can
                else
                {
                    if (candevObj.SetSensorOutFitSensitivity(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE8"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                else
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE9"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE7"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Writes the intensity threshold, the only setter here that checks the range before
        /// sending.
        /// </summary>
        private void bt_magthre_Click(object sender, EventArgs e)
        {
            bool flag = false;
            try
            {
                float tempvalue = Convert.ToSingle(this.tb_magthre.Text);
                // Accepts 0 through 65.535 inclusive: for example 1.6 is sent, while -1 or 70
                // shows NOTE10 and returns without calling the device. The float is widened to
                // double for the comparison.
                if((tempvalue <0)||(tempvalue>65.535))
                {
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE10"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                    return;
                }
                //define for uart
                if (global.isuartObj)
                {
                    if (uartdevObj.SetMagThre(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }

                }
                //define for can
                else
                {
                    if (candevObj.SetMagThre(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE11"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                else
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE12"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE13"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Writes the distance threshold through SetOverRange. Its value is read back from
        /// misc.over_range.
        /// </summary>
        private void bt_distancethre_Click(object sender, EventArgs e)
        {
            bool flag = false;
            try
            {
                // Convert.ToUInt16 accepts 0 to 65535, so the default 50000 passes, while "-1" or
                // "70000" throws OverflowException and a decimal such as "1.5" throws
                // FormatException; both show NOTE16.
                UInt16 tempvalue = Convert.ToUInt16(this.tb_distancethre.Text);
                //define for uart
                if (global.isuartObj)
                {
                    if (uartdevObj.SetOverRange(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }

                }
                //define for can
                else
                {
                    if (candevObj.SetOverRange(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE14"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                else
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE15"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE16"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }    
        }

        /// <summary>
        /// Writes temp_p1 from tb_tempp1, superuser only. Its caption uses the COEFFICIENT2 keys.
        /// </summary>
        private void bt_tempp1_Click(object sender, EventArgs e)
        {
            bool flag = false;
            try
            {
                float tempvalue = Convert.ToSingle(this.tb_tempp1.Text);
                //define for uart
                if (global.isuartObj)
                {
                    if (uartdevObj.SetTempP1(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }

                }
                //define for can
                else
                {
                    if (candevObj.SetTempP1(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE17"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                else
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE18"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE19"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            } 
        }

        /// <summary>
        /// Writes temp_p2 from tb_tempp2, superuser only. Its caption uses the COEFFICIENT1 keys.
        /// </summary>
        private void bt_tempp2_Click(object sender, EventArgs e)
        {
            bool flag = false;
            try
            {
                float tempvalue = Convert.ToSingle(this.tb_tempp2.Text);
                //define for uart
                if (global.isuartObj)
                {
                    if (uartdevObj.SetTempP2(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }

                }
                //define for can
                else
                {
                    if (candevObj.SetTempP2(tempvalue))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE20"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
                else
                    MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE21"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE22"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            } 
        }

        /// <summary>
        /// Sends the radio selection as a boolean. There is no text to parse, so unlike the other
        /// setters this handler has no try/catch, and an exception from the device call is not
        /// caught here.
        /// </summary>
        private void bt_profilesel_Click(object sender, EventArgs e)
        {
            bool flag = false;
            bool loadprofileenable=false;
            // The radios are mutually exclusive and one starts checked, so not-enabled means the
            // "disable" radio is checked.
            if (this.rb_profileselenable.Checked)
                loadprofileenable = true;
            else
                loadprofileenable = false;
            //define for uart
            if (global.isuartObj)
            {
                if (uartdevObj.LoadSensorParamEnable(loadprofileenable))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }

            }
            //define for can
            else
            {
                if (candevObj.LoadSensorParamEnable(loadprofileenable))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            if (flag)
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE23"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            else
                MessageBox.Show(global.getLocalizationString("KEY_OTHERSET_NOTE24"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
        }

    }
}
