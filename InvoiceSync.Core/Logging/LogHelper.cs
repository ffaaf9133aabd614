/*
 * Writes text logs in two ways. The static constructor builds a dated .txt path in a log folder
 * beside the executable, creating the folder if needed. The one-argument Write appends to that
 * file. The three-argument Write puts each message in its own new .xml file under the temp path,
 * named from a prefix chosen by flag, the given identifier and a timestamp.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace InvoiceSync.Core.Logging
{
    #region Log帮助类
    /// <summary>
    /// Log帮助类
    /// </summary>
    public class LogHelper
    {

        /// <summary>
        /// Log存储位置
        /// </summary>
        private static string LogFile;

        static LogHelper()
        {
            LogFile = Application.StartupPath + "\\InvoiceSync.Log\\";
            if (!Directory.Exists(LogFile))
            {
                Directory.CreateDirectory(LogFile);
            }
            // The date is read only once, so a process running past midnight keeps writing to the
            // earlier day's file.
            LogFile = LogFile + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
        }
        public static void Write(string message)
        {
            // Append mode creates the file when missing and otherwise adds to its end.
            using (StreamWriter f = new StreamWriter(LogFile, true))
            {
                f.WriteLine("---------------------------------------------------------------------------------" + DateTime.Now.ToString("MMM dd yyyy HH:mm:ss") + "---------------------------------------------------------------------------------");
                f.WriteLine(message);
                f.WriteLine();
                f.Flush();
            }
        }


        public static void Write(string fplsh, string message, int flag)
        {
            string logPath = Path.GetTempPath() + "BRILELIN.Log\\erporg\\";
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }
            string fileName = string.Empty;
            // Any flag other than 0 or 1 leaves fileName empty, so the path ends at the folder.
            if (flag == 0)
            {
                fileName = "FPKJ-" + fplsh + "-" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".xml";
            }
            else if (flag == 1)
            {
                fileName = "FPXZ-" + fplsh + "-" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".xml";
            }
            logPath = logPath + fileName;
            // CreateNew throws if the name already exists, which only happens when the identifier
            // and the ten-thousandth-second timestamp repeat.
            FileStream fs = new FileStream(logPath, System.IO.FileMode.CreateNew, System.IO.FileAccess.ReadWrite);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(message);
            // Closing the writer flushes the message before the stream closes.
            sw.Close();
            fs.Close();
            fs.Dispose();
            sw.Dispose();
        }
    }
    #endregion
}
