/*
 * Declares a unit of work that records new, modified and deleted aggregates, each paired with the
 * repository that handles its type.
 */
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Repositories
{
    /// <summary>
    /// 仓储上下文（工作单元）
    /// </summary>
    public interface IRepositoryContext
    {
        void RegisterNew<TAggregateRoot>(TAggregateRoot obj, IRepository<TAggregateRoot> repository) where TAggregateRoot : class, IAggregateRoot;
        void RegisterModified<TAggregateRoot>(TAggregateRoot obj, IRepository<TAggregateRoot> repository) where TAggregateRoot : class, IAggregateRoot;
        void RegisterDeleted<TAggregateRoot>(TAggregateRoot obj, IRepository<TAggregateRoot> repository) where TAggregateRoot : class, IAggregateRoot;
    }
}
