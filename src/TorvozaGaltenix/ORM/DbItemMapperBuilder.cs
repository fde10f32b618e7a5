/*
 * Offers a shortcut for creating item builders for DbParametricItem types, wired to the mapper
 * registered for the type and to the UI SQL executer.
 */
using Infrastructure.ORM;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.ORM
{
    public static class DbItemMapperBuilder
    {
        public static DbItemMapperBuilder<TItem> Create<TItem>() where TItem : DbParametricItem, new()
        {
            return new DbItemMapperBuilder<TItem>();
        }
    }

    public class DbItemMapperBuilder<TItem> : DbItemBuilder<TItem> where TItem : DbParametricItem, new()
    {
        #region Constructor

        public DbItemMapperBuilder()
            : base(DbItemMapperManager.GetInstance<TItem>(), QueryLegacy.GetExecuterUI())
        {
        }

        #endregion
    }
}
