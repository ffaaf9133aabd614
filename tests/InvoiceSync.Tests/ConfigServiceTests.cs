/*
 * Exercises ConfigImpl on the shared test database, and the constructor empties UT_Config before
 * each test. The tests cover adding, finding, updating, listing and deleting taxpayer rows, and
 * listing only rows with a platform code. They also check how each call answers a taxpayer that
 * does not exist.
 */
using System.Linq;
using InvoiceSync.Application.DataObjects;
using InvoiceSync.Application.Implementations;
using Xunit;

namespace InvoiceSync.Tests
{
    /// <summary>
    /// Joining the Database collection means the fixture builds the database once and these tests
    /// never run alongside other database tests.
    /// </summary>
    [Collection("Database")]
    public class ConfigServiceTests
    {
        public ConfigServiceTests()
        {
            DatabaseFixture.Clear("UT_Config");
        }

        [Fact]
        public void AddFindUpdateListAndDeleteTaxpayers()
        {
            var service = new ConfigImpl();
            Assert.True(service.Add(new ConfigDataObject { NSRSBH = "110101000000001", FJH = "0", PATH = "C:\\A\\Bin" }));
            Assert.True(service.Add(new ConfigDataObject { NSRSBH = "110101000000002", FJH = "1", PATH = "C:\\B\\Bin", CXPL = "30", QSSJ = "2026-02-01" }));
            // The optional fields CXPL and QSSJ are stored and returned exactly as given.
            Assert.Equal("30|2026-02-01", service.GetAllList().Where(x => x.FJH == "1").Select(x => x.CXPL + "|" + x.QSSJ).Single());
            Assert.True(service.Exist("110101000000001"));

            // The row is found by NSRSBH, and the asserts that follow show PATH and QSSJ replaced.
            Assert.True(service.Update(new ConfigDataObject { NSRSBH = "110101000000001", FJH = "0", PATH = "C:\\A2\\Bin", QSSJ = "2026-01-01" }));
            ConfigDataObject found = service.GetConfigDataObject("110101000000001");
            Assert.Equal("C:\\A2\\Bin", found.PATH);
            Assert.Equal("2026-01-01", found.QSSJ);
            Assert.Equal(new[] { "110101000000001", "110101000000002" }, service.GetAllList().Select(x => x.NSRSBH).OrderBy(x => x));

            Assert.True(service.Delete("110101000000001"));
            Assert.False(service.Exist("110101000000001"));
            Assert.Single(service.GetAllList());

            // A list in parentheses deletes every taxpayer not named in it.
            service.Add(new ConfigDataObject { NSRSBH = "110101000000003", FJH = "0", PATH = "C:\\C" });
            // The table now holds 110101000000002 and 110101000000003. The list names 003, so 002
            // is deleted and 003 stays, while 009 matches no row.
            Assert.True(service.Delete("('110101000000003', '110101000000009')"));
            Assert.Equal("110101000000003", service.GetAllList().Single().NSRSBH);
        }

        [Fact]
        public void GetAllListWithPtbmListsOnlyRowsWithAPlatformCode()
        {
            var service = new ConfigImpl();
            service.Add(new ConfigDataObject { NSRSBH = "110101000000003", FJH = "0", PATH = "C:\\C" });
            // This row is written with plain SQL so it carries PTBM. The row from Add has none and
            // is left out.
            InvoiceSync.DBUtility.DbHelper.ExecuteNonQuery("insert into UT_Config(NSRSBH,FJH,PATH,PTBM) values ('110101000000004','0','C:\\D','P01')", null);
            Assert.Equal("110101000000004", service.GetAllListWithPtbm().Single().NSRSBH);
        }

        [Fact]
        public void MissingTaxpayerGivesNullAndFalse()
        {
            var service = new ConfigImpl();
            Assert.Null(service.GetConfigDataObject("000000000000000"));
            Assert.False(service.Exist("000000000000000"));
            // Updating or deleting an absent taxpayer answers false rather than throwing.
            Assert.False(service.Update(new ConfigDataObject { NSRSBH = "000000000000000", FJH = "0" }));
            Assert.False(service.Delete("000000000000000"));
        }
    }
}
