using System.Collections.Generic;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.Specification.ViewModels;
using Infrastructure.Extensions;

namespace Desktop.Common.Specification
{
    /// <summary>
    /// Registers the specification pane's GUID, so a saved pane layout names it and is resolved
    /// back to SpecificationPaneViewModel.
    /// </summary>
    public class RegisterSpecificationGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{8E2F6A3D-41C7-4B95-A0D8-5F3C17E92B64}", new PaneConfiguration(typeof(SpecificationPaneViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
