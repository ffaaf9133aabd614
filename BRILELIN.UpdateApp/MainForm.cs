/*
 * Drives a single update run for a desktop client. On load it closes itself if another process of
 * the same name is running, ends the running client processes and starts a background STA thread.
 * That thread asks a web service for a manifest name, downloads the list it names, and then
 * downloads each listed file into the install folder, keeping three settings from the client's
 * config when that file is replaced. When the downloaded count matches the line count, it records
 * the new version in the local version file and the client config. If any step failed, it offers a
 * full installer download or shows a failure message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BRILELIN.UpdateApp.Helper;
using InvoiceSync.Common.Library;

namespace BRILELIN.UpdateApp
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Holds the named mutex while this instance owns it. It is null when another holder
        /// already owned it at construction.
        /// </summary>
        public Mutex upgradeMutex;

        private delegate void SetStatusCallback(string text);

        private delegate void SetProgressBarMaxCallback(int val);

        private delegate void SetProgressBarValCallback(int val);

        private Thread upgradeThread;

        public MainForm()
        {
            InitializeComponent();

            // A named mutex is visible across processes. WaitOne with a zero timeout only tests
            // and takes ownership; it never blocks the form's construction.
            upgradeMutex = new Mutex(false, "UpdateApp_MUTEX");

            // 如果 WaitOne(Int32, Boolean) 返回 false, 说明获取 Mutex 的尝试失败了, 
            // 需要将 Mutex 手动 Dispose, 否则线程退出的时候, 该资源仍没有被释放
            if (!upgradeMutex.WaitOne(0, false))
            {
                upgradeMutex.Close();
                upgradeMutex = null;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Counts processes with this executable's name. More than one means another updater is
            // already running, so this one closes before touching any file.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                Close();
                return;
            }
            // Every running client process is ended before the worker starts downloading files
            // over the client's installation.
            var ps = Process.GetProcessesByName("BRILELIN.Client");
            foreach (var p in ps)
            {
                p.Kill();
            }
          
            try
            {
                // The update work runs off the UI thread, so the form stays responsive. The worker
                // touches controls only through the Invoke-based setters below.
                upgradeThread = new Thread(UpgradeProgress);
                // As a background thread, it does not keep the process alive once Application.Exit
                // has been called.
                upgradeThread.IsBackground = true;
                // STA is required because the failure path opens a FolderBrowserDialog and message
                // boxes from this worker thread.
                upgradeThread.SetApartmentState(ApartmentState.STA);
                upgradeThread.Start();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 设置进度条最大值
        /// </summary>
        /// <param name="val"></param>
        public void SetProgressBarMax(int val)
        {
            // Invoke is synchronous: the worker waits until the UI thread has applied the maximum,
            // so later value updates see it.
            if (this.UpgradeProgressBar.InvokeRequired)
            {
                SetProgressBarMaxCallback d = SetProgressBarMax;
                this.Invoke(d, new object[] { val });
            }
            else
            {
                UpgradeProgressBar.Maximum = val;
            }
        }

        /// <summary>
        /// 设置进度条当前值
        /// </summary>
        /// <param name="val"></param>
        public void SetProgressBarVal(int val)
        {
            // The value must lie within the bar's range. The loop passes 1 to fileCount after the
            // maximum was set to fileCount, so each value fits.
            if (this.UpgradeProgressBar.InvokeRequired)
            {
                SetProgressBarValCallback d = SetProgressBarVal;
                this.Invoke(d, new object[] { val });
            }
            else
            {
                UpgradeProgressBar.Value = val;
            }
        }

        /// <summary>
        /// Steps: capture three client settings, fetch the manifest and download every listed file,
        /// restore those settings, and record the version if nothing is missing. It then either
        /// reports failure or records the check date and offers to start the client.
        /// </summary>
        private void UpgradeProgress()
        {
            // The INI file receives the CheckedDate or UnCheckDate entry, depending on how the run
            // ends.
            string IniFile = Application.StartupPath + "\\BRILELIN.ini";
            var ConfigFile = new MyINIFile(IniFile);

            // Loaded up front so that a complete run can write the new version and server address
            // back into the same record.
            var versionInfo = VersionHelper.GetVersionInfo();

            InvoiceSync.UpdateApp.UpgradeSvc.UpgradeService svc = new InvoiceSync.UpdateApp.UpgradeSvc.UpgradeService();

            LogHelper.Write("configUrl:" + svc.Url);
            LogHelper.Write("GetServerUrl:" + svc.GetServerUrl());
            this.SetMessage("连接服务器，检测更新中...");
            bool isex = false;

            int fileCount = 0;
            int downFileCount = 0;


            // The client's config is read before any download because the update may replace it.
            // The three settings captured here are written back afterwards.
            string ConPath = Application.StartupPath + "\\BRILELIN.Client.exe.Config";
            var xml = new XmlDocument();
            xml.Load(ConPath);
            XmlNode xmlNode = xml.SelectSingleNode("//appSettings");
            XmlElement DefaultTimeService = (XmlElement)xmlNode.SelectSingleNode("//add[@key='DefaultTimeService']");
            XmlElement PDFPath = (XmlElement)xmlNode.SelectSingleNode("//add[@key='PDFPath']");
            XmlElement XMLPath = (XmlElement)xmlNode.SelectSingleNode("//add[@key='XMLPath']");

            // These defaults apply when a key is missing or its value can't be read: 5 for the
            // time service and empty for the two paths.
            string paramDefaultTimeService = "5";
            string paramPDFPath = "";
            string paramXMLPath = "";
            try
            {
                if (DefaultTimeService != null)
                {
                    // Reads the second attribute by position, which relies on each add element
                    // listing key before value. An element with fewer attributes throws, and the
                    // catch restores the default.
                    paramDefaultTimeService = DefaultTimeService.Attributes[1].Value;
                }
            }
            catch
            {
                paramDefaultTimeService = "5";
            }
            try
            {
                if (PDFPath != null)
                {
                    paramPDFPath = PDFPath.Attributes[1].Value;
                }
            }
            catch
            {
                paramPDFPath = "";
            }
            try
            {
                if (XMLPath != null)
                {
                    paramXMLPath = XMLPath.Attributes[1].Value;
                }
            }
            catch
            {
                paramXMLPath = "";
            }

            //1.获取升级文件列表
            String fileList;

            try
            {
                // An empty manifest name means nothing to update. The download block is skipped,
                // isex stays false, and the run ends on the success path.
                fileList = svc.GetUpgradeFileManifest();
                if (fileList != "")
                {
                    #region 下载文件

                    var basePath = Application.StartupPath;
                    var url = svc.GetServerUrl();
                    var UpgradeFileDir = svc.GetUpgradeFileDir();
                    this.SetMessage("下载文件列表...");
                    //文件下载的路径
                    string fileListUrl = url + "/" + fileList;
                    //文件夹路径
                    string fileListPath = basePath + "\\BRILELIN.UpdateList.ini";
                    // The manifest is saved as a local list with one relative path per line. It is
                    // read twice: first to count lines for the progress maximum, then to download
                    // each entry.
                    this.DownFile(fileListUrl, fileListPath);
                    //2. 下载文件
                    StreamReader reader = File.OpenText(fileListPath);
                    // Every line counts, blank ones included, so fileCount is the number of lines
                    // and the baseline for the failure count below.
                    while (reader.ReadLine() != null)
                    {
                        fileCount++;
                    }
                    reader.Close();
                    this.SetProgressBarMax(fileCount);
                    StreamReader fileListReader = File.OpenText(fileListPath);

                    //下载文件列表中的每个文件
                    int i = 1;
                    string fileName;
                    while ((fileName = fileListReader.ReadLine()) != null)
                    {
                        try
                        {
                            SetMessage("正在下载文件 " + fileName);
                            // The remote address joins the server URL, the upgrade folder and the
                            // listed name with slashes. GetLocalFilePath throws for names that
                            // resolve outside the install folder, and the per-file catch treats
                            // that as a failed entry.
                            string remoteFile = url + "/" + UpgradeFileDir + "/" + fileName;
                            string localFile = GetLocalFilePath(basePath, fileName);
                            bool isrequestSuccess = true;
                            // For the client's config only, a HEAD request with a 5-second timeout
                            // and no redirects checks that the file is reachable. If the check
                            // fails, the config is neither downloaded nor counted, and isex is
                            // set.
                            if (fileName.ToLower().Contains(@"brilelin.client.exe.config"))
                            {
                                #region 测试路径是否有效

                                try
                                {
                                    var myRequest = (HttpWebRequest)WebRequest.Create(remoteFile);
                                    myRequest.Method = "HEAD";
                                    myRequest.Timeout = 5000;
                                    myRequest.AllowAutoRedirect = false;
                                    myRequest.UseDefaultCredentials = true;
                                    var res = (HttpWebResponse)myRequest.GetResponse();
                                    res.Close();
                                }
                                catch (Exception e)
                                {
                                    isrequestSuccess = false;
                                    isex = true;
                                }

                                #endregion
                            }
                            if (isrequestSuccess)
                            {
                                // When the list names the second updater executable and it already
                                // exists locally, that file is not downloaded again. The primary
                                // updater executable is fetched in its place only if it is
                                // missing, and the entry counts as done in both cases.
                                if (fileName.ToLower().Contains(@"brilelin.updateapp2.exe") && File.Exists(basePath + "\\BRILELIN.UpdateApp2.exe"))
                                {
                                    if (!File.Exists(basePath + "\\BRILELIN.UpdateApp.exe"))
                                    {
                                        DownFile(remoteFile.Replace("BRILELIN.UpdateApp2.exe", "BRILELIN.UpdateApp.exe"), localFile.Replace("BRILELIN.UpdateApp2.exe", "BRILELIN.UpdateApp.exe"));
                                    }
                                    downFileCount++;
                                }
                                else
                                {
                                    DownFile(remoteFile, localFile);
                                    downFileCount++;
                                }
                            }
                            // Runs whether or not the new config was downloaded. It reloads the
                            // file now on disk and writes back the three settings captured at the
                            // start, so a replaced config keeps the local time service and paths.
                            if (fileName.ToLower().Contains(@"brilelin.client.exe.config"))
                            {
                                #region 重新更新配置文件的内容
                                xml.Load(ConPath);
                                xmlNode = xml.SelectSingleNode("//appSettings");
                                DefaultTimeService = (XmlElement)xmlNode.SelectSingleNode("//add[@key='DefaultTimeService']");
                                PDFPath = (XmlElement)xmlNode.SelectSingleNode("//add[@key='PDFPath']");
                                XMLPath = (XmlElement)xmlNode.SelectSingleNode("//add[@key='XMLPath']");
                                if (DefaultTimeService != null)
                                {
                                    DefaultTimeService.SetAttribute("value", paramDefaultTimeService);
                                }
                                if (PDFPath != null)
                                {
                                    PDFPath.SetAttribute("value", paramPDFPath);
                                }
                                if (XMLPath != null)
                                {
                                    XMLPath.SetAttribute("value", paramXMLPath);
                                }
                                xml.Save(ConPath);
                                #endregion
                            }
                        }
                        catch (Exception er)
                        {
                            // A failure on one entry is logged and flagged, but the loop continues
                            // with the next line, so that entry is missing from downFileCount.
                            isex = true;
                            LogHelper.Write("更新文件:" + fileName + ":" + er.Message + Environment.NewLine + er.StackTrace);
                        }
                        // Advances once per line, whether or not that line downloaded, so the bar
                        // ends at fileCount.
                        this.SetProgressBarVal(i);
                        i++;
                    }
                    this.SetMessage("文件下载完毕。");
                    fileListReader.Close();

                    //3.更新文件成功后
                    int failedCount = fileCount - downFileCount;
                    // For example, 12 lines with 12 counted downloads gives 0 failures and records
                    // the new version. With 11 counted, this block is skipped and the version
                    // record stays unchanged.
                    if (failedCount == 0)
                    {
                        // The version reported by the service is written both to the local version
                        // file and to the client config below.
                        var version = svc.GetBRILELINClientVer();
                        #region 添加更新记录
                        versionInfo.Version = version;
                        versionInfo.ServerUrl = url;
                        VersionHelper.SaveVersionInfo(versionInfo);
                        #endregion
                        #region 更改安装版本号
                        var installConfig = new XmlDocument();
                        installConfig.Load(ConPath);
                        var installSettings = installConfig.SelectSingleNode("//appSettings");
                        // Missing InstallVersion or Initialized entries are appended under
                        // appSettings. Initialized is set to false whether the entry existed or
                        // not.
                        var InstallVersion = (XmlElement)installSettings.SelectSingleNode("//add[@key='InstallVersion']");
                        var Initialized = (XmlElement)installSettings.SelectSingleNode("//add[@key='Initialized']");
                        if (InstallVersion != null)
                        {
                            InstallVersion.SetAttribute("value", version);
                        }
                        else
                        {
                            var addNode = installConfig.CreateElement("add");
                            addNode.SetAttribute("key", "InstallVersion");
                            addNode.SetAttribute("value", version);
                            installSettings.AppendChild(addNode);
                        }

                        if (Initialized != null)
                        {
                            Initialized.SetAttribute("value", "false");
                        }
                        else
                        {
                            var addNode = installConfig.CreateElement("add");
                            addNode.SetAttribute("key", "Initialized");
                            addNode.SetAttribute("value", "false");
                            installSettings.AppendChild(addNode);
                        }

                        installConfig.Save(ConPath);
                        #endregion
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-file handling lands here, including a failed
                // manifest or list download.
                isex = true;
                LogHelper.Write("软件更新:" + ex.Message + Environment.NewLine + ex.StackTrace);
                // A connection failure is matched by its message text. The user may then continue
                // without updating, which records today's date as UnCheckDate and starts the
                // existing client. The updater exits either way, and any other exception falls
                // through to the failure handling below.
                if (ex.Message.Contains("Unable to connect to the remote server"))
                {
                    DialogResult isContinue = MessageBox.Show("系统不能与升级服务器正常连接, 是否继续使用？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    if (isContinue == DialogResult.Yes)
                    {
                        ConfigFile.IniWriteValue("VersionCheck", "UnCheckDate", DateTime.Now.ToString("yyyy-MM-dd"));
                        var fallpath = Application.StartupPath + "\\BRILELIN.Client.exe";
                        if (File.Exists(fallpath))
                        {
                            Process.Start(fallpath);
                        }
                    }
                    Application.Exit();
                    return;
                }
            }
            // isex is set by a per-file failure, an unreachable config or an outer exception other
            // than the connection case. A run can therefore record the new version and still
            // arrive here.
            if (isex)
            {
                #region 处理错误操作
                try
                {
                    // These service calls can throw themselves. The catch below then shows a
                    // generic failure message and returns.
                    var url = svc.GetServerUrl();
                    var UpgradeFileDir = svc.GetUpgradeFileDir();
                    string downloadMsg = "软件更新失败，建议直接在指定网站下载最新版本安装。";
                    // For example, 12 lines and 9 downloads give a message naming 3 files. The
                    // redirect branch below replaces this text.
                    int failedCount = fileCount - downFileCount;
                    if (failedCount > 0)
                    {
                        downloadMsg = "软件更新失败" + failedCount + "个文件未更新成功，请联系管理员。";
                    }
                    string DownloadPage = svc.GetDownloadPage();
                    string IsRedirectDownloadPage = svc.GetIsRedirectDownloadPage();
                    var clientVersion = svc.GetBRILELINClientVer();
                    // The full installer is offered only when the service returns "true" in any
                    // letter case. Otherwise the message is shown and the method returns without
                    // exiting, so the form stays open.
                    if (IsRedirectDownloadPage.ToLower() == "true")
                    {
                        downloadMsg = "软件更新失败，是否直接下载最新软件安装包到本地。";
                        DialogResult questionresult = MessageBox.Show(downloadMsg, "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        if (questionresult == DialogResult.Yes)
                        {
                            // This dialog runs on the worker thread, which is why that thread was
                            // started as STA. Cancelling it returns without exiting.
                            var fbd = new FolderBrowserDialog();
                            fbd.Description = @"请选择文件路径";
                            if (fbd.ShowDialog() == DialogResult.OK)
                            {
                                this.SetMessage("正在下载软件安装包,请稍等...");
                                this.SetProgressBarVal(0);
                                CancellationTokenSource tokenSource = new CancellationTokenSource();
                                var localpath = "";
                                var path = fbd.SelectedPath;
                                bool isuccess = true;
                                try
                                {
                                    //下载
                                    using (WebClient webClient = new WebClient())
                                    {
                                        // The installer's name is a fixed prefix plus the version
                                        // the service reports. It is saved under the same file
                                        // name in the chosen folder.
                                        var remotefile = url + "/" + UpgradeFileDir + "/增值税电子普通发票软件v" + clientVersion + ".exe";
                                        localpath = path + "\\" + Path.GetFileName(remotefile);
                                        webClient.DownloadFile(remotefile, localpath);
                                    }
                                    Thread.Sleep(2000);
                                }
                                catch (Exception e)
                                {
                                    this.SetMessage("下载失败");
                                    isuccess = false;
                                }
                                finally
                                {
                                    tokenSource.Cancel();
                                }
                                // If the download failed, only the status text changes and the
                                // method returns with the form open. After a successful download
                                // the updater exits whether or not setup is started.
                                if (isuccess)
                                {
                                    this.SetMessage("下载成功");
                                    this.SetProgressBarVal(fileCount);
                                    DialogResult isToSetup = MessageBox.Show("下载完成,是否现在安装?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                                    if (isToSetup == DialogResult.Yes)
                                    {
                                        if (File.Exists(localpath))
                                        {
                                            Process.Start(localpath);
                                        }
                                    }
                                    Application.Exit();
                                }
                            }
                        }
                        else
                        {
                            Application.Exit();
                        }
                    }
                    else
                    {
                        MessageBox.Show(downloadMsg, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch
                {
                    MessageBox.Show("抱歉，软件更新失败！", "完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                #endregion

                return;
            }
            else
            {
                // Reached only when no step set isex. Today's date is recorded as CheckedDate
                // before the launch prompt.
                ConfigFile.IniWriteValue("VersionCheck", "CheckedDate", DateTime.Now.ToString("yyyy-MM-dd"));
                #region 更新完成，询问是否启动客户端

                StartApp();

                #endregion
            }
        }

        private static void Download(string serverUrl, string foldPath, CancellationTokenSource token)
        {
        }

        /// <summary>
        /// 获取文件列表中文件的本地路径，路径必须位于安装目录内
        /// </summary>
        private static string GetLocalFilePath(string basePath, string fileName)
        {
            // Normalises the install folder to a full path ending in one backslash, so the prefix
            // check cannot match a sibling folder that merely starts with the same name, such as
            // C:\App2 against C:\App.
            string baseFull = Path.GetFullPath(basePath).TrimEnd('\\', '/') + "\\";
            baseFull = Path.GetFullPath(baseFull); // under MONO_IOMAP the full path below turns \ into /, so the base must too
            // Resolving collapses .. segments. With base C:\App\, "sub\a.dll" gives
            // C:\App\sub\a.dll and passes, while "..\a.dll" gives C:\a.dll and throws.
            string fullPath = Path.GetFullPath(baseFull + fileName);
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("文件路径不在安装目录内：" + fileName);
            }
            return fullPath;
        }

        private static void ShowWait(CancellationToken token, Wait wait)
        {
            while (true)
            {
                if (token.IsCancellationRequested)
                {
                    var isContinue = MessageBox.Show("系统不能与升级服务器正常连接, 是否继续使用？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    break;
                }
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileUrl"></param>
        /// <param name="localFilename"></param>
        public void DownFile(string fileUrl, string localFilename)
        {
            // Any download error is logged with both the remote and local paths and then rethrown,
            // so the caller's per-file catch marks the entry as failed.
            try
            {
                using (var webclient = new WebClient())
                {
                    webclient.DownloadFile(fileUrl, localFilename);
                }
            }
            catch (Exception er)
            {
                LogHelper.Write("拷贝文件出错路径：" + fileUrl + "本地文件路径：" + localFilename);
                LogHelper.Write("拷贝文件出错:" + er.Message + Environment.NewLine + er.StackTrace);
                throw er;
            }
        }

        /// <summary>
        /// Same marshalling as the progress setters: a call from the worker re-enters through
        /// Invoke and sets the label on the UI thread.
        /// </summary>
        private void SetMessage(string msg)
        {
            if (this.lableUpgradeStatus.InvokeRequired)
            {
                SetStatusCallback d = SetMessage;
                this.Invoke(d, new object[] { msg });
            }
            else
            {
                this.lableUpgradeStatus.Text = msg;
            }
        }

        /// <summary>
        /// Asks whether to launch the client. The updater exits whether the user agrees or not, and
        /// whether or not the client executable exists.
        /// </summary>
        private void StartApp()
        {
            DialogResult questionresult = MessageBox.Show("程序更新成功！ 你想现在打开吗？", "系统提示",
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            if (questionresult == DialogResult.Yes)
            {
                var fallpath = Application.StartupPath + "\\BRILELIN.Client.exe";
                if (File.Exists(fallpath))
                {
                    Process.Start(fallpath);
                }
            }
            Application.Exit();
        }

        private delegate void DelClose();
    }
}
