using System.Collections.Generic;
using Desktop.Common.ModuleRegistration;
using Infrastructure.Extensions;

namespace Desktop.Common.Occurrences.ExternalComparison
{
    /// <summary>
    /// Registers the occurrence match list pane's GUID, so a saved pane layout names it and is
    /// resolved back to OccurrenceMatchListInArticlePerspectivePaneViewModel.
    /// </summary>
    public class RegisterOccurrenceMatchListGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{249CB812-06D3-4199-A8A4-53164536E6B4}", new PaneConfiguration(typeof(OccurrenceMatchListInArticlePerspectivePaneViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
