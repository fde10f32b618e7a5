using System.Collections.Generic;
using System.Linq;
using static Desktop.Common.Registry.Registry;
using Frontend.Infrastructure.Preferences;
using Integration.Concepts.Configurations;

namespace Desktop.Common.AttributeConfiguration
{
	/// <summary>
	/// Keeps the name of the last used configuration in the user's project preference under a
	/// registry key.
	/// </summary>
	public class LastUsedAttributeConfigurationRegistryStorageHelper : ILastUsedAttributeConfigurationStorageHelper
	{
		private readonly IKey lastUsedUserAvailableConfigRegKey;
		private readonly IUserPreferenceService userPreferenceService;

		public LastUsedAttributeConfigurationRegistryStorageHelper(IKey lastUsedUserAvailableConfigRegKey, IUserPreferenceService userPreferenceService)
		{
			this.lastUsedUserAvailableConfigRegKey = lastUsedUserAvailableConfigRegKey;
			this.userPreferenceService = userPreferenceService;
		}

		public IEnumerable<IAttributeConfigurationPersisted> GetLastUsed(IEnumerable<IAttributeConfigurationPersisted> configurations)
		{
			// The stored name may be missing; then nothing matches.
			var previousConfigName = userPreferenceService.GetPreference<string>(lastUsedUserAvailableConfigRegKey.RegistryKey);
			return configurations.Where(config => previousConfigName != null && config.Name == previousConfigName);
		}

		public void SetLastUsed(IAttributeConfigurationPersisted configuration)
		{
			userPreferenceService.SetUserProjectPreferenceValue(lastUsedUserAvailableConfigRegKey.RegistryKey, configuration.Name);
		}
	}
}
