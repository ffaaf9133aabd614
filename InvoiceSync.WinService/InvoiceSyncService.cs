/*
 * Runs invoice synchronisation as a Windows service or from the console. Start prepares the
 * database, checks for a client upgrade, registers the OCX, sets up one AuxTool and starts a
 * one-shot timer. Each time it fires, Sync initialises the taxpayer data and runs both CopyFile
 * queries with that same AuxTool, logs any exception and restarts the timer in finally. Because of
 * this, runs never overlap, and each interval is counted from the end of the previous run.
 */
using System;
using System.Configuration;
using System.ServiceProcess;
using System.Timers;
using InvoiceSync.Client.Library;
using InvoiceSync.Core.Logging;
using InvoiceSync.Domain.Enum;

namespace InvoiceSync.WinService
{
    /// <summary>
    /// 发票数据同步服务：启动时准备数据库、检查升级、注册组件，之后按定时器同步发票
    /// </summary>
    public class InvoiceSyncService : ServiceBase
    {
        private Timer timer;
        private AUXTOOLLib.AuxTool aux;

        public InvoiceSyncService()
        {
            ServiceName = "InvoiceSyncService";
        }

        protected override void OnStart(string[] args)
        {
            Start();
        }

        protected override void OnStop()
        {
            // This assumes Start has run, because before it the timer is null.
            timer.Stop();
            LogHelper.Write("发票数据同步服务停止");
        }

        public void Start()
        {
            LogHelper.Write("发票数据同步服务启动");
            PrepareDataBase();
            CheckServiceUpdate();
            AppLibrary.RegisterOCX();
            aux = new AUXTOOLLib.AuxTool();
            aux.InitParas("");
            // TimerInterval is read in milliseconds. A missing setting converts to 0, and the
            // Timer constructor rejects 0 with an ArgumentException.
            timer = new Timer(Convert.ToDouble(ConfigurationManager.AppSettings["TimerInterval"]));
            timer.AutoReset = false;
            timer.Elapsed += (sender, e) => Sync();
            timer.Start();
        }

        /// <summary>
        /// 数据库不存在时创建，写入版本记录，版本不同时执行升级脚本
        /// </summary>
        public static void PrepareDataBase()
        {
            if (!InitializeData.checkDataBaseExist())
            {
                InitializeData.Initialize();
            }
            AppLibrary.updateAllURl();
            if (!AppLibrary.CheckDataBaseUpdate())
            {
                AppLibrary.updateDataBase();
            }
        }

        /// <summary>
        /// 服务器有新版本时下载升级文件并启动升级程序
        /// </summary>
        public static void CheckServiceUpdate()
        {
            string serverVersion;
            if (!AppLibrary.CheckClientUpdate(out serverVersion))
            {
                DownUpdate.DownFile(serverVersion);
            }
        }

        private void Sync()
        {
            try
            {
                InvoiceSyncLibrary.InitialNSRInfo();
                InvoiceSyncLibrary.CopyFile((int)QueryEnum.Main, aux);
                InvoiceSyncLibrary.CopyFile((int)QueryEnum.AdditinalQuery, aux);
            }
            catch (Exception ex)
            {
                LogHelper.Write("发票数据同步报错:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                timer.Start();
            }
        }
    }
}
