/*
 * Declares the one call that gives callers a repository for a chosen aggregate-root type.
 */
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Repositories
{
    /// <summary>
    /// 仓储上下文管理
    /// </summary>
    public interface IRepositoryContextManager
    {
        IRepository<TAggregateRoot> GetRepository<TAggregateRoot>() where TAggregateRoot : class, IAggregateRoot;
    }
}
