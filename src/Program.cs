/*
 * Starts the WinForms application on the connection form. It also keeps one process-wide
 * SharedObjects instance, reached through getInstance. That instance holds the login and language
 * settings, the connection flags, the chosen port and CAN baud rate, and the client version. It
 * also holds the transport and device objects built on connecting, and the resource dictionary
 * behind every localized string.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace CyvoVia
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop lasts as long as this form. The form shows MainForm modally and
            // then closes itself, which ends the application.
            Application.Run(new TransportConfig());
        }       
    }
    //全局共享对象//
    class SharedObjects
    {
        //访问权限-高级功能显示、非线性误差校正功能//
        public bool isSuperuser = false;
        //设置窗口语言//
        public language_enum_t Language = language_enum_t.ZH_CN;
        //设备通信类型-uart/can//
        public bool isuartObj = true;
        public bool isconnect = false;
        public bool issample = false;
        //记录上次连接的端口
        public String assign_port = null;
        public String can_baud_rate_str = "1M";
        public Boolean is_auto_connect = false;
        public sample_numbers_enum_t Sample_Number = sample_numbers_enum_t.NO_500;
        public Boolean formGuideRailControl_exist = false;

        public System.Windows.Forms.FormWindowState formGuideRailControl_windowstate = System.Windows.Forms.FormWindowState.Normal;
        //客户端版本号//
        public ClientVersion clientversion;
        //传输层对象//
        public Utils.AbstractTransportClass transportObj = null;
        //CAN设备API对象//
        public Tof16xcan_device_class candevObj = null;
        //COM设备API对象//
        public Tof16xuart_device_Class uartdevObj = null;
        //单例模式构造函数
        private SharedObjects()
        {
            // ClientVersion is a struct field, so its bytes are set in place. The connection
            // form's title shows major.minor.rev, which gives V2.3.11.
            clientversion.year = 19;
            clientversion.month = 7;
            clientversion.day = 31;
            clientversion.major = 2;
            clientversion.minor = 3;
            clientversion.rev = 11;
        }

        //单例模式实例//
        private static SharedObjects instance = null;
        public static SharedObjects getInstance()
        {
            // Never null, because the static constructor creates the instance before any static
            // member is first used.
            return instance;
        }
        static SharedObjects()
        {
            instance = new SharedObjects();
            // The base name must match the embedded resource's full name, or GetString throws
            // MissingManifestResourceException.
            resManager = new System.Resources.ResourceManager("CyvoVia.Resources.resource",
                                System.Reflection.Assembly.GetExecutingAssembly());

        }

        //界面语言版本-设置线程语言//
        public void changeLanguage(SharedObjects.language_enum_t lan)
        {
            // Sets only the calling thread's UI culture, which getLocalizationString reads. Any
            // value other than the two members leaves the culture unchanged.
            switch (lan)
            {
                case SharedObjects.language_enum_t.EN_US:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                    break;
                case SharedObjects.language_enum_t.ZH_CN:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
                    break;
            }
        }

        //语言字典资源//
        private static System.Resources.ResourceManager resManager;
        public String getLocalizationString(String key)
        {
            return resManager.GetString(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        //客户端版本号//
        public struct ClientVersion
        {
            public System.Byte year;
            public System.Byte month;
            public System.Byte day;
            public System.Byte major;
            public System.Byte minor;
            public System.Byte rev;
        }

        //采样点数量枚举//
        public enum sample_numbers_enum_t : System.UInt16
        {
            /// <summary>
            /// system.ini stores member names such as NO_500 under number, not the numbers, and
            /// TransportConfig parses them back by name.
            /// </summary>
            NO_100 = 100,
            NO_200 = 200,
            NO_250 = 250,
            NO_400 = 400,
            NO_500 = 500,
            NO_600 = 600,
            NO_800 = 800,
            NO_1000 = 1000
        }

        //用户语言枚举//
        public enum language_enum_t : int
        {
            /// <summary>
            /// These numbers match the lang entry in system.ini, which is written as "1" or "2".
            /// </summary>
            ZH_CN = 1,
            EN_US = 2
        }
    }
}
