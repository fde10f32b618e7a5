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
    public class IfcRoomHandler : IExternalObjectHandler<Domain.Room, IExternalRoom>
    {
        private readonly IIfcConfigurationProvider configurationProvider;
        private readonly IfcExternalRoomAttributeManager attributeManager;
        private readonly Func<IIfcObjectStore> getStore;
        private readonly ISyncMatchFactory matchFactory;

        public IfcRoomHandler(IIfcConfigurationProvider configurationProvider, IfcExternalRoomAttributeManager attributeManager,
            Func<IIfcObjectStore> getStore, ISyncMatchFactory matchFactory)
        {
            this.configurationProvider = configurationProvider;
            this.attributeManager = attributeManager;
            this.getStore = getStore;
            this.matchFactory = matchFactory;
        }

        public IAttributeConfiguration AttributeConfiguration => configurationProvider.GetCurrentRoomAttributeConfiguration();

        public IExternalAttributeManager ExternalAttributeManager => attributeManager;

        public IEnumerable<IExternalRoom> GetExternalItems()
        {
            return getStore().GetAllWithSubtypes<IfcSpace>().Select(space => new IfcRoom(space)).ToList();
        }

        public ISyncMatchResult<IExternalRoom, Domain.Room> GetMatchResult(IEnumerable<Domain.Room> items)
        {
            return GetMatchResult(items, GetExternalItems());
        }

        public ISyncMatchResult<IExternalRoom, Domain.Room> GetMatchResult(IEnumerable<Domain.Room> items, IEnumerable<IExternalRoom> externalItems)
        {
            return matchFactory.GetSyncManager<IExternalRoom, Domain.Room>(AttributeConfiguration).Match(items, externalItems, false);
        }

        /// <summary>Nothing is kept between calls: the spaces are read from the store each time.</summary>
        public void OnDataSourceChanged()
        {
        }
    }
}
