/*
 * Creates or upgrades the local SQLite database from an XML script embedded in the assembly. The
 * database file sits in a DB folder under the base directory and is named by the DBName setting;
 * checkDataBaseExist reports whether both the folder and the file are present. Initialize calls
 * ExecuteScript, which creates a missing folder and file and sets the DBPassword password only on
 * a new file. It then runs each table's Create, Alter, SetupData, UpdateSql and Drop steps in that
 * order through DbHelper. Exceptions are logged and swallowed, so callers get no failure signal.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Configuration;
using InvoiceSync.Core.Logging;
using InvoiceSync.DBUtility;

namespace InvoiceSync.Client.Library
{
    public class InitializeData
    {
        #region 构造函数

        /// <summary>
        /// Protected, so the class is not instantiated from outside; its public members are static.
        /// </summary>
        protected InitializeData()
        { }

        #endregion


        #region 初始化数据库
        /// <summary>
        /// 初始化数据库
        /// </summary>
        public static void Initialize()
        {
            //数据库脚本
            ExecuteScript();

        }
        #endregion

        #region 检查数据库是否存在

          /// <summary>
        /// 检查数据库是否存在
        /// </summary>
        /// <returns>Boolean</returns>
        public static bool  checkDataBaseExist()
        {
            string dbFile = ConfigurationManager.AppSettings["DBName"].ToString();
            // Ends with a backslash so the configured file name can be appended directly.
            string DBPath = string.Format("{0}DB\\", AppDomain.CurrentDomain.BaseDirectory);

            if (!Directory.Exists(DBPath ))//目录不存在的情况
            {
                return false;
            }
            else
            {
                //当目录存在时候检查数据库是否存在

                string DBFile = DBPath + dbFile;
                if (!File.Exists(DBFile))//数据库文件不存在的情况
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
        #region 创建、修改数据库脚本

        /// <summary>
        /// 创建、修改数据库脚本
        /// </summary>
        private static void ExecuteScript()
        {
            try
            {

                // The name must match the embedded resource exactly; otherwise no stream is found,
                // loading fails, and the failure is only logged.
                Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                 "InvoiceSync.Client.Library.Resources.InitializeScript.xml");
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(xmlStream);

                string dbFile = ConfigurationManager.AppSettings["DBName"].ToString();
                string DBPath = string.Format("{0}DB\\", AppDomain.CurrentDomain.BaseDirectory);

                #region 创建数据库存储目录

                if (!Directory.Exists(DBPath))
                {
                    Directory.CreateDirectory(DBPath);
                }

                #endregion

                // Records whether the file was created in this call, so the password is set only
                // on a brand-new database and an existing file is left unchanged.
                bool isCreateNewFile = false;
                string DBFile = DBPath + dbFile;

                #region 创建新数据库文件

                if (!File.Exists(DBFile))
                {
                    isCreateNewFile = true;
                    SQLiteConnection.CreateFile(DBFile);
                }

                #endregion

                #region 新创建的数据库设置数据库连接密码

                if (isCreateNewFile)
                {

                    using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DBFile))
                    {
                        conn.Open();
                        conn.ChangePassword(ConfigurationManager.AppSettings["DBPassword"]);
                    }
                }

                #endregion

                #region 初始化数据库表：创建、修改表结构、初始值数据等
                // Takes the first Tables element anywhere in the document; its children are
                // handled in document order.
                XmlNode tablesNode = xmldoc.SelectSingleNode("//Tables");

                if (tablesNode != null && tablesNode.ChildNodes.Count > 0)
                {

                    for (int i = 0; i < tablesNode.ChildNodes.Count; i++)
                    {

                        // A table's steps all finish before the next table starts, so a later
                        // table's scripts can rely on earlier tables.
                        XmlNode tableNode = tablesNode.ChildNodes[i];

                        //表创建
                        DBScriptExcute(tableNode, "Create");
                        //表修改
                        DBScriptExcute(tableNode, "Alter");
                        //表数据初始化
                        DBScriptExcute(tableNode, "SetupData");
                        
                        // Runs after data seeding and before Drop.
                        DBScriptExcute(tableNode, "UpdateSql");
                        //表删除
                        DBScriptExcute(tableNode, "Drop");
                       

                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                // An error in any table stops the loop, so the tables after it are not processed
                // on this run.
                LogHelper.Write("初始化：创建数据库:" + ex.Message + ex.InnerException + System.Environment.NewLine + ex.StackTrace);
            }

        }
        #endregion




        #region 脚本执行
        /// <summary>
        /// 脚本执行
        /// </summary>
        /// <param name="tableNode">当前表节点</param>
        /// <param name="nodeName">脚本节点名称</param>
        /// <returns>执行时为影响的行数，未执行时为9999</returns>
        private static int DBScriptExcute(XmlNode tableNode, string nodeName)
        {

            // Each step element and its IsRun attribute must exist; a missing one throws and ends
            // the whole script run in the caller's catch.
            XmlElement element = tableNode[nodeName];
            // The comparison is exact and case-sensitive, so "True" or "1" skips the step.
            if (element.Attributes["IsRun"].Value == "true")
            {
                return DbHelper.ExecuteNonQuery(element.InnerText, null);
            }
            else

                return 9999;
        }
        #endregion

       
    }
}
