using System.Data.SqlClient;
using InvoiceSync.Infrastructure;
using InvoiceSync.Domain;
using System.Transactions;

namespace InvoiceSync.Domain.Repositories
{
    /// <summary>
    /// Registration is passed to the base class unchanged; this class adds only the transactional
    /// Commit.
    /// </summary>
    public class SqlRepositoryContext : RepositoryContext, IRepositoryContext
    {
        #region IUnitOfWork implementation

        /// <summary>
        /// Register new entity
        /// </summary>
        /// <param name="obj">Entity</param>
        /// <param name="repository">Respective repository of the entity</param>
        public void RegisterNew(IAggregateRoot obj, IRepository<IAggregateRoot> repository)
        {
            base.RegisterNew(obj, repository);
        }

        /// <summary>
        /// Register modified entity
        /// </summary>
        /// <param name="obj">Entity</param>
        /// <param name="repository">Respective repository of the entity</param>
        public void RegisterModified(IAggregateRoot obj, IRepository<IAggregateRoot> repository)
        {
            base.RegisterModified(obj, repository);
        }
        /// <summary>
        /// Register deleted entity
        /// </summary>
        /// <param name="obj">Entity</param>
        /// <param name="repository">Respective repository of the entity</param>
        public void RegisterDeleted(IAggregateRoot obj, IRepository<IAggregateRoot> repository)
        {
            base.RegisterDeleted(obj, repository);
        }

        /// <summary>
        /// Commit the transaction
        /// </summary>
        public override void Commit()
        {
            // A new TransactionScope with default options joins an ambient transaction if one
            // exists, otherwise it starts its own.
            using (TransactionScope trans = new TransactionScope())
            {

                // Inserts run first, then updates, then deletes, each in the key order of its
                // collection; changing this order changes the statement order sent to the store.
                foreach (IAggregateRoot item in base.AddedEntities.Keys)
                {
                    ((IRepository<IAggregateRoot>)base.AddedEntities[item]).PersistNewItem(item);
                }

                // Each value is cast to IRepository<IAggregateRoot>; a value of another type
                // throws InvalidCastException and the scope rolls back.
                foreach (IAggregateRoot item in base.ChangededEntities.Keys)
                {
                    ((IRepository<IAggregateRoot>)base.ChangededEntities[item]).PersistUpdatedItem(item);
                }

                foreach (IAggregateRoot item in base.RemovedEntities.Keys)
                {
                    ((IRepository<IAggregateRoot>)base.RemovedEntities[item]).PersistDeletedItem(item);
                }

                // Complete marks the scope to commit; if any Persist call above throws, this line
                // is skipped and disposing the scope rolls back every insert, update and delete
                // together.
                trans.Complete();
            }
        }

        /// <summary>
        /// Rollback the transaction
        /// </summary>
        public override void Rollback()
        {
        }

        /// <summary>
        /// Dispose the datacontext
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Nothing to do.
        }

        #endregion
    }
}
