/*
 * Defines plain serializable data holders. Four flat classes and two of the response parts hold
 * only string properties, and FpjsInfoObject wraps an FpjsInfo that groups a Data, a GlobalInfo
 * and a ReturnStateInfo. No class has constructors, methods or validation. Every property reads
 * and writes its own private backing field, so values pass through exactly as given and start as
 * null. The [Serializable] attribute lets formatter-based serializers persist the private fields,
 * which makes those field names part of any stored form. No call order applies, and objects can be
 * filled in any sequence.
 */
using System;

namespace InvoiceSync.Application.DataObjects
{
    #region 发票信息 Data

    /// <summary>
    /// Each property here is a string over a same-named backing field whose first letter is
    /// lower-cased, for example FPQQLSH over fPQQLSH and XSF_NSRSBH over xSF_NSRSBH. Because every
    /// value is text, callers must format and parse anything numeric or date-like themselves. This
    /// class keeps the characters unchanged, including empty strings, whitespace and null.
    /// </summary>
    [Serializable]
    public class FP_KJ
    {
        /// <summary>
        /// Formatter-based serialization writes these private field names. Renaming a field such as
        /// fPQQLSH stops data stored under the old name from being read back, even if the public
        /// property name is kept.
        /// </summary>
        private string fPQQLSH;

        /// <summary>
        /// The getter and setter add no logic. Turning this into an auto-property would change the
        /// backing field name, which matters if stored serialized data must still load.
        /// </summary>
        public string FPQQLSH
        {
            get { return fPQQLSH; }
            set { fPQQLSH = value; }
        }
        private string xSF_NSRSBH;

        public string XSF_NSRSBH
        {
            get { return xSF_NSRSBH; }
            set { xSF_NSRSBH = value; }
        }
        private string xSF_NSRMC;

        public string XSF_NSRMC
        {
            get { return xSF_NSRMC; }
            set { xSF_NSRMC = value; }
        }
        private string fPDM;

        public string FPDM
        {
            get { return fPDM; }
            set { fPDM = value; }
        }
        private string fPHM;

        public string FPHM
        {
            get { return fPHM; }
            set { fPHM = value; }
        }
        private string kPRQ;

        public string KPRQ
        {
            get { return kPRQ; }
            set { kPRQ = value; }
        }
        private string kPLX;

        public string KPLX
        {
            get { return kPLX; }
            set { kPLX = value; }
        }
        private string kPHJJE;

        public string KPHJJE
        {
            get { return kPHJJE; }
            set { kPHJJE = value; }
        }
        private string hJBHSJE;

        public string HJBHSJE
        {
            get { return hJBHSJE; }
            set { hJBHSJE = value; }
        }
        private string kPHJSE;

        public string KPHJSE
        {
            get { return kPHJSE; }
            set { kPHJSE = value; }
        }
        private string kPXM;

        public string KPXM
        {
            get { return kPXM; }
            set { kPXM = value; }
        }
        private string gMF_NSRSBH;

        public string GMF_NSRSBH
        {
            get { return gMF_NSRSBH; }
            set { gMF_NSRSBH = value; }
        }
        private string gMF_NSRMC;

        public string GMF_NSRMC
        {
            get { return gMF_NSRMC; }
            set { gMF_NSRMC = value; }
        }
        private string gMF_YH;

        public string GMF_YH
        {
            get { return gMF_YH; }
            set { gMF_YH = value; }
        }
        private string gMF_YHZH;

        public string GMF_YHZH
        {
            get { return gMF_YHZH; }
            set { gMF_YHZH = value; }
        }
        private string gMF_DZ;

        public string GMF_DZ
        {
            get { return gMF_DZ; }
            set { gMF_DZ = value; }
        }
        private string gMF_DH;

        public string GMF_DH
        {
            get { return gMF_DH; }
            set { gMF_DH = value; }
        }
        private string gMF_SF;

        public string GMF_SF
        {
            get { return gMF_SF; }
            set { gMF_SF = value; }
        }
        private string gMF_SJ;

        public string GMF_SJ
        {
            get { return gMF_SJ; }
            set { gMF_SJ = value; }
        }
        private string gMF_EMAIL;

        public string GMF_EMAIL
        {
            get { return gMF_EMAIL; }
            set { gMF_EMAIL = value; }
        }
        private string yFPHM;

        public string YFPHM
        {
            get { return yFPHM; }
            set { yFPHM = value; }
        }
        private string yFPDM;

        public string YFPDM
        {
            get { return yFPDM; }
            set { yFPDM = value; }
        }
        private string jQBH;

        public string JQBH
        {
            get { return jQBH; }
            set { jQBH = value; }
        }
        private string kPY;

        public string KPY
        {
            get { return kPY; }
            set { kPY = value; }
        }
        private string sKY;

        public string SKY
        {
            get { return sKY; }
            set { sKY = value; }
        }
        private string fHR;

        public string FHR
        {
            get { return fHR; }
            set { fHR = value; }
        }
        private string sWJG_DM;

        public string SWJG_DM
        {
            get { return sWJG_DM; }
            set { sWJG_DM = value; }
        }
        private string sPHSL;

        public string SPHSL
        {
            get { return sPHSL; }
            set { sPHSL = value; }
        }
        private string fP_ZLDM;

        public string FP_ZLDM
        {
            get { return fP_ZLDM; }
            set { fP_ZLDM = value; }
        }
        private string xSF_DZ;

        public string XSF_DZ
        {
            get { return xSF_DZ; }
            set { xSF_DZ = value; }
        }
        private string xSF_DH;

        public string XSF_DH
        {
            get { return xSF_DH; }
            set { xSF_DH = value; }
        }
        private string xSF_YH;

        public string XSF_YH
        {
            get { return xSF_YH; }
            set { xSF_YH = value; }
        }
        private string xSF_YHZH;

        public string XSF_YHZH
        {
            get { return xSF_YHZH; }
            set { xSF_YHZH = value; }
        }
        private string fJH;

        public string FJH
        {
            get { return fJH; }
            set { fJH = value; }
        }
        private string dSPTBM;

        public string DSPTBM
        {
            get { return dSPTBM; }
            set { dSPTBM = value; }
        }
        private string dKBZ;

        public string DKBZ
        {
            get { return dKBZ; }
            set { dKBZ = value; }
        }
        /// <summary>
        /// PDFPATH is held as an arbitrary string, and nothing in this class checks that it is a
        /// well-formed or existing path.
        /// </summary>
        private string pDFPATH;

        public string PDFPATH
        {
            get { return pDFPATH; }
            set { pDFPATH = value; }
        }
        private string tSCHBZ;

        public string TSCHBZ
        {
            get { return tSCHBZ; }
            set { tSCHBZ = value; }
        }
        private string cHYY;

        public string CHYY
        {
            get { return cHYY; }
            set { cHYY = value; }
        }
        private string xHQD;

        public string XHQD
        {
            get { return xHQD; }
            set { xHQD = value; }
        }
        private string xHQDBZ;

        public string XHQDBZ
        {
            get { return xHQDBZ; }
            set { xHQDBZ = value; }
        }
        private string bMB_BBH;

        public string BMB_BBH
        {
            get { return bMB_BBH; }
            set { bMB_BBH = value; }
        }
        private string qD_BZ;

        public string QD_BZ
        {
            get { return qD_BZ; }
            set { qD_BZ = value; }
        }
        private string dDH;

        public string DDH
        {
            get { return dDH; }
            set { dDH = value; }
        }
        private string dSF_PTBM;

        public string DSF_PTBM
        {
            get { return dSF_PTBM; }
            set { dSF_PTBM = value; }
        }
        private string sGBZ;

        public string SGBZ
        {
            get { return sGBZ; }
            set { sGBZ = value; }
        }
        private string qDXMMC;

        public string QDXMMC
        {
            get { return qDXMMC; }
            set { qDXMMC = value; }
        }
        private string sKM;

        public string SKM
        {
            get { return sKM; }
            set { sKM = value; }
        }
        private string eWM;

        public string EWM
        {
            get { return eWM; }
            set { eWM = value; }
        }
        private string bZ;

        public string BZ
        {
            get { return bZ; }
            set { bZ = value; }
        }
        private string fP_MW;

        public string FP_MW
        {
            get { return fP_MW; }
            set { fP_MW = value; }
        }
        private string dDSJ;

        public string DDSJ
        {
            get { return dDSJ; }
            set { dDSJ = value; }
        }
        private string jYM;

        public string JYM
        {
            get { return jYM; }
            set { jYM = value; }
        }
        /// <summary>
        /// BYZD1 through BYZD5 end this class and each of FP_KJMX, FP_WLXX and FP_ZFXX, with the
        /// same names and string type. Code handling these five can therefore treat all four
        /// classes alike by name.
        /// </summary>
        private string bYZD1;

        public string BYZD1
        {
            get { return bYZD1; }
            set { bYZD1 = value; }
        }
        private string bYZD2;

        public string BYZD2
        {
            get { return bYZD2; }
            set { bYZD2 = value; }
        }
        private string bYZD3;

        public string BYZD3
        {
            get { return bYZD3; }
            set { bYZD3 = value; }
        }
        private string bYZD4;

        public string BYZD4
        {
            get { return bYZD4; }
            set { bYZD4 = value; }
        }
        private string bYZD5;

        public string BYZD5
        {
            get { return bYZD5; }
            set { bYZD5 = value; }
        }
    }

    /// <summary>
    /// FP_KJMX follows the same pattern as FP_KJ, with string-only properties over
    /// lower-first-letter fields, 22 in all. None of the four FP_ classes holds a reference to
    /// another, so serializing one never pulls in the others. Any pairing of an FP_KJ with FP_KJMX
    /// objects must be kept by the caller.
    /// </summary>
    [Serializable]
    public class FP_KJMX
    {
        /// <summary>
        /// As in FP_KJ, field and property names differ only in the case of their first letter, so
        /// a case-insensitive name lookup cannot tell SPHXH from sPHXH.
        /// </summary>
        private string sPHXH;

        public string SPHXH
        {
            get { return sPHXH; }
            set { sPHXH = value; }
        }
        private string sPMC;

        public string SPMC
        {
            get { return sPMC; }
            set { sPMC = value; }
        }
        private string sPJE;

        public string SPJE
        {
            get { return sPJE; }
            set { sPJE = value; }
        }
        private string sPSL;

        public string SPSL
        {
            get { return sPSL; }
            set { sPSL = value; }
        }
        private string sPDJ;

        public string SPDJ
        {
            get { return sPDJ; }
            set { sPDJ = value; }
        }
        private string dW;

        public string DW
        {
            get { return dW; }
            set { dW = value; }
        }
        private string gGXH;

        public string GGXH
        {
            get { return gGXH; }
            set { gGXH = value; }
        }
        private string hSJBZ;

        public string HSJBZ
        {
            get { return hSJBZ; }
            set { hSJBZ = value; }
        }
        private string kCE;

        public string KCE
        {
            get { return kCE; }
            set { kCE = value; }
        }
        private string sE;

        public string SE
        {
            get { return sE; }
            set { sE = value; }
        }
        private string sL;

        public string SL
        {
            get { return sL; }
            set { sL = value; }
        }
        private string sPBM;

        public string SPBM
        {
            get { return sPBM; }
            set { sPBM = value; }
        }
        private string zXBM;

        public string ZXBM
        {
            get { return zXBM; }
            set { zXBM = value; }
        }
        private string yHZCBS;

        public string YHZCBS
        {
            get { return yHZCBS; }
            set { yHZCBS = value; }
        }
        private string lSLBS;

        public string LSLBS
        {
            get { return lSLBS; }
            set { lSLBS = value; }
        }
        private string zZSTSGL;

        public string ZZSTSGL
        {
            get { return zZSTSGL; }
            set { zZSTSGL = value; }
        }
        private string fPHXZ;

        public string FPHXZ
        {
            get { return fPHXZ; }
            set { fPHXZ = value; }
        }
        private string bYZD1;

        public string BYZD1
        {
            get { return bYZD1; }
            set { bYZD1 = value; }
        }
        private string bYZD2;

        public string BYZD2
        {
            get { return bYZD2; }
            set { bYZD2 = value; }
        }
        private string bYZD3;

        public string BYZD3
        {
            get { return bYZD3; }
            set { bYZD3 = value; }
        }
        private string bYZD4;

        public string BYZD4
        {
            get { return bYZD4; }
            set { bYZD4 = value; }
        }
        private string bYZD5;

        public string BYZD5
        {
            get { return bYZD5; }
            set { bYZD5 = value; }
        }
    }

    /// <summary>
    /// FP_WLXX has four named string properties before the shared BYZD1 to BYZD5 set. A new
    /// instance has every property null, so readers should expect null rather than an empty string
    /// for anything never assigned.
    /// </summary>
    [Serializable]
    public class FP_WLXX
    {
        private string cYGS;

        public string CYGS
        {
            get { return cYGS; }
            set { cYGS = value; }
        }
        private string wLDH;

        public string WLDH
        {
            get { return wLDH; }
            set { wLDH = value; }
        }
        private string sHDZ;

        public string SHDZ
        {
            get { return sHDZ; }
            set { sHDZ = value; }
        }
        private string sHSJ;

        public string SHSJ
        {
            get { return sHSJ; }
            set { sHSJ = value; }
        }
        private string bYZD1;

        public string BYZD1
        {
            get { return bYZD1; }
            set { bYZD1 = value; }
        }
        private string bYZD2;

        public string BYZD2
        {
            get { return bYZD2; }
            set { bYZD2 = value; }
        }
        private string bYZD3;

        public string BYZD3
        {
            get { return bYZD3; }
            set { bYZD3 = value; }
        }
        private string bYZD4;

        public string BYZD4
        {
            get { return bYZD4; }
            set { bYZD4 = value; }
        }
        private string bYZD5;

        public string BYZD5
        {
            get { return bYZD5; }
            set { bYZD5 = value; }
        }
    }

    /// <summary>
    /// FP_ZFXX carries three named string properties plus the shared five, with the same
    /// pass-through accessors. At eight properties it is the smallest of the four FP_ classes.
    /// </summary>
    [Serializable]
    public class FP_ZFXX
    {
        private string zFFS;

        public string ZFFS
        {
            get { return zFFS; }
            set { zFFS = value; }
        }
        private string zFPT;

        public string ZFPT
        {
            get { return zFPT; }
            set { zFPT = value; }
        }
        private string zFLSH;

        public string ZFLSH
        {
            get { return zFLSH; }
            set { zFLSH = value; }
        }
        private string bYZD1;

        public string BYZD1
        {
            get { return bYZD1; }
            set { bYZD1 = value; }
        }
        private string bYZD2;

        public string BYZD2
        {
            get { return bYZD2; }
            set { bYZD2 = value; }
        }
        private string bYZD3;

        public string BYZD3
        {
            get { return bYZD3; }
            set { bYZD3 = value; }
        }
        private string bYZD4;

        public string BYZD4
        {
            get { return bYZD4; }
            set { bYZD4 = value; }
        }
        private string bYZD5;

        public string BYZD5
        {
            get { return bYZD5; }
            set { bYZD5 = value; }
        }
    }

    #endregion

    #region 发票接收信息 Response

    /// <summary>
    /// Wraps exactly one FpjsInfo behind a property named FpjsInfo, adding one nesting level. A
    /// serializer that names its output by property would place the whole response under that
    /// single key. A new instance holds null, so readers must check FpjsInfo before going deeper.
    /// </summary>
    [Serializable]
    public class FpjsInfoObject
    {
        private FpjsInfo fpjsInfo;

        public FpjsInfo FpjsInfo
        {
            get { return fpjsInfo; }
            set { fpjsInfo = value; }
        }
    }

    /// <summary>
    /// Groups the three parts of a response. Unlike the FP_ classes, the backing fields here carry
    /// an underscore prefix and the public properties are lower camel case, such as data over
    /// _data. Property-name-based mapping therefore sees names like data, globalInfo and
    /// returnStateInfo. All three start null, so a chain such as returnStateInfo.returnCode throws
    /// NullReferenceException if the intermediate object was never set.
    /// </summary>
    [Serializable]
    public class FpjsInfo
    {
        /// <summary>
        /// Formatter-based serialization of FpjsInfo follows this reference and the two below into
        /// their objects. Each referenced type must itself be serializable for the whole graph to
        /// be written, and GlobalInfo and ReturnStateInfo carry the attribute in this file.
        /// </summary>
        private Data _data;

        public Data data
        {
            get { return _data; }
            set { _data = value; }
        }
        private GlobalInfo _globalInfo;

        public GlobalInfo globalInfo
        {
            get { return _globalInfo; }
            set { _globalInfo = value; }
        }
        private ReturnStateInfo _returnStateInfo;

        public ReturnStateInfo returnStateInfo
        {
            get { return _returnStateInfo; }
            set { _returnStateInfo = value; }
        }
    }

    /// <summary>
    /// Holds eight string properties over underscore-prefixed fields, all pass-through. Values such
    /// as requestTime are kept as text, so their format is whatever the setter received, and
    /// nothing here parses or checks it.
    /// </summary>
    [Serializable]
    public class GlobalInfo
    {
        private string _appId;

        public string appId
        {
            get { return _appId; }
            set { _appId = value; }
        }
        private string _interfaceCode;

        public string interfaceCode
        {
            get { return _interfaceCode; }
            set { _interfaceCode = value; }
        }
        private string _userName;

        public string userName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        private string _passWord;

        public string passWord
        {
            get { return _passWord; }
            set { _passWord = value; }
        }
        private string _requestCode;

        public string requestCode
        {
            get { return _requestCode; }
            set { _requestCode = value; }
        }
        private string _requestTime;

        public string requestTime
        {
            get { return _requestTime; }
            set { _requestTime = value; }
        }
        private string _responseCode;

        public string responseCode
        {
            get { return _responseCode; }
            set { _responseCode = value; }
        }
        private string _dataExchangeId;

        public string dataExchangeId
        {
            get { return _dataExchangeId; }
            set { _dataExchangeId = value; }
        }
    }

    /// <summary>
    /// Holds a code and a message as two strings. Because returnCode is text, comparing it to an
    /// expected code is an exact string comparison unless the caller parses it. For example, "0"
    /// and " 0" differ, and a null code equals neither.
    /// </summary>
    [Serializable]
    public class ReturnStateInfo
    {
        private string _returnCode;

        public string returnCode
        {
            get { return _returnCode; }
            set { _returnCode = value; }
        }
        private string _returnMessage;

        public string returnMessage
        {
            get { return _returnMessage; }
            set { _returnMessage = value; }
        }
    }

    #endregion
}
