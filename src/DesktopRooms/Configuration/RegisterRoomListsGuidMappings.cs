using System.Collections.Generic;
using Desktop.Common;
using Desktop.Common.ModuleRegistration;
using Desktop.Rooms.ViewModels;
using Infrastructure.Extensions;

namespace Desktop.Rooms.Configuration
{
    /// <summary>
    /// Registers the GUIDs of the room and room-template lists, so a pane layout names them and is
    /// resolved back to their view models.
    /// </summary>
    public class RegisterRoomListsGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{D21965D9-CA87-4D8D-9BE2-0A6BB0EF0049}", new PaneConfiguration(typeof(RoomListViewModel), null) },
                { "{A5C3A7CF-D6DE-47FA-BA48-6F0573053715}", new PaneConfiguration(typeof(RoomTemplateListViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
