using System.Collections.Generic;
using System.Linq;
using Infrastructure.Preferences;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Keeps the id of the last used configuration in a database preference.
    /// </summary>
    public class LastUsedAttributeDatabaseStorageHelper : ILastUsedAttributeConfigurationStorageHelper
    {
        private readonly string preferenceName;
        private readonly IDbPreferenceService preferenceService;

        public LastUsedAttributeDatabaseStorageHelper(string preferenceName, IDbPreferenceService preferenceService)
        {
            this.preferenceName = preferenceName;
            this.preferenceService = preferenceService;
        }

        public IEnumerable<IAttributeConfigurationPersisted> GetLastUsed(IEnumerable<IAttributeConfigurationPersisted> configurations)
        {
            var id = preferenceService.GetPreference<int?>(preferenceName);
            return id == null
                ? Enumerable.Empty<IAttributeConfigurationPersisted>()
                : configurations.Where(config => config.Id == id.Value);
        }

        public void SetLastUsed(IAttributeConfigurationPersisted configuration)
        {
            preferenceService.SetDatabasePreferenceValue(preferenceName, configuration.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
