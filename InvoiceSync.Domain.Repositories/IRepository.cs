/*
 * Declares persistence for one aggregate type: existence checks and queries that take filter and
 * sort text, and four Persist methods that each return an int.
 */
using System.Collections.Generic;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Repositories
{
    /// <summary>
    /// 仓储接口
    /// </summary>
    public interface IRepository<TAggregateRoot> where TAggregateRoot : class, IAggregateRoot
    {
        bool Exists(string where);
        bool Exists(TAggregateRoot aggregateRoot);
        IEnumerable<TAggregateRoot> Get(string where);
        IEnumerable<TAggregateRoot> GetList(string where, string sort);
        int PersistNewItem(TAggregateRoot aggregateRoot);
        int PersistUpdatedItem(TAggregateRoot aggregateRoot);
        int PersistDeletedItem(TAggregateRoot aggregateRoot);
        int PersistFinishPDFItem(TAggregateRoot aggregateRoot);
    }
}
