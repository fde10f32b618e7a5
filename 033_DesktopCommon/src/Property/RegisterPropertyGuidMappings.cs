using System.Collections.Generic;
using Desktop.Common.ModuleRegistration;
using Infrastructure.Extensions;

namespace Desktop.Common.Property
{
    /// <summary>
    /// Registers the property panes' GUIDs, so a saved pane layout names them and is resolved back
    /// to PropertyPanelViewModel and ExternalItemPropertyPanelViewModel.
    /// </summary>
    public class RegisterPropertyGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{3F6C2B91-8E4D-4A7B-B1C5-7D20E9A46F13}", new PaneConfiguration(typeof(PropertyPanelViewModel), null) },
                { "{C84A1E57-2D9B-4F60-93E8-5A1B7C3D0E26}", new PaneConfiguration(typeof(ExternalItemPropertyPanelViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
