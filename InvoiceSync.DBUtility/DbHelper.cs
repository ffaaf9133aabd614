/*
 * Wraps access to one SQLite database file. Each public call reads the app settings for its
 * connection string, opens its own connection, runs the SQL and disposes everything before
 * returning, so no connection outlives a call. QueryForList maps result columns to writable
 * properties, QueryForObject converts a scalar, and TransExecuteNonQuery runs a batch inside one
 * transaction. The shared CreateCommand and ChangeType helpers do the parameter binding and type
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;

namespace InvoiceSync.DBUtility
{
    /// <summary>
    /// SQLite访问帮助类：打开 InitializeData 创建的数据库 {应用目录}DB\{DBName}
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// 连接字符串，密码与 InitializeData 设置的一致
        /// </summary>
        private static string ConnectionString
        {
            get
            {
                // BaseDirectory ends with a separator, so base X\ and DBName d.db give X\DB\d.db;
                // both settings are reread on every access.
                string dbFile = string.Format("{0}DB\\{1}", AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DBName"]);
                // The native open sees the path as given, so the separators are made the platform's.
                return "Data Source=" + dbFile.Replace('\\', Path.DirectorySeparatorChar) + ";Password=" + ConfigurationManager.AppSettings["DBPassword"];
            }
        }

        /// <summary>
        /// A null array means no parameters; TransExecuteNonQuery builds its own commands and never
        /// comes through here.
        /// </summary>
        private static SQLiteCommand CreateCommand(SQLiteConnection conn, string sql, SQLiteParameter[] parameters)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, conn);
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }

        /// <summary>
        /// 执行SQL，返回影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string sql, SQLiteParameter[] parameters)
        {
            // Disposing the connection closes it even when the command throws, and the exception
            // still reaches the caller.
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = CreateCommand(conn, sql, parameters))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 执行SQL，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = CreateCommand(conn, sql, parameters))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// 查询列表：列按名称（或 ColumnNameAttribute）对应属性，DBNull 保留默认值
        /// </summary>
        public static List<T> QueryForList<T>(string sql, SQLiteParameter[] parameters) where T : new()
        {
            List<T> result = new List<T>();
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = CreateCommand(conn, sql, parameters))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    // The lookup is case-insensitive, so a column nsrsbh fills NSRSBH; if two
                    // properties claim one name, only the later one stays.
                    Dictionary<string, PropertyInfo> columns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                    foreach (PropertyInfo property in typeof(T).GetProperties())
                    {
                        ColumnNameAttribute attribute = (ColumnNameAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnNameAttribute));
                        // Read-only properties are left out, so their columns are skipped like
                        // unknown ones.
                        if (property.CanWrite)
                        {
                            columns[attribute != null ? attribute.ColumnName : property.Name] = property;
                        }
                    }
                    while (reader.Read())
                    {
                        T item = new T();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            PropertyInfo property;
                            // NULL values and unmatched columns are skipped, so the property keeps
                            // whatever value T's constructor gave it.
                            if (reader.IsDBNull(i) || !columns.TryGetValue(reader.GetName(i), out property))
                            {
                                continue;
                            }
                            // A value that cannot be converted throws and ends the whole query,
                            // with no list returned.
                            property.SetValue(item, ChangeType(reader.GetValue(i), property.PropertyType));
                        }
                        result.Add(item);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 查询单个值
        /// </summary>
        public static T QueryForObject<T>(string sql, SQLiteParameter[] parameters)
        {
            object value = ExecuteScalar(sql, parameters);
            // ExecuteScalar gives null when no row comes back and DBNull for a NULL value; both
            // become default(T), which is 0 for int and null for string.
            if (value == null || value == DBNull.Value)
            {
                return default(T);
            }
            return (T)ChangeType(value, typeof(T));
        }

        /// <summary>
        /// 在一个事务内执行全部SQL，失败回滚并返回false
        /// </summary>
        public static bool TransExecuteNonQuery(List<string> sqlList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        // Statements run in list order on one connection; the first failure ends
                        // the loop and the rollback undoes the earlier ones. An empty list commits
                        // at once and returns true.
                        foreach (string sql in sqlList)
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn, trans))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                        trans.Commit();
                        return true;
                    }
                    catch (Exception)
                    {
                        // The exception is not passed on, so the caller gets only false.
                        trans.Rollback();
                        return false;
                    }
                }
            }
        }

        private static object ChangeType(object value, Type type)
        {
            // Nullable targets are converted to their underlying type, because Convert.ChangeType
            // cannot produce a Nullable; for int?, an int is returned. A value already of the
            // target type passes through unchanged.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsInstanceOfType(value) ? value : Convert.ChangeType(value, target);
        }
    }
}
