using System.Collections.Generic;
using Desktop.Common.ModuleRegistration;
using Infrastructure.Extensions;

namespace Desktop.Common.Property
{
    /// <summary>
    /// Registers the property panes' GUIDs, so a saved pane layout names them and is resolved back to
    /// PropertyPanelViewModel and (the IFC model item's properties) ExternalItemPropertyPanelViewModel.
    /// </summary>
    public class RegisterPropertyGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{3F6C2B91-8E4D-4A7B-B1C5-7D20E9A46F13}", new PaneConfiguration(typeof(PropertyPanelViewModel), null) },
                { "{5CB35AED-5D7A-4F7D-A524-D18A6AAA6CF7}", new PaneConfiguration(typeof(ExternalItemPropertyPanelViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
