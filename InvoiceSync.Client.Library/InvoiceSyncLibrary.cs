/*
 * Copies per-taxpayer configuration from the registry and from an XML client config file into
 * ConfigService, then uses an AuxTool COM object to query invoice lists and invoice details for
 * each stored configuration and upload them. InitialNSRInfo does the registry pass and then always
 * calls XMLNSRInfo, so the file can add entries or change paths after the registry has been read.
 * CopyFile runs a main or an additional query per configuration, stores each returned record
 * through CopyFileService and then calls SaveCopyFile. SaveCopyFile fetches details for every
 * unfinished record, maps them into the FPALLObject JSON shape and sends each one through
 * UploadRequest. UploadRequest wraps the encrypted content in an envelope and posts it. All state
 * is shared through the two static service fields.
 */
using InvoiceSync.Application.DataObjects;
using InvoiceSync.Application.Implementations;
using InvoiceSync.Application.Services;
using InvoiceSync.Common.Library;
using InvoiceSync.Core.Logging;
using InvoiceSync.Core.RestService;
using InvoiceSync.Core.Security;
using InvoiceSync.Core.Utilites;
using InvoiceSync.Domain.Enum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;

namespace InvoiceSync.Client.Library
{
    /// <summary>
    /// Holds only static members, so every caller shares the same two service instances and the
    /// same stored data.
    /// </summary>
    public class InvoiceSyncLibrary
    {
        #region Public Instance
        //InvoiceDetail
        public static ICopyFileService CopyFileService = new CopyFileImpl();
        //NSRInfo
        public static IConfigService ConfigService = new ConfigImpl();
        #endregion


        /// <summary>
        /// 读取注册表的纳税人路径，并添加配置
        /// </summary>
        public static void InitialNSRInfo()
        {
            // Returns the registry keys, read by index below. A null result ends the method before
            // XMLNSRInfo runs, so the XML pass is skipped as well.
            var configs = RegeditHelper.Read();
            if (configs == null)
            {
                return;
            }
            else
            {
                var Nsrsbhs = string.Empty;
                for (int i = 0; i < configs.Count; i++)
                {
                    if (i == configs.Count - 1)
                    {
                        Nsrsbhs += "'" + configs[i] + "'";
                    }
                    else {
                        Nsrsbhs += "'" + configs[i] + "',";
                    }
                    // Reads the path values stored under this key. A null result skips the key,
                    // but the loop still moves on to the next one.
                    var values = RegeditHelper.Read(configs[i]);
                    if (values != null)
                    {
                        foreach (var item in values)
                        {                          
                            var obj = new ConfigDataObject();
                            obj.NSRSBH = configs[i];
                            // Each stored PATH is the registry path plus "\\Bin", and the same
                            // suffix is used in XMLNSRInfo, so the comparisons below compare like
                            // with like.
                            obj.PATH = item+"\\Bin";
                            obj.FJH = "0";
                            // FJH comes from the text after the identifier. For item
                            // "C:\\x\\123ABC.2" and key "123ABC", the substring "123ABC.2" splits
                            // into two parts and FJH becomes "2". With no dot, or more than one,
                            // FJH stays "0". The path must contain the key, because IndexOf
                            // returning -1 would make Substring throw, and this part is not inside
                            // the try.
                            var nsrsbhIndex = item.IndexOf(configs[i]);
                            var splits = item.Substring(nsrsbhIndex,item.Length-nsrsbhIndex).Split('.');
                            if (splits.Count() == 2)
                            {
                                if (!string.IsNullOrEmpty(splits[1]))
                                {
                                    obj.FJH = splits[1];
                                }
                            }
                            // Exist checks only the identifier. When the identifier is new, the
                            // entry is added, and any failure is logged rather than stopping the
                            // loop. Otherwise the entry is matched on both NSRSBH and FJH.
                            if (!ConfigService.Exist(configs[i]))
                            {                                
                                try
                                {
                                    ConfigService.Add(obj);
                                }
                                catch (Exception ex)
                                {
                                    LogHelper.Write(ex.ToString()); 
                                }
                            }
                            else {                         
                                // The full list is loaded again for each path, so entries added
                                // earlier in this loop are visible here.
                                var allNsrconifg = ConfigService.GetAllList();
                                if (allNsrconifg.Any())
                                {
                                    var getObj = allNsrconifg.Find(x => x.NSRSBH.Trim() == configs[i].Trim() && x.FJH.Trim()==obj.FJH.Trim());
                                    if (getObj != null)
                                    {
                                        // The stored path is replaced only when it differs after
                                        // lower-casing and trimming, so a change in letter case
                                        // alone never triggers an update. A pair with no stored
                                        // match is added as a new entry.
                                        if (getObj.PATH.ToLower().Trim() != obj.PATH.ToLower().Trim())
                                        {
                                            ConfigService.Update(obj);
                                        }
                                    }
                                    else {
                                        ConfigService.Add(obj);
                                    }
                                }                               
                            }
                        }                       
                    }
                }
                // Runs after all registry entries are handled, so the file's values are compared
                // against, and can overwrite, what the registry pass just stored.
                XMLNSRInfo();
            }
        }

        /// <summary>
        /// 读取税控配置文件
        /// </summary>
        public static void XMLNSRInfo()
        {
            // An empty path from the registry means there is nothing to read, and the method does
            // nothing.
            var path = RegeditHelper.BRILELINPath();
            if (!string.IsNullOrEmpty(path))
            {                
                // Swaps the executable name from appSettings for the fixed config file name. For a
                // setting "A.exe" and path "D:\\dir\\A.exe" this gives
                // "D:\\dir\\BRILELIN.Client.exe.Config". This line runs outside the try below.
                string jmpath = ConfigurationManager.AppSettings["BRILELINName"].ToString();
                string jmpath2 = "BRILELIN.Client.exe.Config";
                path = path.Replace(jmpath.Trim(), jmpath2);                
                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                xmldoc.XmlResolver = null;
                try
                {
                    xmldoc.Load(path);
                    // If the nsrpath element is missing, xmlNsr is null and SelectNodes throws.
                    // That is caught and logged below.
                    XmlNode xmlNsr = xmldoc.SelectSingleNode("//nsrpath");
                    XmlNodeList insertinfo = xmlNsr.SelectNodes("add");
                    if (insertinfo.Count > 0)
                    {
                        //获取所有的路径            
                        var allNsrconifg = ConfigService.GetAllList();
                        foreach (XmlNode nsrnode in insertinfo)
                        {
                            if (!string.IsNullOrEmpty(nsrnode.Attributes["key"].Value))
                            {                               
                                var obj = new ConfigDataObject();
                                obj.FJH = "0";
                                // Keys are expected as "NSRSBH.FJH", for example "123ABC.1". Keys
                                // without exactly one dot are ignored.
                                var strs = nsrnode.Attributes["key"].Value.Split('.');
                                if (strs.Length == 2)
                                {
                                    obj.NSRSBH = strs[0];
                                    obj.FJH = strs[1];
                                    var values = nsrnode.Attributes["value"].Value;
                                    if (!string.IsNullOrEmpty(values))
                                    {
                                        obj.PATH = (values +"\\Bin");
                                    }

                                    // Follows the same rule as the registry pass: update only when
                                    // the path differs ignoring case and surrounding spaces, and
                                    // add when no NSRSBH and FJH pair matches.
                                    if (allNsrconifg.Any())
                                    {
                                        var getObj = allNsrconifg.Find(x => x.NSRSBH.Trim() == obj.NSRSBH.Trim() && x.FJH.Trim()==obj.FJH.Trim());
                                        if (getObj != null)
                                        {
                                            if (getObj.PATH.ToLower().Trim() != obj.PATH.ToLower().Trim())
                                            {
                                                ConfigService.Update(obj);
                                            }
                                        }
                                        else
                                        {
                                            ConfigService.Add(obj);
                                        }
                                    }
                                    else
                                    {
                                        ConfigService.Add(obj);
                                    }
                                }                               
                            }
                        }                        
                    }
                }
                catch (Exception ex)
                {
                    // Any failure stops the rest of the file, but entries already added or updated
                    // stay stored.
                    LogHelper.Write("数据同步服务获取服务器版纳税人路径报错:" + ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// 抄报税盘查询
        /// </summary>
        /// <returns></returns>
        public static bool CopyFile(int Type,AUXTOOLLib.AuxTool aux)
        {
            // Type selects the query: QueryEnum.Main or QueryEnum.AdditinalQuery. ret starts at
            // -1, so an unknown Type sends no request and processes no result. ret is also kept
            // between loop iterations.
            int ret = -1;
            string sourceXml = string.Empty;
            string retStr = string.Empty;
            string base64Str = string.Empty;
            try
            {
                // Every stored configuration is queried in turn. Any exception ends the whole run
                // with false, including for the configurations not yet reached.
                var configs = ConfigService.GetAllList();
                if (configs.Any())
                {
                    foreach (var item in configs)
                    {
                        if (Type == (int)QueryEnum.Main)
                        {
                            // An empty QSSJ is filled with DateTime.MinValue formatted in the
                            // current culture. The request then spans from the stored QSSJ to the
                            // current time (ZZSJ).
                            if (string.IsNullOrEmpty(item.QSSJ))
                            {
                               item.QSSJ = DateTime.MinValue.ToString();
                            }
                            //主查询
                            sourceXml = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><root><REQUEST_QUERYMAIN class=\"REQUEST_QUERYMAIN\"><PROTOCOLINFO class=\"PROTOCOLINFO\"><PROTOCOLVER>1.0</PROTOCOLVER></PROTOCOLINFO><REQUEST_INFO class=\"REQUEST_INFO\"><NSRSBH>{0}</NSRSBH><FJH>{1}</FJH><ZDH>0</ZDH><MBLJ>{2}</MBLJ><QSSJ>{3}</QSSJ><ZZSJ>{4}</ZZSJ><PZBZ></PZBZ><BYZD1></BYZD1><BYZD2></BYZD2><BYZD3></BYZD3></REQUEST_INFO></REQUEST_QUERYMAIN></root>", item.NSRSBH, item.FJH,item.PATH,item.QSSJ,System.DateTime.Now);
                            // The XML is turned into bytes with Encoding.Default and then
                            // Base64-encoded, which is the form the AuxTool query methods receive
                            // here.
                            base64Str = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(sourceXml));
                            ret = aux.QueryMainInfo(base64Str);
                        }
                        // The additional query sends no QSSJ or ZZSJ and goes to QueryMainInfoPS.
                        // Its response never moves the stored QSSJ.
                        if (Type == (int)QueryEnum.AdditinalQuery)
                        {
                            //补充登录查询
                            sourceXml = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><root><REQUEST_QUERYMAIN class=\"REQUEST_QUERYMAIN\"><PROTOCOLINFO class=\"PROTOCOLINFO\"><PROTOCOLVER>1.0</PROTOCOLVER></PROTOCOLINFO><REQUEST_INFO class=\"REQUEST_INFO\"><NSRSBH>{0}</NSRSBH><FJH>{1}</FJH><ZDH>0</ZDH><MBLJ>{2}</MBLJ><PZBZ></PZBZ><BYZD1> BYZD1</BYZD1><BYZD2>BYZD2</BYZD2><BYZD3>BYZD3</BYZD3></REQUEST_INFO></REQUEST_QUERYMAIN></root>",item.NSRSBH,item.FJH,item.PATH);
                            base64Str = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(sourceXml));
                            ret = aux.QueryMainInfoPS(base64Str);
                        }
                        // A return value of 0 means a result is ready through GetResult. Any other
                        // value skips this configuration without logging.
                        if (ret == 0)
                        {
                            retStr = aux.GetResult();
                            if (!string.IsNullOrEmpty(retStr))
                            {
                                // WebUtility decodes the same; under Mono, HttpUtility would put System.Web's
                                // configuration in place of the program's own appSettings.
                                retStr = System.Net.WebUtility.HtmlDecode(retStr);
                                // GetResult returns HTML-encoded Base64, so it is decoded in that
                                // order before it is parsed as XML.
                                retStr = SecurityUtil.Base64ToString(retStr);
                                var doc = new XmlDocument();
                                doc.XmlResolver = null;
                                doc.LoadXml(retStr);
                                var qssj = doc.GetElementsByTagName("QSSJ");
                                // For the main query, the response's QSSJ becomes the next
                                // starting point. It is saved only by the Update below, which runs
                                // only when records were returned.
                                if (qssj.Count > 0 && Type == (int)QueryEnum.Main)
                                {
                                    item.QSSJ = qssj[0].InnerText;
                                }

                                var jls = doc.GetElementsByTagName("RESPONSE_JLS");
                                if (jls.Count > 0)
                                {
                                    var jlsnode = jls[0];
                                    var jlList = jlsnode.SelectNodes("RESPONSE_JL");
                                    if (jlList.Count > 0)
                                    {                                      
                                        foreach (XmlNode node in jlList)
                                        {
                                            // Each RESPONSE_JL becomes one CopyFileDataObject tied
                                            // to this configuration's NSRSBH, FJH and PATH. A KPRQ
                                            // that Convert.ToDateTime cannot parse throws and ends
                                            // the whole method with false.
                                            var jl = XmlHelper.XmlDeserialize<RESPONSEJL>(node.OuterXml, Encoding.UTF8);
                                            var copyFile = new CopyFileDataObject();
                                            copyFile.NSRSBH = item.NSRSBH;
                                            copyFile.FPPath = item.PATH;
                                            copyFile.FJH = item.FJH;
                                            copyFile.KPRQ =Convert.ToDateTime(jl.KPRQ);
                                            copyFile.FPDM = jl.FPDM;
                                            copyFile.FPHM = jl.FPHM;
                                            copyFile.FPZL = jl.FPZL;
                                            copyFile.XFBZ = jl.XFBZ;
                                            copyFile.ZFBZ = jl.ZFBZ;
                                            // New records start as not finished, which is what
                                            // makes SaveCopyFile pick them up.
                                            copyFile.ISFINISHED =((int)InvoiceUpEnum.Not).ToString();
                                            copyFile.HJSE = jl.HJSE;
                                            copyFile.HJJE = jl.HJJE;
                                            copyFile.OPERATEDATE = DateTime.Now;
                                            // A record that Exists does not report is added. For a
                                            // known record, Get looks for a row with the same
                                            // XFBZ, ZFBZ, FPDM and FPHM, and Update runs only when
                                            // none matches. So a changed XFBZ or ZFBZ is written,
                                            // while an identical record is left alone.
                                            if (!CopyFileService.Exists(copyFile))
                                            {
                                                CopyFileService.Add(copyFile);                                               
                                            }
                                            else {
                                                var getObj = CopyFileService.Get("XFBZ='" + EscapeSql(copyFile.XFBZ) + "' and ZFBZ='" + EscapeSql(copyFile.ZFBZ) + "' and FPDM='" + EscapeSql(copyFile.FPDM) + "' and FPHM='" + EscapeSql(copyFile.FPHM) + "'");
                                                if (getObj == null)
                                                {
                                                    CopyFileService.Update(copyFile);
                                                }
                                            }
                                        }
                                        // Saves the advanced QSSJ. SaveCopyFile then processes
                                        // every unfinished record in the store, not just this
                                        // configuration's.
                                        ConfigService.Update(item);
                                        SaveCopyFile(aux);                                        
                                    }
                                }
                            }
                        }
                    }
                }
                // Returns true even when some queries returned a nonzero code.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Write("发票主查询或者补充查询报错:" + ex.Message+ex.StackTrace);
                return false;
            }
        } 

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal in the Get filter.
        /// For example, "A'B" becomes "A''B". A null value stays null and concatenates as an empty
        /// string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 保存抄报税盘明细
        /// </summary>
        /// <returns></returns>
        public static bool SaveCopyFile(AUXTOOLLib.AuxTool aux)
        {
            string sourceXml = string.Empty;
            string retStr = string.Empty;
            try
            {
                var configs = ConfigService.GetAllList();
                // Called with a null date. The loop below goes through every record returned.
                var copyFiles = CopyFileService.GetAllNotFinisedList((DateTime?)null);
                if (copyFiles.Any())
                {               
                    // When no AuxTool is passed in, one is created from its COM class ID and
                    // initialised with an empty parameter string before any query.
                    if (aux == null)
                    {
                        var type = Type.GetTypeFromCLSID(new Guid("B0297DB3-194A-4373-A721-17BD35BA0B75"));
                        aux = (AUXTOOLLib.AuxTool)Activator.CreateInstance(type);
                        aux.InitParas("");
                    }

                    foreach (var copyFile in copyFiles)
                    {
                        try
                        {
                            // Each detail request carries exactly one invoice (size 1), identified
                            // by FPDM and FPHM under this record's NSRSBH, FJH and path.
                            sourceXml = string.Format("<REQUEST_XX><NSRSBH>{0}</NSRSBH><FJH>{1}</FJH><ZDH>0</ZDH><MBLJ>{2}</MBLJ><FPDM>{3}</FPDM><FPHM>{4}</FPHM></REQUEST_XX>", copyFile.NSRSBH, copyFile.FJH, copyFile.FPPath, copyFile.FPDM, copyFile.FPHM);
                            var childXml = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><root><REQUEST_QUERYDETAIL class=\"REQUEST_QUERYDETAIL\"><PROTOCOLINFO class=\"PROTOCOLINFO\"><PROTOCOLVER>1.0</PROTOCOLVER></PROTOCOLINFO><REQUEST_XXS class=\"REQUEST_XX;\" size=\"{0}\">{1}</REQUEST_XXS></REQUEST_QUERYDETAIL></root>", 1, sourceXml);
                            var base64Str = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(childXml));
                            // On a nonzero return the record is left unfinished, so a later run
                            // queries it again.
                            var ret = aux.QueryDetailInfo(base64Str);
                            if (ret == 0)
                            {
                                retStr = aux.GetResult();
                                retStr = System.Net.WebUtility.HtmlDecode(retStr);
                                retStr = SecurityUtil.Base64ToString(retStr);
                                var doc = new XmlDocument();
                                doc.XmlResolver = null;
                                doc.LoadXml(retStr);
                                // Each FPZT_JL holds an FPT header and optional SPH_JLS/SPH line
                                // items. The line items are attached to the header's
                                // FpkjmxDataList before mapping.
                                var jls = doc.GetElementsByTagName("FPZT_JLS");
                                if (jls.Count > 0)
                                {
                                    var jlsnode = jls[0];
                                    var jlList = jlsnode.SelectNodes("FPZT_JL");
                                    var allfps = new List<FpkjfptDataObject>();
                                    if (jlList.Count > 0)
                                    {
                                        foreach (XmlNode node in jlList)
                                        {
                                            var fptNode = node.SelectSingleNode("FPT");
                                            // A record without an FPT node throws here. The
                                            // per-record catch below logs it and moves on to the
                                            // next copyFile.
                                            var fpkjObj = XmlHelper.XmlDeserialize<FpkjfptDataObject>(fptNode.OuterXml, Encoding.UTF8);
                                            var sphjlsNode = node.SelectNodes("SPH_JLS");
                                            if (sphjlsNode.Count > 0)
                                            {
                                                var sphjlNode = sphjlsNode[0];
                                                var sphList = sphjlNode.SelectNodes("SPH");
                                                if (sphList.Count > 0)
                                                {
                                                    foreach (XmlNode node2 in sphList)
                                                    {
                                                        var sphObj = XmlHelper.XmlDeserialize<FpkjmxDataObject>(node2.OuterXml, Encoding.UTF8);
                                                        if (sphObj != null)
                                                        {
                                                            fpkjObj.FpkjmxDataList.Add(sphObj);
                                                        }
                                                    }
                                                }
                                            }
                                            allfps.Add(fpkjObj);
                                        }
                                    }

                                    if (allfps.Any())
                                    {
                                        var fpqqlsh = string.Empty;
                                        foreach (var item in allfps)
                                        {
                                            // The request serial number is the plain concatenation
                                            // of XFSH, FPDM and FPHM.
                                            fpqqlsh = item.XFSH + item.FPDM + item.FPHM;
                                            var fpkj = new FP_KJ();
                                            var dk = "";
                                            // DKBZ is "1" when a seller identifier of at least 15
                                            // characters has "DK" (any case) at positions 8 and 9
                                            // counting from zero. For example, "12345678DK90123"
                                            // qualifies.
                                            if (item.XFSH.Length >= 15)
                                            {
                                                var strs = item.XFSH.Substring(8, 2);
                                                if (strs.ToUpper() == "DK")
                                                {
                                                    dk = "1";
                                                }
                                            }
                                            var sg = "";
                                            if (!string.IsNullOrEmpty(item.YYSBZ))
                                            {
                                                // SGBZ is "Y" only for this exact YYSBZ value. Any
                                                // other value leaves it empty.
                                                if (item.YYSBZ == "0000020000")
                                                {
                                                    sg = "Y";
                                                }
                                            }
                                            fpkj.FPQQLSH = fpqqlsh;
                                            // KPLX follows ZFBZ and the sign of HJJE. With ZFBZ
                                            // "1", a positive HJJE gives "4", zero gives "3" and
                                            // negative gives "5". Otherwise a positive HJJE gives
                                            // "1" and zero or negative gives "2". HJJE is parsed
                                            // with the current culture, and a non-numeric value
                                            // throws into the per-record catch.
                                            if (item.ZFBZ == "1")
                                            {
                                                if (Convert.ToDouble(item.HJJE) > 0)
                                                {
                                                    fpkj.KPLX = "4";
                                                }
                                                if (Convert.ToDouble(item.HJJE) == 0)
                                                {
                                                    fpkj.KPLX = "3";
                                                }
                                                if (Convert.ToDouble(item.HJJE) < 0)
                                                {
                                                    fpkj.KPLX = "5";
                                                }
                                            }
                                            else {
                                                fpkj.KPLX = Convert.ToDouble(item.HJJE) > 0 ? "1" : "2";
                                            }
                                            fpkj.DKBZ = dk;
                                            fpkj.SGBZ = sg;
                                            if (!string.IsNullOrEmpty(item.LZDMHM))
                                            {
                                                // LZDMHM in the form "code_number" fills YFPDM and
                                                // YFPHM. Any other shape leaves them unset.
                                                var strs = item.LZDMHM.Split('_');
                                                if (strs.Length == 2)
                                                {
                                                    fpkj.YFPDM = strs[0];
                                                    fpkj.YFPHM = strs[1];
                                                }
                                            }

                                            fpkj.PDFPATH = "";
                                            fpkj.BMB_BBH = item.BMBBBH;
                                            fpkj.QD_BZ = item.QDBZ;
                                            fpkj.KPRQ = item.KPRQ;
                                            fpkj.FPHM = item.FPHM;
                                            fpkj.XSF_NSRMC = item.XFMC;
                                            fpkj.XSF_NSRSBH = item.XFSH;
                                            fpkj.FPDM = item.FPDM;
                                            // The total is HJJE plus HJSE, for example "100" plus
                                            // "13" gives "113". It is also used below to decide
                                            // the KCE branch.
                                            fpkj.KPHJJE = (Convert.ToDouble(item.HJJE) + Convert.ToDouble(item.HJSE)).ToString();
                                            fpkj.HJBHSJE = item.HJJE;
                                            fpkj.KPHJSE = item.HJSE;
                                            // KPXM takes the first line item's SPMC. With no line
                                            // items, only KPLX "3" gets the fixed text.
                                            if (item.FpkjmxDataList.Any())
                                            {
                                                fpkj.KPXM = item.FpkjmxDataList[0].SPMC;
                                            }
                                            else
                                            {
                                                if (fpkj.KPLX == "3")
                                                {
                                                    fpkj.KPXM = "空白发票作废";
                                                }
                                                else
                                                {
                                                    fpkj.KPXM = "";
                                                }
                                            }
                                            fpkj.GMF_NSRSBH = item.GFSH;
                                            fpkj.GMF_NSRMC = item.GFMC;
                                            fpkj.GMF_YHZH = item.GFYHZH;
                                            fpkj.GMF_DZ = item.GFDZDH;
                                            fpkj.JQBH = item.JQBH;
                                            fpkj.KPY = item.KPR;
                                            fpkj.SKY = item.SKR;
                                            fpkj.FHR = item.FHR;
                                            fpkj.SPHSL = item.FpkjmxDataList.Count().ToString();
                                            // Maps FPZL "0" to "Z0" and "2" to "Z2", changing item
                                            // itself. Other codes pass through unchanged.
                                            if (item.FPZL == "0")
                                            {
                                                item.FPZL = "Z0";
                                            }
                                            if (item.FPZL == "2")
                                            {
                                                item.FPZL ="Z2";
                                            }
                                            fpkj.FP_ZLDM =item.FPZL;
                                            fpkj.XSF_DZ = item.XFDZDH;
                                            fpkj.XSF_YHZH = item.XFYHZH;
                                            fpkj.FJH = item.KPJH;
                                            fpkj.BZ = item.BZ;
                                            fpkj.JYM = item.JYM;
                                            fpkj.DDH = item.XSDJBH;
                                            fpkj.DSF_PTBM = "P0000001";
                                            var fpkjmx = new List<FP_KJMX>();
                                            foreach (var fpkjmxitem in item.FpkjmxDataList)
                                            {
                                                var fpkjmxdata = new FP_KJMX();
                                                // Maps FPHXZ "3" to "2" and "4" to "1" on the source
                                                // line itself. All other values are copied as they
                                                // are.
                                                if (fpkjmxitem.FPHXZ == "3")
                                                {
                                                    fpkjmxitem.FPHXZ = "2";
                                                }
                                                if (fpkjmxitem.FPHXZ == "4")
                                                {
                                                    fpkjmxitem.FPHXZ = "1";
                                                }                                           
                                                fpkjmxdata.FPHXZ = fpkjmxitem.FPHXZ;
                                                fpkjmxdata.SPHXH = fpkjmxitem.FPMXXH;
                                                fpkjmxdata.SPMC = fpkjmxitem.SPMC;
                                                fpkjmxdata.SPSL = fpkjmxitem.SL;
                                                fpkjmxdata.SPJE = fpkjmxitem.JE;
                                                fpkjmxdata.SPDJ = fpkjmxitem.DJ;
                                                fpkjmxdata.DW = fpkjmxitem.JLDW;
                                                fpkjmxdata.GGXH = fpkjmxitem.GGXH;
                                                fpkjmxdata.HSJBZ = fpkjmxitem.HSJBZ;                                          
                                                var kce = "";
                                                // KCE is computed only when BZ contains the marker
                                                // text or YYSBZ has this exact value. Otherwise it
                                                // ends up "0".
                                                if (item.BZ.Contains("差额征税")|| item.YYSBZ=="0000000020")
                                                {
                                                    // For a negative total, KCE is JE minus SE/SLV,
                                                    // formatted with "F". It is then checked by
                                                    // recomputing the tax as (JE − KCE) × SLV. For
                                                    // example, JE −100, SE −2.4 and SLV 0.03 give −100 +
                                                    // 80 = −20, so KCE is "−20.00" and the recomputed
                                                    // tax is −2.4, which needs no correction.
                                                    if (Convert.ToDouble(fpkj.KPHJJE) < 0)
                                                    {
                                                        if (string.IsNullOrEmpty(fpkjmxitem.SLV) || fpkjmxitem.SLV == "0")
                                                        {
                                                            kce="";
                                                        }
                                                        else
                                                        {
                                                            var jshje = Convert.ToDouble(fpkjmxitem.JE) - Convert.ToDouble(fpkjmxitem.SE) / Convert.ToDouble(fpkjmxitem.SLV);
                                                            kce = string.Format("{0:F}", jshje);
                                                            var jse = (Convert.ToDouble(fpkjmxitem.JE) - Convert.ToDouble(kce)) * Convert.ToDouble(fpkjmxitem.SLV);
                                                            // When the recomputed tax differs from SE by more
                                                            // than 0.06 in either direction, KCE is recomputed
                                                            // from that tax shifted by 0.06 toward SE.
                                                            if ((jse - Convert.ToDouble(fpkjmxitem.SE)) > 0.06)
                                                            {
                                                                if (!string.IsNullOrEmpty(fpkjmxitem.SLV))
                                                                {
                                                                    jshje = Convert.ToDouble(fpkjmxitem.JE) - (jse - 0.06) / Convert.ToDouble(fpkjmxitem.SLV);
                                                                }
                                                                kce = string.Format("{0:F}", jshje);
                                                            }
                                                            if (Convert.ToDouble(fpkjmxitem.SE) - jse > 0.06)
                                                            {
                                                                if (!string.IsNullOrEmpty(fpkjmxitem.SLV))
                                                                {
                                                                    jshje = Convert.ToDouble(fpkjmxitem.JE) - (jse + 0.06) / Convert.ToDouble(fpkjmxitem.SLV);
                                                                }
                                                                kce = string.Format("{0:F}", jshje);
                                                            }
                                                            // A positive result is logged and KCE becomes "0",
                                                            // so a negative total never carries a positive KCE.
                                                            if (jshje > 0)
                                                            {
                                                                LogHelper.Write("差额征税红票报错：扣除额不能大于0（" + kce + "）");
                                                                kce = "0";
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // For a non-negative total, KCE is the text between
                                                        // the 5-character marker "差额征税：" and the first "。".
                                                        // For example, "差额征税：50.00。" gives "50.00".
                                                        var start = item.BZ.IndexOf("差额征税：");
                                                        var end = item.BZ.IndexOf("。");
                                                        if (start != -1 && end != -1)
                                                        {
                                                            if (end - start > 0)
                                                            {
                                                                kce = item.BZ.Substring(start + 5, end - (start + 5));
                                                            }
                                                        }
                                                        var deduction = 0.0;
                                                        // Text that is not a number is logged but kept as it
                                                        // is, while a negative number is replaced by "0". An
                                                        // empty KCE from a missing marker is logged here and
                                                        // becomes "0" below.
                                                        if (!Double.TryParse(kce, out deduction))
                                                        {
                                                            LogHelper.Write("差额征税蓝票报错：扣除额不能为非数字的字符（" + kce + "）");                                                        
                                                        }
                                                        else
                                                        {
                                                            if (deduction < 0)
                                                            {
                                                                LogHelper.Write("差额征税蓝票报错：扣除额不能小于（" + kce + "）");
                                                                kce = "0";
                                                            }
                                                        }
                                                    }
                                                }
                                                fpkjmxdata.KCE = string.IsNullOrEmpty(kce)?"0":kce;
                                                fpkjmxdata.SE = fpkjmxitem.SE;
                                                fpkjmxdata.SL = fpkjmxitem.SLV;
                                                fpkjmxdata.SPBM = fpkjmxitem.FLBM;
                                                fpkjmxdata.ZXBM = fpkjmxitem.SPBH;
                                                fpkjmxdata.YHZCBS = fpkjmxitem.XSYH;
                                                fpkjmxdata.LSLBS = fpkjmxitem.LSLVBS;
                                                fpkjmxdata.ZZSTSGL = fpkjmxitem.YHSM;                                           
                                                fpkjmx.Add(fpkjmxdata);
                                            }


                                            // Each invoice is sent on its own: the header and
                                            // lines, plus one empty FP_WLXX and an empty FP_ZFXX,
                                            // serialized by JavaScriptSerializer.
                                            var fpxx = new FPXX();
                                            fpxx.FP_KJ = fpkj;
                                            fpxx.FP_KJ_MX = fpkjmx;
                                            var fpall = new FPALLObject();
                                            fpall.FPXX = fpxx;
                                            var wlxx = new List<FP_WLXX>();
                                            wlxx.Add(new FP_WLXX());
                                            fpall.FP_WL_XX = wlxx;
                                            fpall.FP_ZF_XX = new FP_ZFXX();
                                            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                                            var json = serializer.Serialize(fpall);                                       
                                            //上传
                                            var mess =string.Empty;
                                            // On success the record is marked Yes. If the server
                                            // rejects it with a message, the record is marked
                                            // Error. If UploadRequest fails with no message, the
                                            // record stays unfinished and is retried on a later
                                            // run. Every FPZT_JL in one response updates this same
                                            // copyFile.
                                            var upload=UploadRequest(json, item.FPDM, item.FPHM,ref mess);
                                            if (upload)
                                            {
                                                copyFile.ISFINISHED = ((int)InvoiceUpEnum.Yes).ToString();
                                                CopyFileService.UpdatePDFFinish(copyFile);                                            
                                            }
                                            else {
                                                if (!string.IsNullOrEmpty(mess))
                                                {
                                                    copyFile.ISFINISHED = ((int)InvoiceUpEnum.Error).ToString();
                                                    CopyFileService.UpdatePDFFinish(copyFile); 
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the failing record and goes on with the rest, so one bad record
                            // does not stop the batch.
                            LogHelper.Write("发票代码： "+copyFile.FPDM+ "发票号码: "+copyFile.FPHM+ "上传报错:" + ex.Message + ex.StackTrace);
                            continue;
                        }
                    }
                }

                // Returns true even when individual records failed. Only a failure outside the
                // per-record loop returns false.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Write("发票明细查询上传报错:" + ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 上传接口
        /// </summary>
        public static bool UploadRequest(string retStr,string FPDM,string FPHM,ref string message)
        {
            try
            {
                // Cleared first so callers can tell a server rejection (message set) from an
                // exception (message empty).
                message = string.Empty;
                var requestTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                var exchangeId = InvoiceSync.Common.Library.Common.MakeDataExchangeId("999999999");
                var defaultPwd = ConfigHelper.GetAppSettingValue("DefaultPassword");
                var codeType = ConfigHelper.GetAppSettingValue("EncryptCode");
                // The invoice JSON is 3DES-encoded with the DefaultPassword setting. The envelope
                // records this with encryptCode "1" and zipCode "0", and takes codeType from the
                // EncryptCode setting.
                var reqContent = InvoiceSync.Common.Library.Common.Get3DESEncodeContent(defaultPwd, retStr);
                var zipCode = "0";
                var globalInfo = new GlobalInfo();
                globalInfo.appId = "YOUR_APP_ID";
                globalInfo.interfaceCode = "EI_INVUPLOAD_U_EC_IP";
                globalInfo.requestTime = requestTime;
                globalInfo.dataExchangeId = exchangeId;
                globalInfo.userName = "99999999";
                globalInfo.requestCode = "99999999";
                globalInfo.passWord = defaultPwd;
                globalInfo.responseCode = string.Empty;

                var data = new Data();
                var dataDesc = new dataDescription();
                dataDesc.zipCode = zipCode;
                dataDesc.encryptCode = "1";
                dataDesc.codeType = codeType;
                data.dataDescription = dataDesc;
                data.content = reqContent;
                var fpjsInfo = new FpjsInfo();
                fpjsInfo.data = data;
                var returnStateInfo = new ReturnStateInfo();
                returnStateInfo.returnCode = "";
                returnStateInfo.returnMessage = "";             
                fpjsInfo.returnStateInfo = returnStateInfo;
                fpjsInfo.globalInfo = globalInfo;
                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                var json = serializer.Serialize(fpjsInfo);
                // The RestClient instance only holds the URL read from DefaultFrontServiceUrl. The
                // post itself goes through the static HttpPost.
                var client = new RestClient();
                client.EndPoint = ConfigHelper.GetAppSettingValue("DefaultFrontServiceUrl");
                var response = RestClient.HttpPost(client.EndPoint, json);
                // The reply is read dynamically. Only returnCode "0000" counts as success, and any
                // other code logs FPDM, FPHM and returnMessage and hands the message back to the
                // caller.
                var reply = JsonConvert.DeserializeObject(response) as dynamic;
                if (reply.returnStateInfo.returnCode.ToString() != "0000")
                {
                    LogHelper.Write(String.Format("FPDM:{0},FPHM:{1} ErrorMessage：{2}",FPDM,FPHM,reply.returnStateInfo.returnMessage.ToString()));
                    message = reply.returnStateInfo.returnMessage.ToString();
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Covers network, parse and missing-field errors alike. message stays empty, so
                // SaveCopyFile leaves the record unfinished.
                LogHelper.Write("Upload 51 Error Message:" + ex.Message + ex.StackTrace);
                return false;
            }
        }
    }
}
