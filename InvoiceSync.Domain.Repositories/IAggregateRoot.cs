/*
 * Repository aggregates implement this contract and must provide Clone.
 */
namespace InvoiceSync.Infrastructure
{
    /// <summary>
    /// 聚合根
    /// </summary>
    public interface IAggregateRoot
    {
        IAggregateRoot Clone();
    }
}
