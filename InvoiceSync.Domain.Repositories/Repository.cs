/*
 * Gives repositories a common shape: each public query passes its arguments unchanged to an
 * abstract Do method, and the subclass decides how the where and sort strings become a lookup. The
 * Persist methods, which return an int, are left wholly to the subclass. No state is kept here, so
 * what every call does comes from the subclass.
 */
using System.Collections.Generic;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Repositories
{
    /// <summary>
    /// 仓储基类：公开方法交给子类的 Do 方法
    /// </summary>
    public abstract class Repository<TAggregateRoot> : IRepository<TAggregateRoot> where TAggregateRoot : class, IAggregateRoot
    {
        /// <summary>
        /// The context argument is not stored, so a subclass that needs the context must keep its
        /// own reference.
        /// </summary>
        protected Repository(IRepositoryContext context)
        {
        }

        protected abstract void DoAdd(TAggregateRoot aggregateRoot);
        protected abstract void DoRemove(TAggregateRoot aggregateRoot);
        protected abstract void DoUpdate(TAggregateRoot aggregateRoot);
        protected abstract bool DoExists(string where);
        protected abstract bool DoExists(TAggregateRoot aggregateRoot);
        protected abstract IEnumerable<TAggregateRoot> DoGet(string where);
        protected abstract IEnumerable<TAggregateRoot> DoGetList(string where, string sort);
        protected abstract IEnumerable<TAggregateRoot> DoGetList(string where, string sort, int pageNumber, int pageSize);

        /// <summary>
        /// The two Exists overloads map one to one onto the two DoExists overloads: one tests a
        /// where string, the other a given aggregate root.
        /// </summary>
        public bool Exists(string where)
        {
            return DoExists(where);
        }

        public bool Exists(TAggregateRoot aggregateRoot)
        {
            return DoExists(aggregateRoot);
        }

        public IEnumerable<TAggregateRoot> Get(string where)
        {
            return DoGet(where);
        }

        public IEnumerable<TAggregateRoot> GetList(string where, string sort)
        {
            return DoGetList(where, sort);
        }

        /// <summary>
        /// Write operations have no Do counterpart, so each subclass implements them directly and
        /// decides what the returned int means.
        /// </summary>
        public abstract int PersistNewItem(TAggregateRoot aggregateRoot);
        public abstract int PersistUpdatedItem(TAggregateRoot aggregateRoot);
        public abstract int PersistDeletedItem(TAggregateRoot aggregateRoot);
        public abstract int PersistFinishPDFItem(TAggregateRoot aggregateRoot);
    }
}
