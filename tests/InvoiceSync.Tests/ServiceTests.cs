using System;
using System.IO;
using InvoiceSync.Client.Library;
using InvoiceSync.DBUtility;
using InvoiceSync.WinService;
using Xunit;

namespace InvoiceSync.Tests
{
    /// <summary>
    /// The database and update checks as the service runs them: the version check and upgrade scripts of
    /// the service's own assembly, and the update check and download against the upgrade stand-in.
    /// </summary>
    [Collection("Database")]
    public class ServiceTests
    {
        [Fact]
        public void ServiceUpgradesTheDatabaseToItsVersionWithItsScripts()
        {
            DatabaseFixture.Clear("UT_SysConfig");
            InvoiceSyncService.PrepareDataBase();
            Assert.Equal("1.0.0.1001", AppLibrary.DbVersion);
            Assert.Equal("1.0.0.1001", DbHelper.ExecuteScalar("select SysVersion from UT_SysConfig", null));
        }

        [Fact]
        public void UpgradeScriptsAreThoseAfterTheDatabaseVersion()
        {
            DatabaseFixture.Clear("UT_SysConfig");
            DbHelper.ExecuteNonQuery("insert into UT_SysConfig(DataVersion) values ('1.0.0.1001')", null);
            Assert.Empty(AppLibrary.GetUpdateResourceList());
            DbHelper.ExecuteNonQuery("update UT_SysConfig set DataVersion=''", null);
            Assert.Equal(new[] { "V1.0.0.1001.sql" }, AppLibrary.GetUpdateResourceList());
        }

        [Fact]
        public void UpdateCheckFindsTheNewerVersionAndDownloadsItsFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), "InvoiceSyncTests", Guid.NewGuid().ToString("N"));
            string versionFolder = Path.Combine(folder, "Upgrade", "InvoiceSync", "1.0.0.1002");
            Directory.CreateDirectory(versionFolder);
            File.WriteAllText(Path.Combine(folder, "Upgrade", "InvoiceSync.txt"), "[VersionInfo]\nVersion=1.0.0.1002\nDescription=test\n[Files]\nA.dll\nB.txt\n");
            File.WriteAllText(Path.Combine(versionFolder, "A.dll"), "a");
            File.WriteAllText(Path.Combine(versionFolder, "B.txt"), "b");
            string settings = Path.Combine(folder, "UpgradeService.ini");
            File.WriteAllText(settings, "GetServerUrl=http://127.0.0.1:18092\nGetUpgradeFileDir=Upgrade\n");
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string update = string.Format("{0}Update", baseDir);

            string version;
            using (var server = StubServer.Program.Start(18092, settings, folder, Path.Combine(folder, "received")))
            {
                Assert.False(AppLibrary.CheckClientUpdate(out version));
                Assert.Equal("1.0.0.1002", version);
                // The test domain's base folder has no trailing separator; the service's has one, so
                // there the check and the download name the same InvoiceSync.ini.
                File.Copy(baseDir + "InvoiceSync.ini", baseDir + "\\InvoiceSync.ini", true);
                Assert.True(DownUpdate.DownFile(version));

                // Part by part, 0.9.0.10 is older than this assembly's 1.0.0.0.
                File.WriteAllText(Path.Combine(folder, "Upgrade", "InvoiceSync.txt"), "[VersionInfo]\nVersion=0.9.0.10\n");
                Assert.True(AppLibrary.CheckClientUpdate(out version));
            }
            Assert.Equal("a", File.ReadAllText(Path.Combine(update, "A.dll")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(update, "B.txt")));

            Assert.True(AppLibrary.CheckClientUpdate(out version));
            Assert.Equal("", version);
        }
    }
}
