/*
 * Runs the real client upgrade program end to end against StubServer on port 18196. It builds a
 * temporary app folder holding the program, its library and a config aimed at that port, serves a
 * manifest listing two files, and starts the program under xvfb-run with mono. It waits until
 * BRILELIN.ini records CheckedDate or the program exits, kills it and stops the listener. It then
 * checks the downloaded dll, the merged client config and the version file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using Xunit;

namespace InvoiceSync.Tests
{
    /// <summary>
    /// 客户端升级程序 BRILELIN.UpdateApp.exe：在 xvfb-run 下对着 StubServer 运行，
    /// 写完 CheckedDate 后（随后的询问框会一直等待）结束它，再检查它下载和改写的文件
    /// </summary>
    public class ClientUpdaterTests
    {
        [Fact]
        public void UpdaterDownloadsFilesKeepsSettingsAndRecordsVersion()
        {
            string root = Path.Combine(Path.GetTempPath(), "ClientUpdater" + Guid.NewGuid().ToString("N"));
            string app = Path.Combine(root, "app"), upgrade = Path.Combine(root, "files", "Upgrade"), bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(app);
            Directory.CreateDirectory(upgrade);
            File.Copy(Path.Combine(bin, "BRILELIN.UpdateApp.exe"), Path.Combine(app, "BRILELIN.UpdateApp.exe"));
            File.Copy(Path.Combine(bin, "InvoiceSync.Common.Library.dll"), Path.Combine(app, "InvoiceSync.Common.Library.dll"));
            // The port in the copied config changes from 8090 to 18196, so the upgrader reaches
            // the listener started below.
            File.WriteAllText(Path.Combine(app, "BRILELIN.UpdateApp.exe.config"), File.ReadAllText(Path.Combine(bin, "BRILELIN.UpdateApp.exe.config")).Replace(":8090/", ":18196/"));
            string config = "<configuration><appSettings><add key=\"DefaultTimeService\" value=\"{0}\" /><add key=\"PDFPath\" value=\"{1}\" /><add key=\"XMLPath\" value=\"{1}\" /></appSettings></configuration>";
            // The installed config has DefaultTimeService 9 and paths /keep, while the served one
            // has 5 and empty paths. The assertions expect the installed values to survive the
            // upgrade.
            File.WriteAllText(Path.Combine(app, "BRILELIN.Client.exe.Config"), string.Format(config, "9", "/keep"));
            File.WriteAllText(Path.Combine(upgrade, "BRILELIN.Client.exe.Config"), string.Format(config, "5", ""));
            File.WriteAllText(Path.Combine(upgrade, "BRILELIN.Client.dll"), "new client");
            File.WriteAllText(Path.Combine(upgrade, "list.txt"), "BRILELIN.Client.dll\nBRILELIN.Client.exe.Config\n");
            // Each line is the answer to one SOAP method: server address, upgrade folder, manifest
            // path, and the version expected later as InstallVersion and as Version in
            // BRILELIN.UpdateVer.xml.
            File.WriteAllText(Path.Combine(root, "svc.ini"), "GetServerUrl=http://127.0.0.1:18196\nGetUpgradeFileDir=Upgrade\nGetUpgradeFileManifest=Upgrade/list.txt\nGetBRILELINClientVer=3.1.0.0\n");
            var listener = StubServer.Program.Start(18196, Path.Combine(root, "svc.ini"), Path.Combine(root, "files"), Path.Combine(root, "invoices"));
            // sh prints its own pid and then execs mono, so the first output line is the pid of
            // the upgrader itself, which the test can watch and kill.
            var start = new ProcessStartInfo("xvfb-run", "-a sh -c 'echo $$; exec mono BRILELIN.UpdateApp.exe'") { WorkingDirectory = app, UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process xvfb = Process.Start(start);
            Process updater = Process.GetProcessById(int.Parse(xvfb.StandardOutput.ReadLine()));
            string ini = Path.Combine(app, "BRILELIN.ini");
            // This polls every 100 ms for at most 600 rounds, about 60 seconds, before giving up
            // and killing the process.
            for (int i = 0; i < 600 && !updater.HasExited && !(File.Exists(ini) && File.ReadAllText(ini).Contains("CheckedDate=")); i++)
            {
                Thread.Sleep(100);
            }
            if (!updater.HasExited)
            {
                updater.Kill();
            }
            xvfb.WaitForExit(10000);
            listener.Stop();

            var xml = new XmlDocument();
            xml.Load(Path.Combine(app, "BRILELIN.Client.exe.Config"));
            Func<string, string> value = key => xml.SelectSingleNode("//add[@key='" + key + "']/@value").Value;
            Assert.Equal("new client", File.ReadAllText(Path.Combine(app, "BRILELIN.Client.dll")));
            Assert.Equal(new[] { "9", "/keep", "/keep", "3.1.0.0", "false" }, new[] { value("DefaultTimeService"), value("PDFPath"), value("XMLPath"), value("InstallVersion"), value("Initialized") });
            string version = File.ReadAllText(Path.Combine(app, "BRILELIN.UpdateVer.xml"));
            Assert.Contains("<Version>3.1.0.0</Version>", version);
            Assert.Contains("<ServerUrl>http://127.0.0.1:18196</ServerUrl>", version);
            Directory.Delete(root, true);
        }
    }
}
