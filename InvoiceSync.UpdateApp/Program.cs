/*
 * Reinstalls and restarts a Windows service after copying update files into this program's folder.
 * If the service exists, Main uninstalls it, copies every top-level file from the configured
 * update folder over the local files, then reinstalls and starts it in a finally block. If the
 * service does not exist, Main only installs and starts it. ConfigService builds a
 * TransactedInstaller at run time that points at the service executable next to this program, and
 * StartService polls until the service runs. Progress goes to LogHelper as short markers, and
 * errors end as log entries instead of propagating.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using BRILELIN.UpdateApp.Helper;
using System.Windows.Forms;

namespace BRILELIN.UpdateApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            try
            {
                LogHelper.Write("up1");

                #region

                // Service names are compared case-insensitively.
                if (IsServiceIsExisted("InvoiceSyncService"))//服务是否存在
                {
                    ConfigService("InvoiceSyncService", false); //卸载服务
                    LogHelper.Write("up2");
                    try
                    {
                        // The UpdateFolder setting is a format string; {0} is replaced by the
                        // application base directory. A missing key throws here and ends the update
                        // through the outer catch, after the service is reinstalled below.
                        string updateFloder = string.Format(System.Configuration.ConfigurationManager.AppSettings["UpdateFolder"].ToString(), AppDomain.CurrentDomain.BaseDirectory);
                        string currentPath = Application.StartupPath;
                        // When the update folder does not exist, nothing is copied, but the
                        // service is still reinstalled.
                        if (Directory.Exists(updateFloder))
                        {
                            string[] files = Directory.GetFiles(updateFloder);
                            LogHelper.Write(files.Length.ToString());
                            foreach (string file in files)
                            {
                                string fileName = file.Substring(file.LastIndexOf(@"\") + 1);
                                // Overwrite is true, so existing files are replaced. GetFiles
                                // lists no subfolders, so nested content is not copied.
                                File.Copy(file, currentPath + "\\" + fileName, true);
                                LogHelper.Write(file);
                                LogHelper.Write(currentPath + "\\" + fileName);
                            }
                        }
                    }
                    finally
                    {
                        // Reinstall runs even when the update folder is absent or a copy fails, so
                        // the service is always restored.
                        ConfigService("InvoiceSyncService", true);
                        LogHelper.Write("up7");
                        StartService("InvoiceSyncService");
                    }
                }
                else
                {
                    ConfigService("InvoiceSyncService", true);
                    StartService("InvoiceSyncService");
                }

                Application.Exit();

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from Main's steps ends here as one log line, and the process then
                // exits normally.
                LogHelper.Write("本地自动升级、卸载安装服务报错! " + ex.Message);
            }
        }

        /// <summary>
        /// 判断服务是否安装
        /// </summary>
        /// <param name="NameService">服务名称</param>
        /// <returns></returns>
        public static bool IsServiceIsExisted(string NameService)
        {
            foreach (ServiceController s in ServiceController.GetServices())
            {
                if (s.ServiceName.ToLower() == NameService.ToLower()) return true;
            }
            return false;
        }

        /// <summary>
        /// 设置服务自动启动或者卸载
        /// </summary>
        /// <param name="serviceName">服务名称</param>
        /// <param name="install">服务启动或者卸载</param>
        public static void ConfigService(string serviceName, bool install)
        {
            // A TransactedInstaller rolls back every installer already run if a later one fails
            // during Install.
            System.Configuration.Install.TransactedInstaller transactedInstaller = new TransactedInstaller();
            transactedInstaller.Installers.Add(new ServiceProcessInstaller()
            {
                Account = System.ServiceProcess.ServiceAccount.LocalSystem
            });
            // The service's display name and service name are the same, and the service starts
            // automatically with the system.
            transactedInstaller.Installers.Add(new ServiceInstaller()
            {
                DisplayName = serviceName,
                ServiceName = serviceName,
                StartType = System.ServiceProcess.ServiceStartMode.Automatic
            });
            transactedInstaller.Context = new System.Configuration.Install.InstallContext();
            // The check looks for the same .exe file that the assemblypath below names. Without
            // the file, nothing is installed or removed and only a log line is written.
            if (System.IO.File.Exists(Application.StartupPath + @"\InvoiceSync.WinService.exe"))
            {
                LogHelper.Write("up3");
                // The installer registers this value as the service's command line: the quoted
                // executable path followed by a /service argument.
                transactedInstaller.Context.Parameters["assemblypath"] = "\"" + Application.StartupPath + @"\InvoiceSync.WinService.exe" + "\" /service";
                if (install)
                {
                    transactedInstaller.Install(new Hashtable());
                    LogHelper.Write("up4");
                }
                else
                {
                    transactedInstaller.Uninstall(null);
                    LogHelper.Write("up5");
                }
            }
            else
            {
                LogHelper.Write("发票数据同步服务报错:不存在" + serviceName + "服务文件");
            }

        }

        /// <summary>
        /// 启动服务
        /// </summary>
        /// <param name="serviceName"></param>
        public static void StartService(string serviceName)
        {
            try
            {
                if (IsServiceIsExisted(serviceName))
                {
                    ServiceController control = new ServiceController(serviceName);
                    // Start is skipped when the service is already running or starting.
                    if (!(control.Status == ServiceControllerStatus.Running || control.Status == ServiceControllerStatus.StartPending))
                    {
                        LogHelper.Write("up8");
                        control.Start();
                        LogHelper.Write("up9");
                        // Status is cached, so Refresh is called on each pass. The loop checks
                        // once a second for at most 60 passes, which is about a minute.
                        for (int i = 0; i < 60; i++)
                        {
                            control.Refresh();
                            Thread.Sleep(1000);
                            if (control.Status == ServiceControllerStatus.Running)
                            {
                                LogHelper.Write("up10");
                                break;
                            }
                            // On the last pass without reaching Running, only a log line is
                            // written; no exception is raised.
                            if (i == 59)
                            {
                                LogHelper.Write("启动发票数据同步服务报错：" + serviceName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Start failures are logged with the full exception text and do not reach Main's
                // catch.
                LogHelper.Write("启动发票数据同步服务报错：" + ex.ToString());
            }
        }
    }

}
