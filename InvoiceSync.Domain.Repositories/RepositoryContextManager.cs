/*
 * Hands out repositories on a new SqlRepositoryContext for each call, choosing ConfigRepository
 * for ConfigEntity and CopyFileRepository for every other type.
 */
using InvoiceSync.Domain.Entities;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Domain.Repositories
{
    /// <summary>
    /// 按实体类型给出 SqlRepositoryContext 上的仓储
    /// </summary>
    public class RepositoryContextManager : IRepositoryContextManager
    {
        public IRepository<TAggregateRoot> GetRepository<TAggregateRoot>() where TAggregateRoot : class, IAggregateRoot
        {
            IRepositoryContext context = new SqlRepositoryContext();
            if (typeof(TAggregateRoot) == typeof(ConfigEntity))
            {
                return (IRepository<TAggregateRoot>)new ConfigRepository(context);
            }
            // Any other type reaches this cast, which throws InvalidCastException unless
            // CopyFileRepository implements IRepository of that type.
            return (IRepository<TAggregateRoot>)new CopyFileRepository(context);
        }
    }
}
