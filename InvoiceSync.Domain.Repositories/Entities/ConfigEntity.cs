/*
 * One row of taxpayer settings as settable properties. Clone makes a MemberwiseClone copy; because
 * every field is an int or a string, the copy shares nothing that can change.
 */
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Entities
{
    /// <summary>
    /// 纳税人配置 UT_Config
    /// </summary>
    public class ConfigEntity : IAggregateRoot
    {
        public int ID { get; set; }
        public string NSRSBH { get; set; }
        public string FJH { get; set; }
        public string PATH { get; set; }
        public string QSSJ { get; set; }
        public string CXPL { get; set; }
        public string BYZD1 { get; set; }
        public string BYZD2 { get; set; }
        public string BYZD3 { get; set; }

        public IAggregateRoot Clone()
        {
            return (IAggregateRoot)MemberwiseClone();
        }
    }
}
