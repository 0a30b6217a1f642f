using System.Net.Sockets;
using System.Windows.Forms;

namespace CyvoVia
{
    public partial class NonLinearRevise : Form
    {
        /// <summary>
        /// Delegates 1 and 2 share one signature but remain distinct types, so neither converts to
        /// the other.
        /// </summary>
        private delegate void updateStatusStripDelegate1(byte obj1, byte pos, string outinfo);

        private delegate void updateStatusStripDelegate2(byte obj1, byte pos, string outinfo);

        private delegate void updateStatusStripDelegate3(byte obj1);

        /// <summary>
        /// Carries a channel pair with a time value.
        /// </summary>
        private delegate void updateStatusStripDelegate4(byte obj1, byte obj2, long time);
    }
}
