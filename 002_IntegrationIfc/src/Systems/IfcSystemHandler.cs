using System;
using System.Collections.Generic;
using System.Linq;
using Ifc.Base;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Systems;
using Integration.Concepts.Syncing;

namespace Integration.Ifc.Systems
{
    /// <summary>
    /// The systems of the IFC data source: the model's systems, matched with the database's
    /// systems by the key of the system configuration in use.
    /// </summary>
    public class IfcSystemHandler : IExternalObjectHandler<Domain.System, IExternalSystem>
    {
        private readonly IIfcConfigurationProvider configurationProvider;
        private readonly IfcExternalSystemAttributeManager attributeManager;
        private readonly Func<IIfcObjectStore> getStore;
        private readonly ISyncMatchFactory matchFactory;

        public IfcSystemHandler(IIfcConfigurationProvider configurationProvider, IfcExternalSystemAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
        {
            this.configurationProvider = configurationProvider;
            this.attributeManager = attributeManager;
            this.getStore = getStore;
            this.matchFactory = matchFactory;
        }

        public IAttributeConfiguration AttributeConfiguration => configurationProvider.GetCurrentSystemAttributeConfiguration();

        public IExternalAttributeManager ExternalAttributeManager => attributeManager;

        public IEnumerable<IExternalSystem> GetExternalItems()
        {
            return getStore().GetAllWithSubtypes<global::Ifc.Base.IfcClasses.IfcSystem>().Select(system => new IfcSystem(system)).ToList();
        }

        public ISyncMatchResult<IExternalSystem, Domain.System> GetMatchResult(IEnumerable<Domain.System> items)
        {
            return GetMatchResult(items, GetExternalItems());
        }

        public ISyncMatchResult<IExternalSystem, Domain.System> GetMatchResult(IEnumerable<Domain.System> items, IEnumerable<IExternalSystem> externalItems)
        {
            return matchFactory.GetSyncManager<IExternalSystem, Domain.System>(AttributeConfiguration).Match(items, externalItems, false);
        }

        /// <summary>Nothing is kept between calls: the systems are read from the store each time.</summary>
        public void OnDataSourceChanged()
        {
        }
    }
}
