/*
 * Reads and writes settings in the running executable's .config file and in the config file of a
 * second executable in the same folder. The appSettings and connection-string methods open the
 * config through ConfigurationManager.OpenExeConfiguration and save only the changed sections. The
 * XML methods instead load a config file as a raw XmlDocument and query its applicationSettings
 * section by XPath. SetXmlValue writes one value into the upgrade-service setting of both files,
 * the second program's file first. No state is kept between calls, and each method opens its file
 * again.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Windows.Forms;

namespace BRILELIN.UpdateApp.Helper
{
    /// <summary>
    /// 	操作使用EXE.CONFIF的类
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// 读取配置项
        /// </summary>
        /// <param name="key">名称</param>
        /// <returns>返回读取的值，如果没有，返回空。</returns>
        public static string GetAppSettingValue(string key)
        {
            //指 exe 本身的配置文件
            System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The Settings indexer yields null for an absent key, so a missing key returns null
            // rather than throwing.
            if (cfg.AppSettings.Settings[key] != null)
            {
                return cfg.AppSettings.Settings[key].Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 更新一个已存在key的值，或者当这个key不存在时，新增一个配置项
        /// </summary>
        /// <param name="key">配置项名称</param>
        /// <param name="value">配置项的值</param>
        /// <returns>整数： 0 更新成功，1 新增成功</returns>
        public static int? SetAppSettingValue(string key, string value)
        {
            //指 exe 本身的配置文件
            var cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The return codes are 0 when an existing key was updated and 1 when it was added,
            // which is the opposite of SetConnection's codes.
            int retVal = 0;

            if (cfg.AppSettings.Settings[key] != null)
            {
                cfg.AppSettings.Settings[key].Value = value;
                retVal = 0;
            }
            else
            {
                cfg.AppSettings.Settings.Add(key, value);
                retVal = 1;
            }
            // Modified mode writes only changed sections back to disk; until Save runs, the change
            // exists only in memory.
            cfg.Save(ConfigurationSaveMode.Modified);

            return retVal;
        }
        /// <summary>
        /// 读取Xml配置项
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>返回读取的值，如果没有，返回空。</returns>
        public static string GetXmlValue(string name)
        {
            string retVal = string.Empty;
            // Only the directory part of this path is used below; the file name is replaced by a
            // fixed config name.
            string path = Application.ExecutablePath + ".config";

            // A name containing this string reads that setting from the second program's config.
            // Any other name reads one fixed setting from this program's config, and the name
            // itself is not used.
            if (name.Contains("增值税电子普通发票软件"))
            {
                // The directory is rebuilt by splitting on backslashes and rejoining every segment
                // but the last. For example, C:\App\Up.exe.config splits into C:, App and
                // Up.exe.config, so len is 2 and configpath becomes C:\App\.
                string[] temp = path.Split('\\');
                string configpath = string.Empty;
                int len = temp.Length - 1;
                for (int i = 0; i < len; i++)
                {
                    configpath = configpath + temp[i] + "\\";
                }
                configpath += "增值税电子普通发票软件.exe.config";


                XmlDocument xml = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs referenced
                // by the file.
                xml.XmlResolver = null;
                xml.Load(configpath);
                XmlNode xmlNode = xml.SelectSingleNode("//applicationSettings");
                // The name is inserted into the XPath unescaped, so a name containing a quote
                // breaks the query. A missing setting leaves the value empty.
                XmlElement element = (XmlElement)xmlNode.SelectSingleNode("//增值税电子普通发票软件.Properties.Settings//setting[@name='" + name + "']");
                if (element != null)
                {
                    // The setting element's InnerText includes the text of its value child, so the
                    // stored value is returned.
                    retVal = element.InnerText;
                }
            }
            else
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;

                string[] temp = path.Split('\\');
                string configpath = string.Empty;
                int len = temp.Length - 1;
                for (int i = 0; i < len; i++)
                {
                    configpath = configpath + temp[i] + "\\";
                }
                configpath += "BRILELIN.UpdateApp.exe.config";

                xml.Load(configpath);
                XmlNode xmlNode = xml.SelectSingleNode("//applicationSettings");
                // The XPath begins with //, so it searches the whole document rather than only
                // below xmlNode.
                XmlElement element = (XmlElement)xmlNode.SelectSingleNode("//BRILELIN.UpdateApp.Properties.Settings//setting[@name='BRILELIN_UpdateApp_UpgradeSvc_UpgradeService']");

                retVal = element.InnerText;
            }
            return retVal;
        }

        /// <summary>
        /// 写xml配置文件
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static void SetXmlValue(string content)
        {
            string path = Application.ExecutablePath + ".config";
            // StartupPath is the directory without a trailing backslash, which is why the file
            // name below starts with one.
            string applicationpath = Application.StartupPath;

            //2.修改更新程序
            applicationpath += "\\增值税电子普通发票软件.exe.config";
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(applicationpath);
            XmlNode xmlNode = xml.SelectSingleNode("//applicationSettings");
            // This query selects the value child itself, so assigning InnerText replaces only the
            // stored text.
            XmlElement element = (XmlElement)xmlNode.SelectSingleNode("//增值税电子普通发票软件.Properties.Settings//setting[@name='增值税电子普通发票软件_UpgradeSvc_UpgradeService']//value");

            if (element != null)
            {
                element.InnerText = content;
            }
            // The file is saved even when no setting matched. It is written before the second file
            // is opened, so a failure below leaves this one already changed.
            xml.Save(applicationpath);

            //1.修改自身更新地址
            xml = new XmlDocument();
            xml.XmlResolver = null;

            string[] temp = path.Split('\\');
            string configpath = string.Empty;
            int len = temp.Length - 1;
            for (int i = 0; i < len; i++)
            {
                configpath = configpath + temp[i] + "\\";
            }
            configpath += "BRILELIN.UpdateApp.exe.config";

            xml.Load(configpath);
            xmlNode = xml.SelectSingleNode("//applicationSettings");
            element = (XmlElement)xmlNode.SelectSingleNode("//BRILELIN.UpdateApp.Properties.Settings//setting[@name='BRILELIN_UpdateApp_UpgradeSvc_UpgradeService']//value");

            if (element != null)
            {
                element.InnerText = content;
            }
            xml.Save(configpath);
        }

        /// <summary>
        /// 修改app.config
        /// update to:扩展app.config，设置连接字符串
        /// </summary>
        /// <param name="conKey"></param>
        /// <param name="dataSource"></param>
        /// <param name="initialCatalog"></param>
        public static int? SetConnection(string conKey, string dataSource, string initialCatalog)
        {
            // An empty or null argument returns null before any config file is opened.
            if (string.IsNullOrEmpty(conKey)) return null;
            if (string.IsNullOrEmpty(dataSource))
                return null;
            if (string.IsNullOrEmpty(initialCatalog))
                return null;
            int retVal = 0;
            //指 exe 本身的配置文件
            var cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            //连接字符串
            string conString = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=True", dataSource, initialCatalog);
            // A new entry returns 0 and an updated entry returns 1.
            if (cfg.ConnectionStrings.ConnectionStrings[conKey] == null)
            {
                // The entry is stored with the SqlClient provider name, and the connection string
                // above uses Windows integrated security.
                ConnectionStringSettings ks = new ConnectionStringSettings(conKey, conString,
                    "System.Data.SqlClient");
                cfg.ConnectionStrings.ConnectionStrings.Add(ks);
                retVal = 0;
            }
            else
            {
                cfg.ConnectionStrings.ConnectionStrings[conKey].ConnectionString = conString;
                retVal = 1;
            }
            cfg.Save(ConfigurationSaveMode.Modified);
            return retVal;
        }

        /// <summary>
        /// 读取连接字符串
        /// </summary>
        /// <param name="conKey"></param>
        /// <returns></returns>
        public static string GetConnection(string conKey)
        {
            if (string.IsNullOrEmpty(conKey)) return null;
            // This reads the configuration cached by ConfigurationManager, not the Configuration
            // object that SetConnection saves. A value written earlier in the same run appears
            // only after the connectionStrings section is refreshed.
            ConnectionStringSettings cStr = ConfigurationManager.ConnectionStrings[conKey];
            if (cStr == null) return null;
            return cStr.ConnectionString;
        }
    }
}
