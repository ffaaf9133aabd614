/*
 * Keeps the client's database and program versions in step. The schema version stored in
 * UT_SysConfig is compared with the calling assembly's version, and the embedded SQL upgrade
 * scripts are applied in one transaction. An INI file downloaded from an update server decides
 * whether a newer client exists. The code also seeds UT_SysConfig on first install and registers a
 * COM control, first copying two runtime DLLs into SysWOW64 when that folder exists. The static
 * dicUpdateRes map is rebuilt by UpdateResourece before each script lookup, and the order of its
 * entries decides which scripts run.
 */
using InvoiceSync.Application;
using InvoiceSync.Common.Library;
using InvoiceSync.Core.Logging;
using InvoiceSync.Core.Utilites;
using InvoiceSync.DBUtility;
using InvoiceSync.Domain;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace InvoiceSync.Client.Library
{
    public class AppLibrary
    {
        /// <summary>
        /// DllRegisterServer is the COM self-registration export of the control; it returns an
        /// HRESULT, and a negative value means failure.
        /// </summary>
        [DllImport("AuxTool.ocx")]
        public static extern int DllRegisterServer();
        /// <summary>
        /// Maps each released version to its script resource names; UpdateResourece fills it and
        /// GetUpdateResourceList reads it.
        /// </summary>
        public static Dictionary<string, List<string>> dicUpdateRes;
        public static string DbVersion
        {
            get
            {
                // Each read of DbVersion runs this query again, and a null scalar becomes an empty
                // string.
                var result = DbHelper.ExecuteScalar("select DataVersion from UT_SysConfig", null);
                return result == null ? string.Empty : result.ToString();
            }
        }

        /// <summary>
        /// 新增升级包一定要在此方法体内添加升级包版本号 代码实现新版本差异化升级包
        /// </summary>
        public static void UpdateResourece()
        {
            //升级SQL脚本 key 必须是 Assembly.GetExecutingAssembly().GetName().Version.ToString()
            dicUpdateRes = new Dictionary<string,List<string>>();
            // Keys must be added in release order, because only the entries enumerated after the
            // one matching the stored version are run.
            dicUpdateRes.Add("1.0.0.1001", new List<string>() { "V1.0.0.1001.sql" });


        }
       

        #region 版本检查

        /// <summary>
        /// 检查数据库是否需要升级
        /// </summary>
        /// <returns>true 不需要升级 false需要升级 </returns>
        public static bool CheckDataBaseUpdate()
        {
            try
            {
                string dbVersion = DbVersion;
                // GetCallingAssembly returns the assembly that called this method, so the version
                // compared depends on the caller. The test is plain string equality, so a database
                // that is older or newer both report an upgrade.
                string sysVersion = Assembly.GetCallingAssembly().GetName().Version.ToString();
                if (dbVersion != sysVersion)
                {
                    return false;
                }


                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Write("检查数据库版本报错:" + ex.Message + ex.InnerException + System.Environment.NewLine + ex.StackTrace);
                // Any failure, such as an unreachable database, is logged and reported as no
                // upgrade needed.
                return true;
            }
        }

        /// <summary>
        /// 检查客户端是否需要升级
        /// </summary>
        /// <param name="ServerVerions"></param>
        /// <returns></returns>
        public static bool CheckClientUpdate(out string ServerVerions)
        {

            try
            {

                string strClientVerions = Assembly.GetCallingAssembly().GetName().Version.ToString();
                // A missing key makes the indexer return null, so ToString throws and the catch
                // reports no update.
                string UpdateBaseUrl = ConfigurationManager.AppSettings["UpdateUrlService"].ToString();
                // The SOAP service returns the subdirectory holding the upgrade files, and fileUrl
                // is built as UpdateUrl/childPath/InvoiceSync.txt.
                string childPath = Common.Library.Common.QuerySoapWebService(UpdateBaseUrl, "GetUpgradeFileDir", "", "");
                string UpdateUrl = ConfigurationManager.AppSettings["UpdateUrl"].ToString();
                string fileUrl = UpdateUrl + "/" + childPath + "/InvoiceSync.txt";
                string serverIniPath = AppDomain.CurrentDomain.BaseDirectory + "InvoiceSync.ini";
                // DownFile logs errors and does not rethrow, so after a failed download the INI
                // left in the base directory from an earlier run, if any, is read.
                DownFile(fileUrl, serverIniPath);
                MyINIFile ini = new MyINIFile(serverIniPath);
                string strServerVerions = ini.IniReadValue("VersionInfo", "Version");
                ServerVerions=strServerVerions;
                if (!string.IsNullOrEmpty(strServerVerions) && !string.IsNullOrEmpty(strClientVerions))
                {
                    // The versions are compared part by part, so 1.0.1.0 is newer than 1.0.0.1001.
                    Version serverVersion;
                    Version clientVersion;
                    // A version that does not parse reports no update.
                    if (Version.TryParse(strServerVerions.Trim(), out serverVersion) && Version.TryParse(strClientVerions.Trim(), out clientVersion)
                        && serverVersion > clientVersion)
                    {
                        return false;
                    }

                }


                // Reached when either version is empty or does not parse, or when the server
                // version is not newer than the client's.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Write("检查数据同步服务版本报错:" + ex.Message + ex.InnerException + System.Environment.NewLine + ex.StackTrace);
                // The out parameter must be assigned on this path too, so it is set to an empty
                // string.
                ServerVerions = "";
                return true;
            }

        }

        #endregion

        #region 数据库升级

        /// <summary>
        /// 获取待升级的脚本资源
        /// </summary>
        public static List<string> GetUpdateResourceList()
        {
            List<string> result = new List<string>();

            // flag records that the entry matching the stored version has been passed. With keys
            // A, B, C and DbVersion A, entry A sets flag and is skipped, and the scripts of B and
            // C are added. An empty DbVersion adds every script. A DbVersion that matches no key,
            // or matches the last key, adds nothing.
            bool flag = false;
            UpdateResourece();
            foreach (KeyValuePair<string, List<string>> item in dicUpdateRes)
            {
                //从key中（key为发布的版本号）查询并获取值 如果版本号不等于发布版本 查询发布版本的list 
                if (!string.IsNullOrEmpty(DbVersion) && !flag)
                {
                    if (item.Key == DbVersion)
                    {
                        flag = true;
                        continue;
                    }
                }
                else
                {
                    result.AddRange(item.Value);
                }

            }
            return result;
        }

        /// <summary>
        /// 批处理sql
        /// </summary>
        /// <param name="sqlList">要批处理的sql集合</param>
        /// <returns></returns>
        public static bool BatchUpdate(List<string> sqlList)
        {

            return DbHelper.TransExecuteNonQuery(sqlList);

        }

        /// <summary>
        /// 数据库升级入口
        /// </summary>
        public static void updateDataBase()
        {
            List<string> chanageSqlFile = GetUpdateResourceList();
            List<string> aSqlList = new List<string>();
            //循环遍历要加载的脚本文件名，从程序集嵌入资源中读取
            foreach (var item in chanageSqlFile)
            {
                // Manifest resource names carry a namespace prefix, so matching uses Contains. Any
                // resource whose name contains the script name is added, possibly several for one
                // item.
                Assembly assemb = Assembly.GetCallingAssembly();
                foreach (var sfile in assemb.GetManifestResourceNames())
                {
                    if (sfile.Contains(item))
                    {
                        using (Stream stream = assemb.GetManifestResourceStream(sfile))
                        {
                            byte[] byFile = new byte[stream.Length];
                            stream.Read(byFile, 0, byFile.Length);
                            aSqlList.Add(Encoding.UTF8.GetString(byFile));
                        }
                    }
                }
            }
            if (aSqlList.Count > 0)
            {
                // TransExecuteNonQuery receives every script as one batch. Its result is only
                // logged, so a failed upgrade does not stop the caller.
                if (BatchUpdate(aSqlList))
                {
                    LogHelper.Write("SQL批处理成功");
                }
                else
                {
                    LogHelper.Write("SQL批处理失败");
                }
            }
        }

        public static void updateAllURl()
        {
            try
            {
                // The table is seeded only when it holds no rows, so later calls leave an existing
                // row unchanged.
                int aCount = Convert.ToInt32(DbHelper.ExecuteScalar("select  count(*) from UT_SysConfig ", null));



                if (aCount <= 0)
                {
                    // Single quotes are doubled so the configured version can sit inside a SQL
                    // string literal. DataVersion receives this install version, and SysVersion
                    // receives the calling assembly's version.
                    string installVersion = System.Configuration.ConfigurationManager.AppSettings["InstallVersion"].ToString().Replace("'", "''");
                    DbHelper.ExecuteNonQuery("insert into UT_SysConfig(DataVersion,SysVersion)  values ('" + installVersion + "','" + Assembly.GetCallingAssembly().GetName().Version.ToString() + "')", null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Write("更新数据库版本报错:" + ex.Message + ex.InnerException + System.Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// 从Internet上下载文件
        /// </summary>
        /// <param name="fileUrl">欲下载文件的Internet地址</param>
        /// <param name="localFilename">下载后的文件保存在本机的完整路径名</param>
        public static void DownFile(string fileUrl, string localFilename)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // DownloadFile overwrites an existing local file. Errors are logged here and
                    // not rethrown, so callers cannot tell that the download failed.
                    client.DownloadFile(fileUrl, localFilename);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Write("拷贝文件出错路径：" + fileUrl + "本地文件路径：" + localFilename);
                LogHelper.Write("拷贝文件出错:" + ex.Message + System.Environment.NewLine + ex.StackTrace);
            }
        }

        public static void RegisterOCX()
        {
            // SysWOW64 exists only on 64-bit Windows, so the two DLLs are copied from the
            // application directory there only in that case and only when absent.
            string sysWow64Dir = Environment.ExpandEnvironmentVariables("%SYSTEMROOT%") + "\\SysWOW64";
            try
            {
                if (Directory.Exists(sysWow64Dir))
                {
                    string msvcrPath = sysWow64Dir + "\\msvcr71.dll";
                    if (!File.Exists(msvcrPath))
                    {
                        string sourcePath = AppDomain.CurrentDomain.BaseDirectory + "\\msvcr71.dll";
                        File.Copy(sourcePath, msvcrPath);
                    }
                    string msvcpPath = sysWow64Dir + "\\MSVCP71.dll";
                    if (!File.Exists(msvcpPath))
                    {
                        string sourcePath = AppDomain.CurrentDomain.BaseDirectory + "\\MSVCP71.dll";
                        File.Copy(sourcePath, msvcpPath);
                    }
                }
                // A control that cannot be loaded throws at this call, and the catch logs it like
                // a negative HRESULT.
                int hresult = DllRegisterServer();
                if (hresult < 0)
                {
                    LogHelper.Write("OCX组件注册失败");

                }
            }
            catch (Exception ex)
            {
                LogHelper.Write("OCX组件注册失败" + ex.Message);
            }
        }






        #endregion

    }
}
