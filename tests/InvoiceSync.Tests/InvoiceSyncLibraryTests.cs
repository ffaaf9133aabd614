/*
 * Drives taxpayer discovery and invoice copying end to end. Taxpayers come from registry keys and
 * the client's config file. CopyFile reads a query answer and per-invoice detail XML from the
 * taxpayer's Bin folder, records each invoice in UT_COPYFILE, uploads those whose detail matches
 * to the local HTTP server and marks them finished. Each instance gets its own temporary folder,
 * clears UT_Config and UT_COPYFILE in the constructor, and deletes the registry keys in Dispose.
 * Results are checked through the stored rows, the taxpayer's QSSJ and the files the server writes
 * into the received folder.
 */
using System;
using System.IO;
using System.Linq;
using InvoiceSync.Client.Library;
using InvoiceSync.DBUtility;
using Microsoft.Win32;
using Xunit;

namespace InvoiceSync.Tests
{
    /// <summary>
    /// Taxpayer registration, invoice query and upload through InvoiceSyncLibrary as the service calls it, with the device stand-in
    /// answering from files in the taxpayer's folder and the platform stand-in on 127.0.0.1.
    /// </summary>
    [Collection("Database")]
    public class InvoiceSyncLibraryTests : IDisposable
    {
        private const string Nsrsbh = "110101000000001";
        /// <summary>
        /// xUnit builds a new instance for each test, so a fresh GUID folder keeps one test's
        /// device files and uploads away from the next.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "InvoiceSyncTests", Guid.NewGuid().ToString("N"));
        private readonly string bin;
        private readonly System.Net.HttpListener platform;

        public InvoiceSyncLibraryTests()
        {
            DatabaseFixture.Clear("UT_Config", "UT_COPYFILE");
            // A Bin folder under the '.1' folder matches the layout InitialNSRInfo produces for
            // machine 1, which is the registry folder plus Bin.
            bin = Path.Combine(folder, Nsrsbh + ".1", "Bin");
            Directory.CreateDirectory(bin);
            string settings = Path.Combine(folder, "UpgradeService.ini");
            File.WriteAllText(settings, "");
            // The server gets an empty settings file and the received folder, which is where the
            // uploads checked below are written.
            platform = StubServer.Program.Start(18091, settings, folder, Path.Combine(folder, "received"));
        }

        public void Dispose()
        {
            platform.Close();
            // With false, DeleteSubKeyTree does not throw when a test never created the key.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\BRILELIN", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\BRILELIN.Client.exe", false);
        }

        private static string Jl(string fphm)
        {
            // Builds one query record with a fixed FPDM, so only FPHM varies; Detail names its
            // file from the same FPDM and FPHM.
            return "<RESPONSE_JL><FPDM>1100000000</FPDM><FPHM>" + fphm + "</FPHM><FPZL>2</FPZL><KPRQ>2026-12-01 10:00:00</KPRQ><HJJE>100.00</HJJE><HJSE>6.00</HJSE><ZFBZ>0</ZFBZ><XFBZ>0</XFBZ></RESPONSE_JL>";
        }

        private void Device(string file, string qssj, params string[] jls)
        {
            // CopyFile with 1 reads QueryMainInfo.xml and CopyFile with 2 reads
            // QueryMainInfoPS.xml. QSSJ is the value the main query stores.
            File.WriteAllText(Path.Combine(bin, file), "<?xml version=\"1.0\" encoding=\"UTF-8\"?><root><RESPONSE_QUERYMAIN><QSSJ>" + qssj + "</QSSJ><RESPONSE_JLS>" + string.Concat(jls) + "</RESPONSE_JLS></RESPONSE_QUERYMAIN></root>");
        }

        private void Detail(string fphm, string fphmInDetail)
        {
            // The separate fphmInDetail argument lets a test write a detail whose FPHM differs
            // from its file name. With an empty FPHM, the invoice ends with ISFINISHED 2 and is
            // not uploaded.
            File.WriteAllText(Path.Combine(bin, "1100000000_" + fphm + ".xml"), "<?xml version=\"1.0\" encoding=\"UTF-8\"?><root><FPZT_JLS><FPZT_JL><FPT><FPZL>2</FPZL><FPDM>1100000000</FPDM><FPHM>" + fphmInDetail
                + "</FPHM><KPRQ>2026-12-01 10:00:00</KPRQ><KPJH>1</KPJH><XFSH>" + Nsrsbh + "</XFSH><XFMC>销方</XFMC><GFSH>91110000000000000X</GFSH><GFMC>购方</GFMC><HJJE>100.00</HJJE><HJSE>6.00</HJSE><ZFBZ>0</ZFBZ><BZ></BZ></FPT>"
                + "<SPH_JLS><SPH><FPMXXH>1</FPMXXH><FPHXZ>0</FPHXZ><SPMC>服务费</SPMC><SL>1</SL><DJ>100.00</DJ><JE>100.00</JE><SLV>0.06</SLV><SE>6.00</SE></SPH></SPH_JLS></FPZT_JL></FPZT_JLS></root>");
        }

        private void AddTaxpayer()
        {
            // PATH is the Bin folder itself, and FJH "1" matches the ".1" in the folder name.
            InvoiceSyncLibrary.ConfigService.Add(new Application.DataObjects.ConfigDataObject { NSRSBH = Nsrsbh, FJH = "1", PATH = bin });
        }

        private static string Qssj()
        {
            // Stays null until a main query that holds invoices advances it.
            return InvoiceSyncLibrary.ConfigService.GetConfigDataObject(Nsrsbh).QSSJ;
        }

        [Fact]
        public void InitialNsrInfoReadsTheRegistryAndTheClientConfig()
        {
            // Value names under the taxpayer's key are machine numbers and their values are
            // folders; InitialNSRInfo appends Bin to each.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\BRILELIN\NSRInfo\" + Nsrsbh))
            {
                key.SetValue("0", Path.Combine(folder, Nsrsbh));
                key.SetValue("1", Path.Combine(folder, Nsrsbh + ".1"));
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\BRILELIN.Client.exe"))
            {
                // The default value points at the client executable, and the config is read beside
                // it as that file name plus .Config.
                key.SetValue("", Path.Combine(folder, "BRILELIN.Client.exe"));
            }
            // The config moves machine 1's folder, adds a taxpayer the registry lacks (machine 3),
            // and has a key with no dot, which produces no row.
            File.WriteAllText(Path.Combine(folder, "BRILELIN.Client.exe.Config"), "<configuration><nsrpath><add key=\"" + Nsrsbh + ".1\" value=\"D:\\Moved\" /><add key=\"110101000000002.3\" value=\"D:\\Other\" /><add key=\"nofjh\" value=\"D:\\X\" /></nsrpath></configuration>");

            InvoiceSyncLibrary.InitialNSRInfo();

            var rows = InvoiceSyncLibrary.ConfigService.GetAllList().Select(x => x.NSRSBH + "|" + x.FJH + "|" + x.PATH).OrderBy(x => x);
            // Machine 0 keeps its registry folder and machine 1 takes the config's folder instead;
            // both get Bin appended.
            Assert.Equal(new[] { "110101000000001|0|" + Path.Combine(folder, Nsrsbh) + "\\Bin", "110101000000001|1|D:\\Moved\\Bin", "110101000000002|3|D:\\Other\\Bin" }, rows);
        }

        [Fact]
        public void ClientConfigAddsTaxpayersWhenNoneIsStoredYet()
        {
            // The key has no machine values, so every row here must come from the client config.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\BRILELIN\NSRInfo\" + Nsrsbh).Close();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\BRILELIN.Client.exe"))
            {
                key.SetValue("", Path.Combine(folder, "BRILELIN.Client.exe"));
            }
            File.WriteAllText(Path.Combine(folder, "BRILELIN.Client.exe.Config"), "<configuration><nsrpath><add key=\"" + Nsrsbh + ".1\" value=\"D:\\Moved\" /></nsrpath></configuration>");

            InvoiceSyncLibrary.InitialNSRInfo();

            // Single fails if the bare registry key also produced a row.
            Assert.Equal(Nsrsbh + "|1|D:\\Moved\\Bin", InvoiceSyncLibrary.ConfigService.GetAllList().Select(x => x.NSRSBH + "|" + x.FJH + "|" + x.PATH).Single());
        }

        [Fact]
        public void MainQueryStoresUploadsAndFinishesInvoicesAndAdvancesQssj()
        {
            AddTaxpayer();
            // 00000001 gets a matching detail; 00000002 gets a detail whose FPHM is empty.
            Device("QueryMainInfo.xml", "2026-12-02 00:00:00", Jl("00000001"), Jl("00000002"));
            Detail("00000001", "00000001");
            Detail("00000002", "");

            Assert.True(InvoiceSyncLibrary.CopyFile(1, new AUXTOOLLib.AuxTool()));

            // The main query copies QSSJ from the device answer into the taxpayer's config.
            Assert.Equal("2026-12-02 00:00:00", Qssj());
            // Status 1 means the invoice was uploaded; status 2 means its detail did not carry its
            // number.
            Assert.Equal(new[] { "00000001|1", "00000002|2" }, DbHelper.QueryForList<Domain.Entities.CopyFileEntity>("select * from UT_COPYFILE order by FPHM", null).Select(x => x.FPHM + "|" + x.ISFINISHED));
            string received = File.ReadAllText(Path.Combine(folder, "received", "1100000000_00000001.json"));
            Assert.Contains("\"FPHM\":\"00000001\"", received);
            Assert.Contains("服务费", received);
            // Only one file arrived, so the status-2 invoice was stored but never sent.
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "received")));
        }

        [Fact]
        public void BlankVoidedInvoiceWithoutLinesIsUploaded()
        {
            AddTaxpayer();
            Device("QueryMainInfo.xml", "2026-12-02 00:00:00", Jl("00000006"));
            Detail("00000006", "00000006");
            string detail = Path.Combine(bin, "1100000000_00000006.xml");
            // Makes the invoice voided with zero amounts (ZFBZ 1). The next line cuts off the
            // SPH_JLS lines while keeping the XML closed.
            string text = File.ReadAllText(detail).Replace("<HJJE>100.00</HJJE><HJSE>6.00</HJSE><ZFBZ>0</ZFBZ>", "<HJJE>0</HJJE><HJSE>0</HJSE><ZFBZ>1</ZFBZ>");
            File.WriteAllText(detail, text.Substring(0, text.IndexOf("<SPH_JLS>")) + "</FPZT_JL></FPZT_JLS></root>");

            Assert.True(InvoiceSyncLibrary.CopyFile(1, new AUXTOOLLib.AuxTool()));

            Assert.Equal("1", InvoiceSyncLibrary.CopyFileService.Get("FPHM='00000006'").ISFINISHED);
            // The uploaded JSON must carry the text the library writes for such an invoice.
            Assert.Contains("空白发票作废", File.ReadAllText(Path.Combine(folder, "received", "1100000000_00000006.json")));
        }

        [Fact]
        public void AdditionalQueryStoresInvoicesWithoutAdvancingQssj()
        {
            AddTaxpayer();
            Device("QueryMainInfoPS.xml", "2026-12-02 00:00:00", Jl("00000003"));
            Detail("00000003", "00000003");

            // With 2 the invoice is still uploaded and finished, but QSSJ stays unset.
            Assert.True(InvoiceSyncLibrary.CopyFile(2, new AUXTOOLLib.AuxTool()));

            Assert.Null(Qssj());
            Assert.Equal("1", InvoiceSyncLibrary.CopyFileService.Get("FPHM='00000003'").ISFINISHED);
        }

        [Fact]
        public void DeviceAnswersWithoutInvoicesOrWithoutFilesStoreNothing()
        {
            AddTaxpayer();
            // The main answer has no records, and CopyFile with 2 finds no QueryMainInfoPS.xml at
            // all; both calls must still return true.
            Device("QueryMainInfo.xml", "2026-12-02 00:00:00");

            Assert.True(InvoiceSyncLibrary.CopyFile(1, new AUXTOOLLib.AuxTool()));
            Assert.True(InvoiceSyncLibrary.CopyFile(2, new AUXTOOLLib.AuxTool()));

            Assert.Equal(0L, DbHelper.ExecuteScalar("select count(*) from UT_COPYFILE", null));
            // QSSJ is not advanced when the answer held no invoices, even though the answer
            // carried a QSSJ.
            Assert.Null(Qssj());
        }

        [Fact]
        public void InvoiceWithoutDetailStaysUnfinished()
        {
            AddTaxpayer();
            Device("QueryMainInfo.xml", "2026-12-02 00:00:00", Jl("00000004"));

            // No Detail call was made, so the row is kept with ISFINISHED 0.
            Assert.True(InvoiceSyncLibrary.CopyFile(1, new AUXTOOLLib.AuxTool()));

            Assert.Equal("0", InvoiceSyncLibrary.CopyFileService.Get("FPHM='00000004'").ISFINISHED);
        }

        [Fact]
        public void ServiceStartReadsTaxpayersAndUploadsTheirInvoicesOnItsTimer()
        {
            // Only the registry key is set up, with no AddTaxpayer call, so the service has to
            // find the taxpayer itself.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\BRILELIN\NSRInfo\" + Nsrsbh))
            {
                key.SetValue("1", Path.Combine(folder, Nsrsbh + ".1"));
            }
            Device("QueryMainInfo.xml", "2026-12-02 00:00:00", Jl("00000005"));
            Detail("00000005", "00000005");

            var service = new WinService.InvoiceSyncService();
            service.Start();
            string state = null;
            // The test polls every 100 ms, 100 times, which gives the service's timer about 10
            // seconds to copy and finish the invoice.
            for (int i = 0; i < 100 && state != "1"; i++)
            {
                System.Threading.Thread.Sleep(100);
                // While the row does not exist yet, ExecuteScalar yields null, and the cast keeps
                // it null.
                state = (string)DbHelper.ExecuteScalar("select ISFINISHED from UT_COPYFILE where FPHM='00000005'", null);
            }
            // The service is stopped before the asserts, so its timer does not keep running after
            // a failed check.
            service.Stop();

            Assert.Equal("1", state);
            Assert.True(File.Exists(Path.Combine(folder, "received", "1100000000_00000005.json")));
        }

        [Fact]
        public void RegisterOcxLogsTheFailureWhereThereIsNoComponent()
        {
            // The log is one file per day in InvoiceSync.Log under the startup path.
            string log = System.Windows.Forms.Application.StartupPath + "\\InvoiceSync.Log\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            // Only text appended after this length is searched, so an earlier message in the same
            // day's file cannot satisfy the test.
            int before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            AppLibrary.RegisterOCX();
            Assert.Contains("OCX组件注册失败", File.ReadAllText(log).Substring(before));
        }
    }
}
