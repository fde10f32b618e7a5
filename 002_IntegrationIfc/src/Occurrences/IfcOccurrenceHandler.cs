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
    public class IfcOccurrenceHandler : IfcObjectHandler<Domain.Occurrence, IExternalOccurrence>
    {
        public IfcOccurrenceHandler(IIfcConfigurationProvider configurationProvider, IfcExternalOccurrenceAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
            : base(configurationProvider, attributeManager, getStore, matchFactory)
        {
        }

        public override IAttributeConfiguration AttributeConfiguration => ConfigurationProvider.GetCurrentOccurrenceAttributeConfiguration();

        public override IEnumerable<IExternalOccurrence> GetExternalItems()
        {
            return GetStore().GetAllWithSubtypes<IfcElement>().Select(element => new IfcInstance(element)).ToList();
        }
    }
}
