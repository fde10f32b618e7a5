/*
 * Binds the generic persister base to the mapper registered for TItem and, when no executer is
 * supplied, to the UI executer from QueryLegacy.
 */
using Infrastructure.Data;
using Infrastructure.ORM;
using Torvoza.Galtenix.Library;
using Infrastructure.ORM.Persistence;

namespace Torvoza.Galtenix.ORM.Persistence
{
    public class DbItemPersister<TItem> : DbItemPersisterBase<TItem>
         where TItem : DbParametricItem, new()
    {
        #region Constructor

        public DbItemPersister(ISqlExecuter sqlExecuter = null)
            : base(DbItemMapperManager.GetInstance<TItem>(), sqlExecuter ?? QueryLegacy.GetExecuterUI())
        {
        }

        #endregion Constructor
    }
}
