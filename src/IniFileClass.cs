/*
 * Reads and edits INI-style text files by rereading the whole file on every call, with no caching.
 * Section and key names are compared after trimming and case-sensitively, and Ini_Write rewrites
 * the whole file while keeping every other line as it was.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CyvoVia
{
    /// <summary>
    /// INI配置文件读写 / Plain INI text: "[section]" lines followed by "key=value" lines.
    /// </summary>
    static class IniFileClass
    {
        //确保文件存在//
        public static void Ini_Open(string path)
        {
            if (!File.Exists(path))
                File.WriteAllText(path, "");
        }

        //读取键值，不存在时返回空字符串//
        public static string Ini_Read(string section, string key, string path)
        {
            if (!File.Exists(path))
                return "";
            string cur = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    cur = line.Substring(1, line.Length - 2).Trim();
                else if (cur == section && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    // The first matching key in the section wins, and the text after the first '='
                    // is returned trimmed, so "k = a=b" gives "a=b".
                    if (line.Substring(0, eq).Trim() == key)
                        return line.Substring(eq + 1).Trim();
                }
            }
            // A missing file, section or key all give "", the same as an empty value.
            return "";
        }

        //写入键值：存在则替换，不存在则添加，其余内容保留//
        public static void Ini_Write(string section, string key, string value, string path)
        {
            List<string> lines = new List<string>(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
            string cur = null;
            int sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    cur = line.Substring(1, line.Length - 2).Trim();
                    if (cur == section)
                        sectionEnd = i + 1;
                }
                else if (cur == section)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && line.Substring(0, eq).Trim() == key)
                    {
                        // Only the first match is replaced, written as key=value with no spaces,
                        // and the file is saved at once.
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(path, lines);
                        return;
                    }
                    // Only non-empty lines move sectionEnd, so writing y=2 into
                    // "[a]","x=1","","[b]" inserts at index 2, before the blank line.
                    if (line.Length > 0)
                        sectionEnd = i + 1;
                }
            }
            // A missing section is appended at the end of the file, with the key directly below
            // it.
            if (sectionEnd < 0)
            {
                lines.Add("[" + section + "]");
                sectionEnd = lines.Count;
            }
            lines.Insert(sectionEnd, key + "=" + value);
            File.WriteAllLines(path, lines);
        }
    }
}
