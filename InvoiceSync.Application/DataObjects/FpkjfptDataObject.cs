/*
 * Holds one invoice header as strings, bound to the XML element FPT through XmlSerializer. Its
 * goods lines live in a separate list that the serializer skips, so they reach the object only by
 * code that fills FpkjmxDataList.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace InvoiceSync.Application.DataObjects
{
    /// <summary>
    /// 税控设备发票明细中的票头 FPT；商品行 SPH 另行读入 FpkjmxDataList
    /// </summary>
    [Serializable]
    [XmlRoot("FPT")]
    public class FpkjfptDataObject
    {
        /// <summary>
        /// Starts as an empty list, so a header read from XML still has a usable list; the setter
        /// replaces it as given, null included.
        /// </summary>
        private List<FpkjmxDataObject> _fpkjmxDataList = new List<FpkjmxDataObject>();

        /// <summary>
        /// Every property keeps the element text as read, with no parsing or checking; an element
        /// absent from the XML leaves its property null.
        /// </summary>
        public string FPZL { get; set; }
        public string FPDM { get; set; }
        public string FPHM { get; set; }
        public string KPRQ { get; set; }
        public string KPJH { get; set; }
        public string XFSH { get; set; }
        public string XFMC { get; set; }
        public string XFDZDH { get; set; }
        public string XFYHZH { get; set; }
        public string GFSH { get; set; }
        public string GFMC { get; set; }
        public string GFDZDH { get; set; }
        public string GFYHZH { get; set; }
        public string HJJE { get; set; }
        public string HJSE { get; set; }
        public string ZFBZ { get; set; }
        public string LZDMHM { get; set; }
        public string YYSBZ { get; set; }
        public string BMBBBH { get; set; }
        public string QDBZ { get; set; }
        public string JQBH { get; set; }
        public string KPR { get; set; }
        public string SKR { get; set; }
        public string FHR { get; set; }
        public string BZ { get; set; }
        public string JYM { get; set; }
        public string XSDJBH { get; set; }

        /// <summary>
        /// XmlIgnore keeps this list out of both reading and writing of FPT, whatever it holds.
        /// </summary>
        [XmlIgnore]
        public List<FpkjmxDataObject> FpkjmxDataList
        {
            get { return _fpkjmxDataList; }
            set { _fpkjmxDataList = value; }
        }
    }
}
