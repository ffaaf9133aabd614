/*
 * Writes update diagnostics as plain text. A static constructor fixes one dated log file in an
 * Updatelog folder beside the executable, and the one-argument Write appends timestamped entries
 * to that file. The three-argument Write instead puts each message into its own new XML file under
 * log\erporg. That file is named from a 0/1 sign, a caller-supplied key and a millisecond
 * timestamp.
 */
using System;
using System.IO;

namespace BRILELIN.UpdateApp.Helper
{
    /// <summary>
    /// 描述： 日志记录 
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// 日志文件路径
        /// </summary>
        private static string LogFile;

        /// <summary>
        /// Runs once per process, so the date in the file name is taken at first use. A run that
        /// crosses midnight keeps appending to the earlier day's file.
        /// </summary>
        static LogHelper()
        {
            //设置日志保存位置
            LogFile = AppDomain.CurrentDomain.BaseDirectory + "Updatelog\\";
            if (!Directory.Exists(LogFile))
            {
                Directory.CreateDirectory(LogFile);
            }
            LogFile = LogFile + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
        }

        /// <summary>
        /// 写入文本
        /// </summary>
        /// <param name="message"></param>
        public static void Write(string message)
        {
            // Opening with append set to true creates the file on the first write and adds to it
            // afterwards. The using block closes the file after each entry, so no handle is held
            // between calls.
            using (StreamWriter write = new StreamWriter(LogFile, true))
            {
                write.WriteLine("---------------------------------------------------------------------------------" + DateTime.Now.ToString("MMM dd yyyy HH:mm:ss") + "---------------------------------------------------------------------------------");
                write.WriteLine(message);
                write.WriteLine();
                write.Flush();
            }
        }

        /// <summary>
        /// 写入返回的结果文件
        /// </summary>
        /// <param name="fplsh">返回结果1</param>
        /// <param name="message">返回结果2</param>
        /// <param name="sign">日志文件标识，0为请求，1为返回</param>
        public static void Write(string fplsh, string message, int sign)
        {
            string targetpath = AppDomain.CurrentDomain.BaseDirectory + @"log\erporg\";
            if (!Directory.Exists(targetpath))
            {
                Directory.CreateDirectory(targetpath);
            }
            string filename = string.Empty;
            // Any sign other than 0 or 1 leaves the name empty, so the path becomes the folder
            // itself and opening it as a file fails.
            if (sign == 0)
            {
                filename = "FPKJ-" + fplsh + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml";
            }
            else if (sign == 1)
            {
                filename = "FPXZ-" + fplsh + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml";
            }
            targetpath = targetpath + filename;

            // CreateNew throws if a file of that name already exists, for example after two calls
            // for the same key within one millisecond.
            FileStream fs = new FileStream(targetpath, FileMode.CreateNew, System.IO.FileAccess.ReadWrite);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine(message);
            sw.Close();
            fs.Close();
        }
    }
}
