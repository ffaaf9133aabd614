/*
 * Reads from HKEY_LOCAL_MACHINE: the subkey names under NSRInfo, the values of one such subkey,
 * and the default value of the App Paths entry named by the BRILELINName app setting. Each method
 * opens its key read-only, returns null when that key is absent and closes it before returning.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Microsoft.Win32;

namespace InvoiceSync.Common.Library
{
    /// <summary>
    /// 注册表读取：纳税人及其安装目录、客户端程序路径
    /// </summary>
    public static class RegeditHelper
    {
        /// <summary>
        /// HKEY_LOCAL_MACHINE 下纳税人的键：每个子键名为纳税人识别号，子键的各个值为其安装目录
        /// </summary>
        private const string NSRInfoKey = @"SOFTWARE\BRILELIN\NSRInfo";

        /// <summary>
        /// HKEY_LOCAL_MACHINE 下程序路径的键：子键名为 BRILELINName，默认值为程序的完整路径
        /// </summary>
        private const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

        /// <summary>
        /// 所有纳税人识别号，没有时为 null
        /// </summary>
        public static List<string> Read()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(NSRInfoKey))
            {
                return key == null ? null : key.GetSubKeyNames().ToList();
            }
        }

        /// <summary>
        /// 纳税人的安装目录，没有时为 null
        /// </summary>
        public static List<string> Read(string nsrsbh)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(NSRInfoKey + "\\" + nsrsbh))
            {
                // Each value becomes text through ToString, whatever its registry type; the value
                // names are dropped and the registry's order is kept.
                return key == null ? null : key.GetValueNames().Select(name => key.GetValue(name).ToString()).ToList();
            }
        }

        /// <summary>
        /// 客户端程序（BRILELINName）的完整路径，没有时为 null
        /// </summary>
        public static string BRILELINPath()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AppPathsKey + "\\" + ConfigurationManager.AppSettings["BRILELINName"]))
            {
                // An empty name reads the key's default value; the as cast gives null when that
                // value is missing or is not a string.
                return key == null ? null : key.GetValue(string.Empty) as string;
            }
        }
    }
}
