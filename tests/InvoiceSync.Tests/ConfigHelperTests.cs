/*
 * Tests ConfigHelper against the test host's own config file. Values set through it must read
 * back, and missing or empty names must give null. The upgrade service address must be written
 * into the main program's config and read back.
 */
using System;
using System.Configuration;
using System.IO;
using InvoiceSync.Core.Utilites;
using Xunit;

namespace InvoiceSync.Tests
{
    public class ConfigHelperTests
    {
        [Fact]
        public void SetsAndReadsAnAppSettingAndAConnectionString()
        {
            // A fresh key each run keeps earlier runs from changing the results, which show
            // SetAppSettingValue giving 1 for a new key and 0 for an existing one.
            string key = "Test" + Guid.NewGuid().ToString("N");
            Assert.Equal(1, ConfigHelper.SetAppSettingValue(key, "one"));
            Assert.Equal(0, ConfigHelper.SetAppSettingValue(key, "two"));
            Assert.Equal("two", ConfigHelper.GetAppSettingValue(key));

            // SetConnection's codes run the other way: 0 when the name is new and 1 when it
            // replaces an existing entry.
            Assert.Equal(0, ConfigHelper.SetConnection(key, "srv", "db"));
            Assert.Equal(1, ConfigHelper.SetConnection(key, "srv", "db2"));
            Assert.Equal("Data Source=srv;Initial Catalog=db2;Integrated Security=True",
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).ConnectionStrings.ConnectionStrings[key].ConnectionString);
            // The InvoiceSync connection must already be present in the host's config for this to
            // pass.
            Assert.Equal("Data Source=.;Initial Catalog=InvoiceSync;Integrated Security=True", ConfigHelper.GetConnection("InvoiceSync"));
        }

        [Fact]
        public void EmptyOrMissingKeysGiveNull()
        {
            // An empty server name gives null rather than a code.
            Assert.Null(ConfigHelper.SetConnection("TestDb", "", "db"));
            Assert.Null(ConfigHelper.GetConnection(""));
            Assert.Null(ConfigHelper.GetConnection("NoSuchConnection"));
            Assert.Null(ConfigHelper.GetAppSettingValue("NoSuchKey"));
        }

        [Fact]
        public void SetsAndReadsTheUpgradeServiceAddressInBothProgramsConfigs()
        {
            // GetXmlValue splits the program path on backslashes, so here both files are read from
            // the current folder; SetXmlValue writes the main program's beside the test host.
            string main = "增值税电子普通发票软件.exe.config", updater = "BRILELIN.UpdateApp.exe.config";
            string mainBesideHost = System.Windows.Forms.Application.StartupPath + "\\" + main;
            string current = Environment.CurrentDirectory, folder = Path.Combine(Path.GetTempPath(), "InvoiceSyncTests", Guid.NewGuid().ToString("N"));
            string Config(string section, string name) => "<configuration><applicationSettings><" + section + "><setting name=\"" + name + "\" serializeAs=\"String\"><value>http://old/</value></setting></" + section + "></applicationSettings></configuration>";
            Directory.CreateDirectory(folder);
            // The current folder changes before the writes, so the relative updater path lands in
            // the temporary folder. The finally block restores it even when an assertion fails.
            Environment.CurrentDirectory = folder;
            File.WriteAllText(mainBesideHost, Config("增值税电子普通发票软件.Properties.Settings", "增值税电子普通发票软件_UpgradeSvc_UpgradeService"));
            File.WriteAllText(updater, Config("BRILELIN.UpdateApp.Properties.Settings", "BRILELIN_UpdateApp_UpgradeSvc_UpgradeService"));
            try
            {
                ConfigHelper.SetXmlValue("http://127.0.0.1:8090/UpgradeService.asmx");
                File.Copy(mainBesideHost, main, true);
                Assert.Equal("http://127.0.0.1:8090/UpgradeService.asmx", ConfigHelper.GetXmlValue("增值税电子普通发票软件_UpgradeSvc_UpgradeService"));
                Assert.Equal("http://127.0.0.1:8090/UpgradeService.asmx", ConfigHelper.GetXmlValue("any"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
                File.Delete(mainBesideHost);
            }
        }
    }
}
