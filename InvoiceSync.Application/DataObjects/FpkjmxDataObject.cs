/*
 * Holds one goods line of an invoice, bound to the XML element SPH, with each field kept as the
 * element's raw text.
 */
using System;
using System.Xml.Serialization;

namespace InvoiceSync.Application.DataObjects
{
    /// <summary>
    /// 税控设备发票明细中的商品行 SPH
    /// </summary>
    [Serializable]
    [XmlRoot("SPH")]
    public class FpkjmxDataObject
    {
        /// <summary>
        /// No field is parsed or checked here; an element missing from SPH leaves its property
        /// null.
        /// </summary>
        public string FPMXXH { get; set; }
        public string FPHXZ { get; set; }
        public string SPMC { get; set; }
        public string SPBH { get; set; }
        public string FLBM { get; set; }
        public string GGXH { get; set; }
        public string JLDW { get; set; }
        public string SL { get; set; }
        public string DJ { get; set; }
        public string JE { get; set; }
        public string SLV { get; set; }
        public string SE { get; set; }
        public string HSJBZ { get; set; }
        public string XSYH { get; set; }
        public string LSLVBS { get; set; }
        public string YHSM { get; set; }
    }
}
