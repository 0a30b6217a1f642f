/*
 * Shows a small password dialog. A match against SUPERUSER_PASSWORD sets the shared isSuperuser
 * flag on the SharedObjects singleton and closes the form. A mismatch clears the box, shows a
 * localized note and leaves the dialog open for another try. The Load handler reapplies the
 * current language before filling the captions, so the designer's Chinese texts are replaced by
 * localized ones.
 */
using System;
using System.Windows.Forms;

namespace CyvoVia
{
    /// <summary>
    /// 超级用户登录 / Superuser unlock (Alt+F12 in the connection window): the right password
    /// sets global.isSuperuser, which shows the non-linear revise menu item.
    /// </summary>
    public partial class SuperUser : Form
    {
        private SharedObjects global = SharedObjects.getInstance();
        //超级用户密码//
        private const string SUPERUSER_PASSWORD = "tof16x";

        public SuperUser()
        {
            InitializeComponent();
        }

        private void SuperUser_Load(object sender, EventArgs e)
        {
            global.changeLanguage(global.Language);
            this.Text = global.getLocalizationString("KEY_SUPERUSER_TITLE");
            label1.Text = global.getLocalizationString("KEY_SUPERUSER_LB_PASSWORD");
            bt_ok.Text = global.getLocalizationString("KEY_ALL_BT_OK");
            bt_cancel.Text = global.getLocalizationString("KEY_ALL_BT_CANCEL");
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            // Exact, case-sensitive string comparison, so an empty box never matches.
            if (tb_password.Text == SUPERUSER_PASSWORD)
            {
                global.isSuperuser = true;
                Close();
            }
            else
            {
                tb_password.Clear();
                MessageBox.Show(global.getLocalizationString("KEY_SUPERUSER_NOTE1"), global.getLocalizationString("KEY_ALL_NOTE"), MessageBoxButtons.OK);
            }
        }

        private void bt_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
