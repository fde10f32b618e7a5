using System.Collections.Generic;
using Desktop.Articles.ViewModels;
using Desktop.Common;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.Occurrences;
using Infrastructure.Extensions;

namespace Desktop.Articles.Configuration
{
    /// <summary>
    /// Registers the GUIDs of the article and occurrence lists, so a pane layout names them and is
    /// resolved back to their view models.
    /// </summary>
    public class RegisterArticlesGuidMappings : INeedToRegisterGuidMappings
    {
        public void RegisterGuidToTypeMappings()
        {
            var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "{348A9392-90F6-4DFE-A02C-C906C2BCBADB}", new PaneConfiguration(typeof(ArticleListViewModel), null) },
                { "{30A53B59-9FC9-423F-9C8F-91B6CAB3986A}", new PaneConfiguration(typeof(OccurrenceListViewModel), null) },
            };

            GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
        }
    }
}
