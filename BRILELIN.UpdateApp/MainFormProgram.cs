/*
 * Starts the upgrade client on an STA thread and runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace BRILELIN.UpdateApp
{
    /// <summary>
    /// 客户端升级程序 BRILELIN.UpdateApp.exe 的入口
    /// </summary>
    static class MainFormProgram
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
