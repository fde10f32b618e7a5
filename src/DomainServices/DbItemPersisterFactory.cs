using System;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;

namespace Domain.Services
{
    /// <summary>
    /// Gives the writers of the item types (one item, or several in one transaction) over the
    /// executer the function returns at the time of the request.
    /// </summary>
    public class DbItemPersisterFactory : IDbItemPersisterFactory, IMultiDbItemPersisterFactory
    {
        private readonly Func<ISqlExecuter> getExecuter;
        private readonly IDbItemMapperFactory mapperFactory;

        public DbItemPersisterFactory(Func<ISqlExecuter> getExecuter, IDbItemMapperFactory mapperFactory)
        {
            this.getExecuter = getExecuter ?? throw new ArgumentNullException(nameof(getExecuter));
            this.mapperFactory = mapperFactory ?? throw new ArgumentNullException(nameof(mapperFactory));
        }

        /// <summary>
        /// The factory of the legacy code, which names its executer itself.
        /// </summary>
        public static DbItemPersisterFactory CreateLegacy(Func<ISqlExecuter> getExecuter, IDbItemMapperFactory mapperFactory)
        {
            return new DbItemPersisterFactory(getExecuter, mapperFactory);
        }

        public IDbItemPersister<TItem> Get<TItem>() where TItem : DbParametricItem, new()
        {
            return new DbItemPersisterBase<TItem>(this.mapperFactory.Get<TItem>(), this.getExecuter());
        }

        IMultiDbItemPersister<TItem> IMultiDbItemPersisterFactory.Get<TItem>()
        {
            return new MultiDbItemPersister<TItem>(this.mapperFactory.Get<TItem>(), this.getExecuter());
        }
    }
}
