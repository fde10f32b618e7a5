using System;
using System.Collections.Generic;
using Ifc.Base;
using Infrastructure.ORM;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;

namespace Integration.Ifc
{
    /// <summary>
    /// Base of the IFC data source's handlers: the model's objects of one kind, matched with the
    /// database's items by the key of that kind's configuration in use. Nothing is kept between
    /// calls: the objects are read from the store each time.
    /// </summary>
    public abstract class IfcObjectHandler<TItem, TExternalItem> : IExternalObjectHandler<TItem, TExternalItem>
        where TItem : IParametricItem
        where TExternalItem : IExternalItem
    {
        private readonly ISyncMatchFactory matchFactory;

        protected IfcObjectHandler(IIfcConfigurationProvider configurationProvider, IExternalAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
        {
            ConfigurationProvider = configurationProvider;
            ExternalAttributeManager = attributeManager;
            GetStore = getStore;
            this.matchFactory = matchFactory;
        }

        protected IIfcConfigurationProvider ConfigurationProvider { get; }

        protected Func<IIfcObjectStore> GetStore { get; }

        /// <summary>The configuration of this kind in use when asked.</summary>
        public abstract IAttributeConfiguration AttributeConfiguration { get; }

        public IExternalAttributeManager ExternalAttributeManager { get; }

        public abstract IEnumerable<TExternalItem> GetExternalItems();

        public ISyncMatchResult<TExternalItem, TItem> GetMatchResult(IEnumerable<TItem> items)
        {
            return GetMatchResult(items, GetExternalItems());
        }

        public ISyncMatchResult<TExternalItem, TItem> GetMatchResult(IEnumerable<TItem> items, IEnumerable<TExternalItem> externalItems)
        {
            return matchFactory.GetSyncManager<TExternalItem, TItem>(AttributeConfiguration).Match(items, externalItems, false);
        }

        public void OnDataSourceChanged()
        {
        }
    }
}
