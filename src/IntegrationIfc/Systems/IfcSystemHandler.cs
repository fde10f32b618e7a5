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
    public class IfcSystemHandler : IfcObjectHandler<Domain.System, IExternalSystem>
    {
        public IfcSystemHandler(IIfcConfigurationProvider configurationProvider, IfcExternalSystemAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
            : base(configurationProvider, attributeManager, getStore, matchFactory)
        {
        }

        public override IAttributeConfiguration AttributeConfiguration => ConfigurationProvider.GetCurrentSystemAttributeConfiguration();

        public override IEnumerable<IExternalSystem> GetExternalItems()
        {
            return GetStore().GetAllWithSubtypes<global::Ifc.Base.IfcClasses.IfcSystem>().Select(system => new IfcSystem(system)).ToList();
        }
    }
}
