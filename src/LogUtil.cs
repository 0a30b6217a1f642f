using System;
using System.IO;

namespace CyvoVia
{
    /// <summary>
    /// 校正记录 / Appends lines to "Record/&lt;name&gt;.csv" beside system.ini.
    /// </summary>
    class LogUtil
    {
        public void LogWriteLine(string name, string line)
        {
            string dir = Path.Combine(Directory.GetCurrentDirectory(), "Record");
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, name + ".csv"), line + Environment.NewLine);
        }
    }
}
