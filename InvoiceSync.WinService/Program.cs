/*
 * With /service as the first argument, the service goes to the service control manager. Otherwise
 * Start runs directly, and pressing Enter calls Stop, which runs OnStop.
 */
using System;
using System.ServiceProcess;

namespace InvoiceSync.WinService
{
    static class Program
    {
        /// <summary>
        /// 带 /service 参数时作为Windows服务运行，否则在控制台运行到按回车为止
        /// </summary>
        static void Main(string[] args)
        {
            InvoiceSyncService service = new InvoiceSyncService();
            if (args.Length > 0 && args[0] == "/service")
            {
                ServiceBase.Run(service);
                return;
            }
            service.Start();
            Console.WriteLine("InvoiceSyncService 已启动，按回车停止。");
            Console.ReadLine();
            service.Stop();
        }
    }
}
