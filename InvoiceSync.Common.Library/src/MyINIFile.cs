using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace InvoiceSync.Common.Library
{
    /// <summary>
    /// INI文件读写
    /// </summary>
    public class MyINIFile
    {
        public string path;

        public MyINIFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// 读取 [Section] 下 Key 的值，没有时为空字符串
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            string section = null;
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (eq > 0 && string.Equals(section, Section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 写入 [Section] 下 Key 的值，文件或节不存在时新建
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
            string section = null;
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    if (string.Equals(section, Section, StringComparison.OrdinalIgnoreCase))
                    {
                        insertAt = i + 1;
                    }
                }
                else if (eq > 0 && string.Equals(section, Section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = Key + "=" + Value;
                    insertAt = -2;
                    break;
                }
            }
            if (insertAt == -1)
            {
                lines.Add("[" + Section + "]");
                insertAt = lines.Count;
            }
            if (insertAt >= 0)
            {
                lines.Insert(insertAt, Key + "=" + Value);
            }
            File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
        }
    }
}
