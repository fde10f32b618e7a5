using System;
using Infrastructure.ORM;
using Integration.Concepts.Model;

namespace Integration.Concepts.ExternalDataSources
{
    /// <summary>
    /// An external application the program can be connected to (an IFC model, a web service, a
    /// CAD host), with a handler for each kind of item it shares with the database.
    /// </summary>
    public interface IExternalDataSource
    {
        string Name { get; }

        /// <summary>
        /// Name of the model that is open, if the source has one.
        /// </summary>
        string ModelName { get; }

        bool IsConnected { get; }

        /// <summary>
        /// Raised with the source when it connects or disconnects.
        /// </summary>
        event Action<IExternalDataSource> ConnectionChanged;

        /// <summary>
        /// The handler for database items of TItem and external items of TExternalItem; null when
        /// the source has none.
        /// </summary>
        IExternalObjectHandler<TItem, TExternalItem> GetObjectHandler<TItem, TExternalItem>()
            where TItem : DbParametricItem
            where TExternalItem : class, IExternalItem;
    }
}
