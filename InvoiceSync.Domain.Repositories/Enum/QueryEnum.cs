/*
 * Two query kinds numbered from 1, so the default 0 matches neither.
 */
namespace InvoiceSync.Domain.Enum
{
    /// <summary>
    /// 查询类型：主查询、补充查询
    /// </summary>
    public enum QueryEnum
    {
        Main = 1,
        AdditinalQuery = 2,
    }
}
