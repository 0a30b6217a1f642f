/*
 * Fills a small dialog on load with localized captions, a name cut from the owner window's title,
 * and a version and date read from the shared singleton; OK only closes it.
 */
using System;
using System.Windows.Forms;

namespace CyvoVia
{
    /// <summary>
    /// 关于 / About: the program's name as the connection window's title shows it, its version
    /// and its date from global.clientversion.
    /// </summary>
    public partial class About : Form
    {
        private SharedObjects global = SharedObjects.getInstance();

        public About()
        {
            InitializeComponent();
        }

        private void About_Load(object sender, EventArgs e)
        {
            // Reapplies the current language before any lookup below, so every caption comes from
            // that language.
            global.changeLanguage(global.Language);
            this.Text = global.getLocalizationString("KEY_TRANSPORT_TSM_ABOUT");
            //程序名称取自连接窗口标题（"名称-V版本号"）//
            string title = (Owner != null) ? Owner.Text : Application.ProductName;
            // LastIndexOf cuts at the final "-V", so "Tool-V1.2" gives "Tool" and "A-Vx-V3" gives
            // "A-Vx"; a title without "-V" stays whole.
            lb_name.Text = title.Contains("-V") ? title.Substring(0, title.LastIndexOf("-V")) : title;
            lb_version.Text = global.getLocalizationString("KEY_ABOUT_LB_VERSION") + global.clientversion.major + "." + global.clientversion.minor + "." + global.clientversion.rev;
            // Each field is zero-padded to two digits, so month 3 shows as "03", and "20" is put
            // before the year field.
            lb_date.Text = global.getLocalizationString("KEY_ABOUT_LB_DATE") + "20" + global.clientversion.year.ToString("00") + "-" + global.clientversion.month.ToString("00") + "-" + global.clientversion.day.ToString("00");
            bt_ok.Text = global.getLocalizationString("KEY_ALL_BT_OK");
        }

        private void bt_ok_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
