using System;
using System.Collections.Generic;
using System.Linq;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Syncing;

namespace Integration.Ifc.Room
{
    /// <summary>
    /// The rooms of the IFC data source: the model's spaces, matched with the database's rooms by
    /// the key of the room configuration in use.
    /// </summary>
    public class IfcRoomHandler : IfcObjectHandler<Domain.Room, IExternalRoom>
    {
        public IfcRoomHandler(IIfcConfigurationProvider configurationProvider, IfcExternalRoomAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
            : base(configurationProvider, attributeManager, getStore, matchFactory)
        {
        }

        public override IAttributeConfiguration AttributeConfiguration => ConfigurationProvider.GetCurrentRoomAttributeConfiguration();

        public override IEnumerable<IExternalRoom> GetExternalItems()
        {
            return GetStore().GetAllWithSubtypes<IfcSpace>().Select(space => new IfcRoom(space)).ToList();
        }
    }
}
