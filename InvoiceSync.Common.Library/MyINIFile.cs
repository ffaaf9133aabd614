/*
 * Reads and writes key=value lines under [Section] headers in a UTF-8 text file. Every call
 * rereads the whole file, and each write rewrites it whole, so nothing is cached between calls.
 * Both public methods locate the key through FindKey, which compares trimmed section and key names
 * case-insensitively.
 */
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
        /// <summary>
        /// Public and unchecked; each call uses its current value, so changing it redirects later
        /// reads and writes.
        /// </summary>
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
            List<string> lines = ReadLines();
            int sectionLine;
            int keyLine = FindKey(lines, Section, Key, out sectionLine);
            // The value is everything after the first '=', trimmed, so the line ' a = b=c ' yields
            // 'b=c'.
            return keyLine < 0 ? string.Empty : lines[keyLine].Substring(lines[keyLine].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// 写入 [Section] 下 Key 的值，文件或节不存在时新建
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = ReadLines();
            int sectionLine;
            int keyLine = FindKey(lines, Section, Key, out sectionLine);
            if (keyLine >= 0)
            {
                // The line keeps its position but is rewritten as Key=Value with the caller's
                // spelling of Key and no spaces around '='.
                lines[keyLine] = Key + "=" + Value;
            }
            else
            {
                // Without a matching header, a new one is appended at the end; either way the key
                // is inserted directly below the header FindKey reported.
                if (sectionLine < 0)
                {
                    lines.Add("[" + Section + "]");
                    sectionLine = lines.Count - 1;
                }
                lines.Insert(sectionLine + 1, Key + "=" + Value);
            }
            // The file is written back completely; Encoding.UTF8 makes File.WriteAllLines put a
            // byte-order mark at its start.
            File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
        }

        private List<string> ReadLines()
        {
            // A missing file reads as empty, so IniReadValue returns an empty string and
            // IniWriteValue creates the file.
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
        }

        /// <summary>
        /// [Section] 下 Key 所在的行，没有时为 -1；sectionLine 为其前最后一个 [Section] 标题行，没有时为 -1
        /// </summary>
        private static int FindKey(List<string> lines, string Section, string Key, out int sectionLine)
        {
            string section = null;
            sectionLine = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                int eq = line.IndexOf('=');
                // A trimmed line is a header only if it starts with [ and ends with ]; otherwise
                // it is a key line only when '=' appears after at least one character.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    if (string.Equals(section, Section, StringComparison.OrdinalIgnoreCase))
                    {
                        sectionLine = i;
                    }
                }
                else if (eq > 0 && string.Equals(section, Section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                {
                    // The first matching key wins, even if the same section appears again further
                    // down the file.
                    return i;
                }
            }
            return -1;
        }
    }
}
