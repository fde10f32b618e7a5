using System;
using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common
{
    /// <summary>
    /// The GUIDs that name panes in saved layouts (the panes' serialization tags), filled by the
    /// modules' <see cref="ModuleRegistration.INeedToRegisterGuidMappings"/> at start.
    /// </summary>
    public static class GuidToPaneConfigurationMap
    {
        public static IDictionary<string, PaneConfiguration> GuidToPaneConfigurationMapping { get; } =
            new Dictionary<string, PaneConfiguration>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The GUID registered for the pane view model type, or null.</summary>
        public static string GetSerializationTagForType(Type paneViewModelType) =>
            GuidToPaneConfigurationMapping.FirstOrDefault(entry => entry.Value.PaneViewModelType == paneViewModelType).Key;
    }
}
