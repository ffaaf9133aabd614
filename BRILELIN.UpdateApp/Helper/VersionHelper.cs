/*
 * Keeps the locally recorded update state (version, description and server address) in an XML file
 * beside the executable. The file is read and written through XmlSerializer over VersionInfo.
 * Reading never throws: any failure gives a blank VersionInfo, so callers can set fields on the
 * result and save it back. The updater does this after a complete run, changing only Version and
 * ServerUrl and keeping whatever Description was loaded.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BRILELIN.UpdateApp.Helper
{
    /// <summary>
    /// 版本信息
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// Fields start as empty strings, so a blank or partly filled file yields empty values
        /// rather than null for the missing elements.
        /// </summary>
        private string _version = String.Empty;
        private string _description = String.Empty;
        private string _serverurl = String.Empty;

        /// <summary>
        /// 版本号
        /// </summary>
        [XmlElement]
        public string Version
        {
            set { _version = value; }
            get { return _version; }
        }

        /// <summary>
        /// 更新说明
        /// </summary>
        [XmlElement]
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }

        /// <summary>
        /// 服务器地址
        /// </summary>
        [XmlElement]
        public string ServerUrl
        {
            set { _serverurl = value; }
            get { return _serverurl; }
        }
    }

    public class VersionHelper
    {
        /// <summary>
        /// Built once from the startup folder when the type is first used, so every load and save
        /// targets the same path.
        /// </summary>
        private static string updateVerFile = Application.StartupPath + @"\BRILELIN.UpdateVer.xml";

        /// <summary>
        /// 获取本机更新文件
        /// </summary>
        /// <returns></returns>
        public static VersionInfo GetVersionInfo()
        {
            VersionInfo result = null;
            XmlSerializer serializer = new XmlSerializer(typeof(VersionInfo));
            try
            {
                using (FileStream fileStream = new FileStream(updateVerFile, FileMode.Open))
                {
                    result = (VersionInfo)serializer.Deserialize(fileStream);
                }
            }
            catch
            {
                // A missing, locked or malformed file all end here, for example on a first run,
                // and give an object with every field empty.
                result = new VersionInfo();
            }

            return result;
        }

        /// <summary>
        /// 保存本机更新文件
        /// </summary>
        /// <param name="data"></param>
        public static void SaveVersionInfo(VersionInfo data)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(VersionInfo));
            // Create truncates an existing file, so each save replaces the whole record rather
            // than merging with it.
            FileStream fileStream = new FileStream(updateVerFile, FileMode.Create);
            serializer.Serialize(fileStream, data);
            fileStream.Close();
        }
    }
}
