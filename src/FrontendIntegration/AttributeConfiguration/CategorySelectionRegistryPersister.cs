using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Frontend.Infrastructure.Preferences;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syntax;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Keeps the id of the configuration chosen for a set of categories in the user's project
	/// preferences, one entry per configuration type and set of categories; the sync reads it back
	/// as the user's default for items of those categories.
	/// </summary>
	public class CategorySelectionRegistryPersister : ICategorySelectionRegistryPersister, ICategoryUserPreferenceProvider
	{
		private readonly IUserPreferenceService userPreferenceService;
		private readonly ICategoryConfigurationGroupFactory groupFactory;

		public CategorySelectionRegistryPersister(IUserPreferenceService userPreferenceService, ICategoryConfigurationGroupFactory groupFactory)
		{
			this.userPreferenceService = userPreferenceService;
			this.groupFactory = groupFactory;
		}

		public IAttributeConfigurationPersisted LoadSelection(ICategoryConfigurationGroup group)
		{
			var key = KeyOf(group);
			var id = key == null ? null : userPreferenceService.GetPreference<int?>(key);
			return id == null ? null : group.AllConfigurations.FirstOrDefault(config => config.Id == id.Value);
		}

		public void SaveSelection(ICategoryConfigurationGroup group, IAttributeConfigurationPersisted configuration)
		{
			var key = KeyOf(group);
			if (key != null)
			{
				userPreferenceService.SetUserProjectPreferenceValue(key, configuration == null ? string.Empty : configuration.Id.ToString(CultureInfo.InvariantCulture));
			}
		}

		public void DeleteSelectionEntriesFromRegistry(ICategoryConfigurationGroup group)
		{
			SaveSelection(group, null);
		}

		/// <summary>
		/// The choice stored for the group of the given configurations that fits the item best
		/// (all its categories before its category alone).
		/// </summary>
		public Maybe<IAttributeConfigurationPersisted> GetClosestMatchingUserDefault(IHaveCategory item, IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations)
		{
			var chosen = groupFactory.Build(attributeConfigurations)
				.Select(group => new { Selection = LoadSelection(group), Match = group.Categories.Any() ? new IdentifierCollection(group.Categories).IsMatch(item) : ConfigMatchType.None })
				.Where(choice => choice.Selection != null && choice.Match != ConfigMatchType.None)
				.OrderBy(choice => choice.Match == ConfigMatchType.ObjectPath ? 0 : 1)
				.Select(choice => choice.Selection)
				.FirstOrDefault();
			return chosen.AThingOrNull();
		}

		/// <summary>
		/// Null for a group without categories (the base configurations have no such entry).
		/// </summary>
		private static string KeyOf(ICategoryConfigurationGroup group)
		{
			var type = group.AllConfigurations.Select(config => config.Type).FirstOrDefault();
			if (!group.Categories.Any() || type == null)
			{
				return null;
			}
			return $"{type}-category-configuration-{string.Join("|", group.Categories.Select(category => category.Key).OrderBy(key => key, StringComparer.Ordinal))}";
		}
	}
}
