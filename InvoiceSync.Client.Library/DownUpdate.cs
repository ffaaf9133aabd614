/*
 * Downloads the files of one server version into a local update folder and then starts a separate
 * updater program. The server address and upgrade directory come from a SOAP service whose address
 * is in app settings, and together they form the download base. The local folder is created, or
 * emptied of its top-level files. The file names come from InvoiceSync.ini beside the program,
 * from its fifth line on. The result is true only if every step up to launching the updater
 * finished without an exception.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;
using InvoiceSync.Domain;
using InvoiceSync.Core.Logging;
using System.Configuration;
using InvoiceSync.Common.Library;

namespace InvoiceSync.Client.Library
{
    public static  class DownUpdate
    {
        /// <summary>
        ///升级文件操作 
        /// </summary>
       public static bool DownFile(string serverVerion)
        {
            // Stays false unless the inner block runs to its end, so any exception reported
            // through either catch returns false.
            bool result = false;
            string fileName = string.Empty;
            try
            {
                try
                {
                    string updateUrlService = ConfigurationManager.AppSettings["UpdateUrlService"].ToString();
                    string serverUrl = InvoiceSync.Common.Library.Common.QuerySoapWebService(updateUrlService, "GetServerUrl", "", "");
                    string updateDir = InvoiceSync.Common.Library.Common.QuerySoapWebService(updateUrlService, "GetUpgradeFileDir","", "");

                    
                    string urlStart = serverUrl + "/" + updateDir + "/" + "InvoiceSync";
                    LogHelper.Write("系统自动升级服务器地址:" + urlStart);
                    // UpdateFolder is a format string, and its {0} is replaced by the application
                    // base directory.
                    string localPath = string.Format(ConfigurationManager.AppSettings["UpdateFolder"].ToString(), AppDomain.CurrentDomain.BaseDirectory);

                    LogHelper.Write("系统自动升级本地地址:" + localPath);
                    if (!Directory.Exists(localPath))
                    {
                        Directory.CreateDirectory(localPath);
                    }
                    else
                    {
                        // Only top-level files are removed, so subfolders survive and only files
                        // from this download remain beside them.
                        string[] files = Directory.GetFiles(localPath);
                        foreach (var file in files)
                        {
                            if (File.Exists(file))
                            {
                                File.Delete(file);
                            }
                        }
                    }
                    string path = AppDomain.CurrentDomain.BaseDirectory + "\\InvoiceSync.ini";
                    using (StreamReader sr = File.OpenText(path))
                    {
                        int i = 1;
                        while ((fileName = sr.ReadLine()) != null)
                        {
                            i++;
                            if (i > 5)
                            {
                                // The file URL is base, version and file name, joined with
                                // backslashes.
                                WebRequest request = WebRequest.Create(urlStart + "\\" + serverVerion + "\\" + fileName);
                                using (WebResponse response = request.GetResponse())
                                using (System.IO.Stream reader = response.GetResponseStream())
                                using (System.IO.FileStream writer = new System.IO.FileStream(localPath + "\\" + fileName, System.IO.FileMode.Create))
                                {
                                    byte[] buff = new byte[1024];
                                    // Copies in 1024-byte chunks until Read returns 0 at end of
                                    // stream.
                                    int curRead = reader.Read(buff, 0, buff.Length);
                                    while (curRead > 0)
                                    {
                                        writer.Write(buff, 0, curRead);
                                        curRead = reader.Read(buff, 0, buff.Length);
                                    }

                                    reader.Close();
                                    writer.Close();
                                }
                             }

                        }
                    }
                    // Path.Combine: under Mono, Process.Start runs no program from a path with backslashes.
                    string sPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "InvoiceSync.UpdateApp.exe");
                    // If the updater executable is absent nothing is launched, but the method
                    // still returns true.
                    if (File.Exists(sPath))
                    {
                        Process.Start(sPath);
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    LogHelper.Write("系统自动升级出错:" + ex.Message + System.Environment.NewLine + ex.StackTrace);

                }
            }
            catch (Exception ex)
            {
                // Reached only if the inner catch itself throws, for example while logging; the
                // result then stays false.
                fileName = string.Empty;
                LogHelper.Write("下载文件出错:" + ex.Message + System.Environment.NewLine + ex.StackTrace);
            }
            return result;
        }

    }
}
