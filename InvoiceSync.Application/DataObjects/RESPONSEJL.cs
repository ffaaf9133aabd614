/*
 * Holds one invoice record of a query result, bound to the XML element RESPONSE_JL, every field
 * kept as an unparsed string.
 */
using System;
using System.Xml.Serialization;

namespace InvoiceSync.Application.DataObjects
{
    /// <summary>
    /// 税控设备查询结果中的一条发票记录 RESPONSE_JL
    /// </summary>
    [Serializable]
    [XmlRoot("RESPONSE_JL")]
    public class RESPONSEJL
    {
        public string FPDM { get; set; }
        public string FPHM { get; set; }
        public string FPZL { get; set; }
        public string KPRQ { get; set; }
        public string HJJE { get; set; }
        public string HJSE { get; set; }
        public string ZFBZ { get; set; }
        public string XFBZ { get; set; }
    }
}
