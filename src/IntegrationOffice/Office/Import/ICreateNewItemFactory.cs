/*
 * Creates new parametric entities of a requested type for import.
 */
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Integration.Concepts.Import;

namespace Integration.Office.Import
{
    public interface ICreateNewItemFactory
    {
        /// <summary>
        /// TEntity must derive from DbParametricItem and have a parameterless constructor.
        /// </summary>
        TEntity CreateNewItem<TEntity>() where TEntity : DbParametricItem, new();
    }

}
