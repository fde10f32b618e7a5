using System.Collections.Generic;
using Desktop.Common;
using Desktop.Common.ModuleRegistration;
using Desktop.Rooms.ViewModels;
using Infrastructure.Extensions;

namespace Desktop.Rooms.Configuration
{
    /// <summary>
    /// Registers the room-level navigation pane's GUID, so a saved pane layout names it and is
    /// resolved back to RoomLevelLazyNavigationPaneViewModel.
    /// </summary>
    public class RegisterRoomsGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{3F9D2B61-84C7-4E0A-B5D3-6A1E7C28F940}", new PaneConfiguration(typeof(RoomLevelLazyNavigationPaneViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
