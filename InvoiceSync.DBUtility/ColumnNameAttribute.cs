/*
 * Custom attribute that holds a physical database column name, passed to the constructor and kept
 * in a private field behind the read-write ColumnName property.
 */
using System;

namespace InvoiceSync.DBUtility
{
    public class ColumnNameAttribute : Attribute
    {
        private string columnName;
        /// <summary>
        /// 列名
        /// </summary>
        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        /// <summary>
        /// 初始化列名
        /// </summary>
        /// <param name="columnName">物理库的列名</param>
        public ColumnNameAttribute(string columnName)
        {
            // Assigned through the property setter with no check, so a null or empty name is
            // stored as given.
            this.ColumnName = columnName;
        }
    }
}
