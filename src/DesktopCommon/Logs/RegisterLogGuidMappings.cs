using System.Collections.Generic;
using Desktop.Common.Logs.LogEntries;
using Desktop.Common.ModuleRegistration;
using Infrastructure.Extensions;

namespace Desktop.Common.Logs
{
    /// <summary>
    /// Registers the log pane's GUID, so a saved pane layout names it and is resolved back to
    /// LogPaneViewModel.
    /// </summary>
    public class RegisterLogGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{5B0E3C1A-7D44-4E8B-9A6F-2C61D8F0B4A7}", new PaneConfiguration(typeof(LogPaneViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
