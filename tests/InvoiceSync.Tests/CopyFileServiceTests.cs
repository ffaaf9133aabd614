/*
 * Exercises CopyFileImpl on UT_COPYFILE, which is emptied along with UT_Config before each test.
 * An added invoice stays unfinished until marked finished, and Update changes flags without
 * finishing it. File-name queries and Delete find the row by its file name. Missing rows, and
 * names without an underscore, give null or false. Invoice builds one fixed invoice per number so
 * results can be compared with known values.
 */
using System;
using System.Linq;
using InvoiceSync.Application.DataObjects;
using InvoiceSync.Application.Implementations;
using Xunit;

namespace InvoiceSync.Tests
{
    [Collection("Database")]
    public class CopyFileServiceTests
    {
        public CopyFileServiceTests()
        {
            DatabaseFixture.Clear("UT_COPYFILE", "UT_Config");
        }

        private static CopyFileDataObject Invoice(string fphm)
        {
            // KPRQ is fixed so the stored value can be compared exactly, while OPERATEDATE is
            // simply the current time.
            return new CopyFileDataObject { NSRSBH = "110101000000001", FJH = "0", FPDM = "1100000000", FPHM = fphm, FPZL = "2", ZFBZ = "0", XFBZ = "0", ISFINISHED = "0", HJJE = "100.00", HJSE = "6.00", KPRQ = new DateTime(2026, 12, 1), OPERATEDATE = DateTime.Now };
        }

        [Fact]
        public void AddedInvoiceIsUnfinishedUntilUpdatePdfFinish()
        {
            var service = new CopyFileImpl();
            Assert.Equal(1, service.Add(Invoice("00000001")));
            Assert.True(service.Exists(Invoice("00000001")));

            CopyFileDataObject stored = service.GetAllNotFinisedList("110101000000001").Single();
            Assert.Equal(new DateTime(2026, 12, 1), stored.KPRQ);
            Assert.Equal("100.00", stored.HJJE);
            // The cast picks the DateTime? overload over the string one, and with null it still
            // finds the single unfinished invoice.
            Assert.Single(service.GetAllNotFinisedList((DateTime?)null));

            stored.ISFINISHED = "1";
            stored.BYZD3 = "uploaded";
            // UpdatePDFFinish stores ISFINISHED and BYZD3 from the object, as the next two asserts
            // show.
            Assert.True(service.UpdatePDFFinish(stored));
            Assert.Empty(service.GetAllNotFinisedList((DateTime?)null));
            Assert.Equal("uploaded", service.Get("FPHM='00000001'").BYZD3);
        }

        [Fact]
        public void UpdateChangesFlagsAndKeepsTheRecordUnfinished()
        {
            var service = new CopyFileImpl();
            service.Add(Invoice("00000002"));
            CopyFileDataObject changed = Invoice("00000002");
            changed.ZFBZ = "1";
            Assert.Equal(1, service.Update(changed));
            Assert.Equal("1", service.Get("FPHM='00000002'").ZFBZ);
            Assert.Single(service.GetAllNotFinisedList("110101000000001"));
        }

        [Fact]
        public void FileNameQueriesAndDeleteMatchOnFileName()
        {
            var service = new CopyFileImpl();
            service.Add(Invoice("00000003"));
            CopyFileDataObject pdf = Invoice("00000003");
            pdf.ISFINISHED = "1";
            pdf.FILENAME = "1100000000_00000003.pdf";
            pdf.FILEPATH = "/srv/pdf";
            // FinishPDF stores the finished flag together with the file name and path that the
            // later queries match on.
            Assert.True(service.FinishPDF(pdf));
            Assert.Empty(service.GetAllNotFinisedList((DateTime?)null));
            Assert.True(service.Exists("1100000000_00000003.pdf"));
            CopyFileDataObject found = service.GetList("1100000000_00000003.pdf").Single();
            Assert.Equal("00000003", found.FPHM);
            Assert.Equal("/srv/pdf", found.FILEPATH);
            // Delete gets only FPDM and FILENAME, yet it removes the row, so FPHM is not needed
            // here.
            Assert.Equal(1, service.Delete(new CopyFileDataObject { FPDM = "1100000000", FILENAME = "1100000000_00000003.pdf" }));
            Assert.Null(service.Get("FPHM='00000003'"));
        }

        [Fact]
        public void MissingRowsAndShortFileNamesGiveNullOrFalse()
        {
            var service = new CopyFileImpl();
            Assert.Null(service.Get("FPHM='99999999'"));
            Assert.False(service.Exists("nounderscore.pdf"));
            Assert.Null(service.GetList("nounderscore.pdf"));
            // Marking an invoice that was never added answers false.
            Assert.False(service.UpdatePDFFinish(Invoice("99999999")));
        }
    }
}
