using System.Collections.Generic;

namespace Integration.Concepts.ExternalDataSources
{
    /// <summary>
    /// Handles one kind of item of an external data source.
    /// </summary>
    public interface IExternalObjectHandler
    {
        /// <summary>
        /// The source changed (another model, another connection): cached state is dropped.
        /// </summary>
        void OnDataSourceChanged();
    }

    /// <summary>
    /// Reads the external items of one kind and matches them with database items by the
    /// handler's attribute configuration.
    /// </summary>
    public interface IExternalObjectHandler<TItem, TExternalItem> : IExternalObjectHandler
    {
        IAttributeConfiguration AttributeConfiguration { get; }

        IExternalAttributeManager ExternalAttributeManager { get; }

        IEnumerable<TExternalItem> GetExternalItems();

        ISyncMatchResult<TExternalItem, TItem> GetMatchResult(IEnumerable<TItem> items);

        ISyncMatchResult<TExternalItem, TItem> GetMatchResult(IEnumerable<TItem> items, IEnumerable<TExternalItem> externalItems);
    }
}
