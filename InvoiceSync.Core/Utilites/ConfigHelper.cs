/*
 * Reads and writes settings in the running program's .config file and in two other .config files
 * in the same folder. App settings and connection strings are handled through
 * System.Configuration, and the upgrade service address in the other two files is edited as raw
 * XML. The methods share no state and can be called in any order. Every setter writes to disk as
 * soon as it runs.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Configuration;

namespace InvoiceSync.Core.Utilites
{
    /// <summary>
    /// 配置管理
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        ///  获取appsetting中指定key的值
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>key对应的值</returns>
        public static string GetAppSettingValue(string key)
        {
            // The executable's configuration is opened fresh on each call instead of through a
            // cached section, so values saved earlier in the same run by SetAppSettingValue are
            // seen.
            System.Configuration.Configuration config =
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] != null)
            {
                return config.AppSettings.Settings[key].Value;
            }

            // Null means the key is absent, which callers can tell apart from a key whose value is
            // an empty string.
            return null;
        }

        /// <summary>
        /// 设置appsetting中指定key的值
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        /// <returns>1 add,0 modify,null error</returns>
        public static int? SetAppSettingValue(string key, string value)
        {
            System.Configuration.Configuration config =
                 ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The result is 0 when an existing key was overwritten and 1 when a new key was added;
            // the shown code has no path that returns null.
            int type = 0;
            if (config.AppSettings.Settings[key] != null)
            {
                config.AppSettings.Settings[key].Value = value;
                type = 0;
            }
            else
            {
                config.AppSettings.Settings.Add(key, value);
                type = 1;
            }
            // Modified mode writes only the entries changed on this configuration object, and the
            // file is updated before the method returns.
            config.Save(ConfigurationSaveMode.Modified);
            return type;

        }

        /// <summary>
        /// 专门处理自动升级程序的方法
        /// 获取当前程序的升级uri
        /// </summary>
        public static string GetXmlValue(string name)
        {
            XmlDocument _xmlDoc;

            var Uri = string.Empty;
            // The other config paths are built from this one, so they resolve to the folder that
            // holds the running executable.
            var curconfigPath = Application.ExecutablePath + ".config";
            // When the name contains the main program's name, it also serves as the setting name
            // to look up; any other name reads one fixed setting from the update program's config.
            if (name.Contains("增值税电子普通发票软件"))
            {
                // The code drops the last path segment and keeps a trailing backslash, so
                // C:\App\Tool.exe.config becomes C:\App\ and then gets the sibling file name
                // appended.
                var splitArray = curconfigPath.Split('\\');
                var configPath = string.Empty;
                for (int i = 0; i < splitArray.Length - 1; i++)
                {
                    configPath += splitArray[i] + "\\";
                }
                configPath += "增值税电子普通发票软件.exe.config";

                _xmlDoc = new XmlDocument();
                // With a null resolver, external DTDs and entities are not fetched while the file
                // loads.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(configPath);
                XmlNode xNode = _xmlDoc.SelectSingleNode("//applicationSettings");
                // InnerText of the setting element joins the text of its nested value element,
                // which here is the upgrade address.
                XmlElement xElem2 = (XmlElement)xNode.SelectSingleNode("//增值税电子普通发票软件.Properties.Settings//setting[@name='" + name + "']");
                Uri = xElem2.InnerText;
            }
            else
            {
                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                var splitArray = curconfigPath.Split('\\');
                var configPath = string.Empty;
                for (int i = 0; i < splitArray.Length - 1; i++)
                {
                    configPath += splitArray[i] + "\\";
                }
                configPath += "BRILELIN.UpdateApp.exe.config";
                _xmlDoc.Load(configPath);
                XmlNode xNode = _xmlDoc.SelectSingleNode("//applicationSettings");
                // This branch ignores the name argument and always returns the update program's
                // own service address.
                XmlElement xElem2 = (XmlElement)xNode.SelectSingleNode("//BRILELIN.UpdateApp.Properties.Settings//setting[@name='BRILELIN_UpdateApp_UpgradeSvc_UpgradeService']");
                Uri = xElem2.InnerText;
            }

            return Uri;

        }

        /// <summary>
        /// 专门处理自动升级程序的方法
        /// 修改当前程序的升级uri
        /// </summary>
        public static void SetXmlValue(string content)
        {
            XmlDocument _xmlDoc;
            //修改主程序的升级
            var curconfigPath = Application.ExecutablePath + ".config";

            string _StartupPath = Application.StartupPath;
            // The main program's path comes from StartupPath, while the update program's path
            // below comes from the executable path; both point to the same folder.
            _StartupPath += @"\增值税电子普通发票软件.exe.config";
            _xmlDoc = new XmlDocument();
            _xmlDoc.XmlResolver = null;
            _xmlDoc.Load(_StartupPath);
            XmlNode xNode = _xmlDoc.SelectSingleNode("//applicationSettings");
            XmlElement xElem2 = (XmlElement)xNode.SelectSingleNode("//增值税电子普通发票软件.Properties.Settings//setting[@name='增值税电子普通发票软件_UpgradeSvc_UpgradeService']//value");
            // If the value element is missing, nothing is changed, but the file is still saved and
            // may be reformatted by XmlDocument.
            if (xElem2 != null)
            {
                xElem2.InnerText = content;
            }
            _xmlDoc.Save(_StartupPath);
            ////修改升级程序的升级
            _xmlDoc = new XmlDocument();
            _xmlDoc.XmlResolver = null;
            var splitArray = curconfigPath.Split('\\');
            var configPath = string.Empty;
            for (int i = 0; i < splitArray.Length - 1; i++)
            {
                configPath += splitArray[i] + "\\";
            }
            configPath += "BRILELIN.UpdateApp.exe.config";
            _xmlDoc.Load(configPath);


            XmlNode xNode2 = _xmlDoc.SelectSingleNode("//applicationSettings");
            XmlElement xElem3 = (XmlElement)xNode2.SelectSingleNode("//BRILELIN.UpdateApp.Properties.Settings//setting[@name='BRILELIN_UpdateApp_UpgradeSvc_UpgradeService']//value");
            if (xElem3 != null)
            {
                xElem3.InnerText = content;
            }
            _xmlDoc.Save(configPath);

        }


        /// <summary>
        /// 在connectionStrings 配置指定连接
        /// </summary>
        /// <param name="conKey">connectionStrings节点key</param>
        /// <param name="dataSource">服务器实例</param>
        /// <param name="initialCatalog">数据库名称</param>
        /// <returns>0 add,1 modify,null error </returns>
        public static int? SetConnection(string conKey, string dataSource, string initialCatalog)
        {
            // Any null or empty argument returns null before the configuration is opened, so
            // nothing is written.
            if (string.IsNullOrEmpty(conKey))
            {
                return null;
            }
            if (string.IsNullOrEmpty(dataSource))
            {
                return null;
            }
            if (string.IsNullOrEmpty(initialCatalog))
            {
                return null;
            }
            int type = 0;
            System.Configuration.Configuration config =
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // For example, data source .\SQLEXPRESS and catalog Invoice give "Data
            // Source=.\SQLEXPRESS;Initial Catalog=Invoice;Integrated Security=True", which uses
            // Windows authentication.
            string conVal = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=True", dataSource,
               initialCatalog);
            if (config.ConnectionStrings.ConnectionStrings[conKey] == null)
            {
                ConnectionStringSettings Consetting = new ConnectionStringSettings(conKey, conVal, "System.Data.SqlClient");
                config.ConnectionStrings.ConnectionStrings.Add(Consetting);
                // Here 0 means added and 1 means modified, the reverse of the codes returned by
                // SetAppSettingValue.
                type = 0;
            }
            else
            {
                config.ConnectionStrings.ConnectionStrings[conKey].ConnectionString = conVal;
                type = 1;
            }
            config.Save(ConfigurationSaveMode.Modified);
            return type;
        }

        public static string GetConnection(string conKey)
        {
            if (string.IsNullOrEmpty(conKey))
            {
                return null;
            }
            // This reads the connectionStrings section already loaded by the process rather than
            // reopening the file. A value saved by SetConnection may therefore not appear until
            // that section is refreshed.
            ConnectionStringSettings consetting = ConfigurationManager.ConnectionStrings[conKey];
            if (consetting == null)
            {
                return null;
            }
            return consetting.ConnectionString;
        }

    }
}
