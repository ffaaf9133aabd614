using System;
using System.Configuration;
using InvoiceSync.Core.Utilites;
using Xunit;

namespace InvoiceSync.Tests
{
    public class ConfigHelperTests
    {
        [Fact]
        public void SetsAndReadsAnAppSettingAndAConnectionString()
        {
            string key = "Test" + Guid.NewGuid().ToString("N");
            Assert.Equal(1, ConfigHelper.SetAppSettingValue(key, "one"));
            Assert.Equal(0, ConfigHelper.SetAppSettingValue(key, "two"));
            Assert.Equal("two", ConfigHelper.GetAppSettingValue(key));

            Assert.Equal(0, ConfigHelper.SetConnection(key, "srv", "db"));
            Assert.Equal(1, ConfigHelper.SetConnection(key, "srv", "db2"));
            Assert.Equal("Data Source=srv;Initial Catalog=db2;Integrated Security=True",
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).ConnectionStrings.ConnectionStrings[key].ConnectionString);
            Assert.Equal("Data Source=.;Initial Catalog=InvoiceSync;Integrated Security=True", ConfigHelper.GetConnection("InvoiceSync"));
        }

        [Fact]
        public void EmptyOrMissingKeysGiveNull()
        {
            Assert.Null(ConfigHelper.SetConnection("TestDb", "", "db"));
            Assert.Null(ConfigHelper.GetConnection(""));
            Assert.Null(ConfigHelper.GetConnection("NoSuchConnection"));
            Assert.Null(ConfigHelper.GetAppSettingValue("NoSuchKey"));
        }
    }
}
