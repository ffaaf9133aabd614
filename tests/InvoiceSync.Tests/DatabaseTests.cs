/*
 * Checks the SQLite database setup. Initialization must leave the three named tables, the
 * version-seeding call must be repeatable and record the assembly version, and a failing batch
 * must leave no partial rows. Each test clears the table it counts before acting.
 */
using System;
using InvoiceSync.Client.Library;
using InvoiceSync.DBUtility;
using Xunit;

namespace InvoiceSync.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so classes that clear and count
    /// these shared tables cannot interfere with each other.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        [Fact]
        public void InitializeCreatesTheDatabaseAndItsTables()
        {
            Assert.True(InitializeData.checkDataBaseExist());
            // The expected counts are longs because SQLite returns count(*) as a 64-bit integer.
            Assert.Equal(3L, DbHelper.ExecuteScalar("select count(*) from sqlite_master where type='table' and name in ('UT_Config','UT_COPYFILE','UT_SysConfig')", null));
        }

        [Fact]
        public void UpdateAllUrlSeedsTheVersionRowOnce()
        {
            DatabaseFixture.Clear("UT_SysConfig");
            AppLibrary.updateAllURl();
            // The second call must not insert a second row, or the count below becomes 2.
            AppLibrary.updateAllURl();
            Assert.Equal(1L, DbHelper.ExecuteScalar("select count(*) from UT_SysConfig", null));
            Assert.Equal(typeof(DatabaseTests).Assembly.GetName().Version.ToString(), DbHelper.ExecuteScalar("select SysVersion from UT_SysConfig", null));
        }

        [Fact]
        public void BatchUpdateRollsBackAllOnAFailure()
        {
            DatabaseFixture.Clear("UT_SysConfig");
            // The second statement names a missing table, so the first insert has to be undone
            // with it and the count stays 0.
            bool ok = AppLibrary.BatchUpdate(new System.Collections.Generic.List<string> { "insert into UT_SysConfig(DataVersion) values ('x')", "insert into NoSuchTable values (1)" });
            Assert.False(ok);
            Assert.Equal(0L, DbHelper.ExecuteScalar("select count(*) from UT_SysConfig", null));
        }
    }
}
