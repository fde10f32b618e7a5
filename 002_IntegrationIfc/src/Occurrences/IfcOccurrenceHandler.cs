using System;
using System.Collections.Generic;
using System.Linq;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Syncing;

namespace Integration.Ifc.Occurrences
{
    /// <summary>
    /// The occurrences of the IFC data source: the model's elements, matched with the database's
    /// occurrences by the key of the occurrence configuration in use.
    /// </summary>
    public class IfcOccurrenceHandler : IExternalObjectHandler<Domain.Occurrence, IExternalOccurrence>
    {
        private readonly IIfcConfigurationProvider configurationProvider;
        private readonly IfcExternalOccurrenceAttributeManager attributeManager;
        private readonly Func<IIfcObjectStore> getStore;
        private readonly ISyncMatchFactory matchFactory;

        public IfcOccurrenceHandler(IIfcConfigurationProvider configurationProvider, IfcExternalOccurrenceAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
        {
            this.configurationProvider = configurationProvider;
            this.attributeManager = attributeManager;
            this.getStore = getStore;
            this.matchFactory = matchFactory;
        }

        /// <summary>The occurrence configuration in use when asked.</summary>
        public IAttributeConfiguration AttributeConfiguration => configurationProvider.GetCurrentOccurrenceAttributeConfiguration();

        public IExternalAttributeManager ExternalAttributeManager => attributeManager;

        public IEnumerable<IExternalOccurrence> GetExternalItems()
        {
            return getStore().GetAllWithSubtypes<IfcElement>().Select(element => new IfcInstance(element)).ToList();
        }

        public ISyncMatchResult<IExternalOccurrence, Domain.Occurrence> GetMatchResult(IEnumerable<Domain.Occurrence> items)
        {
            return GetMatchResult(items, GetExternalItems());
        }

        public ISyncMatchResult<IExternalOccurrence, Domain.Occurrence> GetMatchResult(IEnumerable<Domain.Occurrence> items, IEnumerable<IExternalOccurrence> externalItems)
        {
            return matchFactory.GetSyncManager<IExternalOccurrence, Domain.Occurrence>(AttributeConfiguration).Match(items, externalItems, false);
        }

        /// <summary>Nothing is kept between calls: the elements are read from the store each time.</summary>
        public void OnDataSourceChanged()
        {
        }
    }
}
