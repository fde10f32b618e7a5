using System.Collections.Generic;
using Desktop.Common.ModuleRegistration;
using Infrastructure.Extensions;

namespace Desktop.Common.Property
{
    /// <summary>
    /// Registers the property pane's GUID, so a saved pane layout names it and is resolved back to
    /// PropertyPanelViewModel.
    /// </summary>
    public class RegisterPropertyGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{3F6C2B91-8E4D-4A7B-B1C5-7D20E9A46F13}", new PaneConfiguration(typeof(PropertyPanelViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
