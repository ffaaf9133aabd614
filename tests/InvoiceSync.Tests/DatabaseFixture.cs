using System;
using System.IO;
using InvoiceSync.Client.Library;
using InvoiceSync.DBUtility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InvoiceSync.Tests
{
    /// <summary>
    /// A new database made by InitializeData for the run; each test class empties the tables it uses.
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            string dbFolder = string.Format("{0}DB\\", AppDomain.CurrentDomain.BaseDirectory);
            if (Directory.Exists(dbFolder))
            {
                Directory.Delete(dbFolder, true);
            }
            InitializeData.Initialize();
        }

        public static void Clear(params string[] tables)
        {
            foreach (string table in tables)
            {
                DbHelper.ExecuteNonQuery("delete from " + table, null);
            }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
