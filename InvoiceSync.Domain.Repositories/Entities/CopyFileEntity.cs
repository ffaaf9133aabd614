/*
 * One invoice record row as settable properties. Clone makes a MemberwiseClone copy; because every
 * member is a value type or a string, the copy stays independent of the original.
 */
using System;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Entities
{
    /// <summary>
    /// 发票记录 UT_COPYFILE
    /// </summary>
    public class CopyFileEntity : IAggregateRoot
    {
        public int ID { get; set; }
        public string NSRSBH { get; set; }
        public string FPZL { get; set; }
        /// <summary>
        /// Stored as text; InvoiceUpEnum gives its meanings for 0, 1 and 2.
        /// </summary>
        public string ISFINISHED { get; set; }
        /// <summary>
        /// Not nullable: if a NULL column is read through DbHelper.QueryForList, this and KPRQ stay
        /// DateTime.MinValue.
        /// </summary>
        public DateTime OPERATEDATE { get; set; }
        public string XFBZ { get; set; }
        public string ZFBZ { get; set; }
        public string HJSE { get; set; }
        public string FPDM { get; set; }
        public string FPHM { get; set; }
        public DateTime KPRQ { get; set; }
        public string HJJE { get; set; }
        public string FPPath { get; set; }
        public string FJH { get; set; }
        public string FILENAME { get; set; }
        public string FILEPATH { get; set; }
        public string BYZD1 { get; set; }
        public string BYZD2 { get; set; }
        public string BYZD3 { get; set; }
        public string BYZD4 { get; set; }
        public string BYZD5 { get; set; }
        public string BYZD6 { get; set; }

        public IAggregateRoot Clone()
        {
            return (IAggregateRoot)MemberwiseClone();
        }
    }
}
