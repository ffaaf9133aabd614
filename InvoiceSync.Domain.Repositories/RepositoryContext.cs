/*
 * Records pending work in three registers keyed by aggregate root, each holding the repository
 * that should later write that entity. Registering only records; Commit, Rollback and disposal are
 * left to a subclass, which reads the protected dictionaries.
 */
using System.Collections.Generic;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Repositories
{
    /// <summary>
    /// 仓储上下文基类：登记新增、修改、删除的实体及其仓储，由子类提交
    /// </summary>
    public abstract class RepositoryContext : IRepositoryContext
    {
        /// <summary>
        /// Keys use the entity's own equality, so registering it twice replaces its repository
        /// rather than adding an entry; values are object because repositories of different entity
        /// types share one dictionary.
        /// </summary>
        protected readonly Dictionary<IAggregateRoot, object> AddedEntities = new Dictionary<IAggregateRoot, object>();
        protected readonly Dictionary<IAggregateRoot, object> ChangededEntities = new Dictionary<IAggregateRoot, object>();
        protected readonly Dictionary<IAggregateRoot, object> RemovedEntities = new Dictionary<IAggregateRoot, object>();

        /// <summary>
        /// Each Register method touches only its own dictionary, so one entity can sit in several
        /// registers at once.
        /// </summary>
        public void RegisterNew<TAggregateRoot>(TAggregateRoot obj, IRepository<TAggregateRoot> repository) where TAggregateRoot : class, IAggregateRoot
        {
            AddedEntities[obj] = repository;
        }

        public void RegisterModified<TAggregateRoot>(TAggregateRoot obj, IRepository<TAggregateRoot> repository) where TAggregateRoot : class, IAggregateRoot
        {
            ChangededEntities[obj] = repository;
        }

        public void RegisterDeleted<TAggregateRoot>(TAggregateRoot obj, IRepository<TAggregateRoot> repository) where TAggregateRoot : class, IAggregateRoot
        {
            RemovedEntities[obj] = repository;
        }

        public abstract void Commit();
        public abstract void Rollback();
        protected abstract void Dispose(bool disposing);
    }
}
