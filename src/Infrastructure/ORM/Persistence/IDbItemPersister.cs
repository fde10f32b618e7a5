using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Infrastructure.ORM.Persistence
{
    /// <summary>
    /// Writes items of one type to the database.
    /// </summary>
    public interface IDbItemPersister<in TItem>
        where TItem : DbParametricItem
    {
        bool Save(TItem item);

        /// <summary>Saves the items in one transaction: all, or none.</summary>
        bool Save(IEnumerable<TItem> items);

        Task<bool> SaveAsync(TItem item, CancellationToken cancellationToken = default);

        bool Delete(TItem item);

        Task<bool> DeleteAsync(TItem item, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Gives the writers of the item types.
    /// </summary>
    public interface IDbItemPersisterFactory
    {
        IDbItemPersister<TItem> Get<TItem>() where TItem : DbParametricItem, new();
    }

    /// <summary>
    /// Writes several items of one type in one transaction: all, or none.
    /// </summary>
    public interface IMultiDbItemPersister<in TItem>
        where TItem : DbParametricItem
    {
        bool Save(IEnumerable<TItem> items);

        bool Delete(IEnumerable<TItem> items);
    }

    /// <summary>
    /// Gives the writers of several items of a type.
    /// </summary>
    public interface IMultiDbItemPersisterFactory
    {
        IMultiDbItemPersister<TItem> Get<TItem>() where TItem : DbParametricItem, new();
    }

    /// <summary>
    /// Writes several items in one transaction: all are saved, or none.
    /// </summary>
    public class MultiDbItemPersister<TItem> : IMultiDbItemPersister<TItem>
        where TItem : DbParametricItem
    {
        private readonly ISqlExecuter executer;
        private readonly DbItemPersisterBase<TItem> persister;

        public MultiDbItemPersister(IDbItemMapper<TItem> mapper, ISqlExecuter executer)
        {
            this.executer = executer;
            persister = new DbItemPersisterBase<TItem>(mapper, executer);
        }

        public bool Save(IEnumerable<TItem> items)
        {
            using (var transaction = new TransactionHolder(executer.BeginTransaction()))
            {
                foreach (var item in items)
                {
                    if (!persister.Save(item))
                        return false;
                }

                transaction.Commit();
                return true;
            }
        }

        public bool Delete(IEnumerable<TItem> items)
        {
            using (var transaction = new TransactionHolder(executer.BeginTransaction()))
            {
                foreach (var item in items)
                {
                    if (!persister.Delete(item))
                        return false;
                }

                transaction.Commit();
                return true;
            }
        }
    }
}
