/*
 * Supplies the shared multi-item persister with TItem's registered mapper and an executer, falling
 * back to QueryLegacy's UI executer when the argument is null.
 */
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.ORM.Persistence
{
    public class MultiDbItemPersister<TItem> : Infrastructure.ORM.Persistence.MultiDbItemPersister<TItem>
       where TItem : DbParametricItem, new()
    {
        #region Constructor

        public MultiDbItemPersister(ISqlExecuter sqlExecuter = null)
            : base(DbItemMapperManager.GetInstance<TItem>(), sqlExecuter ?? QueryLegacy.GetExecuterUI())
        {
        }

        #endregion Constructor
    }
}
