using System;
using System.Collections.Generic;
using System.Linq;
using static Desktop.Common.Registry.Registry;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Preferences;
using Infrastructure;
using Infrastructure.Extensions;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Desktop.Common.AttributeConfiguration
{
	using AttributeConfiguration = Integration.Concepts.Configurations.AttributeConfiguration;

	/// <summary>
	/// Builds attribute configurations of one type from the item cache, always putting the
	/// pre-built configuration first and falling back to it when no other usable default exists.
	/// </summary>
	public abstract class AttributeConfigurationBuilder :
		IAttributeConfigurationBuilderWrite,
		IAttributeConfigurationBuilderRead
	{
		private readonly string type;
		private readonly IKey lastUsedUserAvailableConfigRegKey;
		private readonly IUserPermission currentUser;
		private readonly IUserPreferenceService userPreferenceService;
		private readonly IItemCache cache;

		protected AttributeConfigurationBuilder(
			string type,
			IConfigurationAttributeDefinitionManager galtenixAttributeManager,
			IKey lastUsedUserAvailableConfigRegKey,
			IUserPermission currentUser,
			IUserPreferenceService userPreferenceService,
			IItemCache cache)
		{
			GaltenixAttributeManager = galtenixAttributeManager;
			this.type = type;
			this.lastUsedUserAvailableConfigRegKey = lastUsedUserAvailableConfigRegKey;
			this.currentUser = currentUser;
			this.userPreferenceService = userPreferenceService;
			this.cache = cache;
			// New and loaded configurations require a key unless a subclass clears this flag.
			ConfigsNeedsKey = true;
		}

		public IConfigurationAttributeDefinitionManager GaltenixAttributeManager { get; }
		protected bool ConfigsNeedsKey { get; set; }

		protected abstract IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(
			IExternalAttributeManager manager);

		IEnumerable<IAttributeConfigurationPersisted> IAttributeConfigurationBuilderWrite.GetLastUsedOrDefaultBaseConfigurations(
			IEnumerable<IAttributeConfigurationPersisted> configurations)
		{
			var previousConfigName = userPreferenceService.GetPreference<string>(lastUsedUserAvailableConfigRegKey.RegistryKey);
			// Only configurations without an applicable-to limitation can be remembered or
			// defaulted; the stored name may be missing, in which case the default rule applies.
			return GetNamedOrDefaultConfiguration(configurations.Where(config => !config.HasApplicableToLimitation), new List<string> { previousConfigName });
		}

		public IAttributeConfigurationExtended CreateNewValidItem(List<IAttributeConfigurationElement> elements, string name)
		{
			return new RuntimeAttributeConfiguration(name, elements);
		}

		/// <summary>
		/// Picks configurations by name, then those flagged default, and if both come up empty
		/// returns the input unchanged, so the result is empty only for empty input.
		/// </summary>
		public IEnumerable<IAttributeConfigurationPersisted> GetNamedOrDefaultConfiguration(
			IEnumerable<IAttributeConfigurationPersisted> configurations,
			IEnumerable<string> configurationNames)
		{
			IList<IAttributeConfigurationPersisted> validConfigurations = new List<IAttributeConfigurationPersisted>();

			// A null or empty name list skips straight to the default lookup.
			if (configurationNames != null && configurationNames.Any())
			{
				foreach (var config in configurations)
					if (configurationNames.Contains(config.Name))
						validConfigurations.Add(config);
			}

			if (!validConfigurations.Any())
			{
				foreach (IAttributeConfigurationPersisted config in configurations)
					if (config.IsDefault)
						validConfigurations.Add(config);
			}

			return validConfigurations.Any() ? validConfigurations : configurations;
		}

		public bool SetLastUsedConfiguration(IAttributeConfigurationPersisted configuration)
		{
			if (configuration == null)
				return false;

			userPreferenceService.SetUserProjectPreferenceValue(lastUsedUserAvailableConfigRegKey.RegistryKey,
					configuration.Name);

			return true;
		}


		public AttributeConfiguration NewAttributeConfiguration()
		{
			return new AttributeConfiguration
			{
				Type = type,
				AvailableToUsers = true,
				IsDefault = false,
				NeedsKey = ConfigsNeedsKey
			};
		}

		/// <summary>
		/// Explicit read-side implementation that reuses the write-side selection so both
		/// interfaces agree.
		/// </summary>
		IEnumerable<IAttributeConfigurationExtended> IAttributeConfigurationBuilderRead.GetLastUsedOrDefaultBaseConfigurations(IEnumerable<IAttributeConfigurationPersisted> configurations)
		{
			return ((IAttributeConfigurationBuilderWrite)this).GetLastUsedOrDefaultBaseConfigurations(configurations);
		}

		public List<IAttributeConfigurationPersisted> AllConfigurations(IExternalAttributeManager externalAttributeManager)
		{
			var configurations =
				new List<IAttributeConfigurationPersisted> { GetPreBuiltConfigurationInstance(externalAttributeManager) };

			// Users who are not addon admins get every loaded configuration as read-only.
			var configIsReadOnly = !currentUser.IsAddonAdmin;

			var items = GetAllItems().AsList();
			items.ForEach(c =>
			{
				// The manager, read-only flag and key requirement must be set before building,
				// since validation runs inside BuildAndValidateElements.
				c.GaltenixConfigAttributeManager = GaltenixAttributeManager;
				c.IsReadOnly = configIsReadOnly;
				c.NeedsKey = ConfigsNeedsKey;
				c.BuildAndValidateElements(externalAttributeManager);
			});

			configurations.AddRange(items);

			return configurations;
		}


		public List<IAttributeConfigurationPersisted> AllValidConfigurations(IExternalAttributeManager externalAttributeManager)
		{
			List<IAttributeConfigurationPersisted> validConfigurations;
			if (TryGetAllValidConfigurations(externalAttributeManager, out validConfigurations))
				return validConfigurations;

			throw new GaltenixException(
				"No valid attribute configuration found! Please make sure that at least one valid configuration exists.");
		}

		public bool TryGetAllValidConfigurations(
			IExternalAttributeManager externalAttributeManager,
			out List<IAttributeConfigurationPersisted> result)
		{
			var allConfigs = AllConfigurations(externalAttributeManager);
			return TryGetAllValidConfigurations(externalAttributeManager, out result, allConfigs);
		}

		public bool TryGetAllValidConfigurations(
			IExternalAttributeManager externalAttributeManager,
			out List<IAttributeConfigurationPersisted> result,
			IEnumerable<IAttributeConfigurationPersisted> allConfigs)
		{
			result = new List<IAttributeConfigurationPersisted>();

			// Built-in configurations are held back so they are only added as a fallback, never
			// alongside a user default.
			var built_in = allConfigs.Where(config => config is DefaultAttributeConfiguration).AsList();
			var rest = allConfigs.Except(built_in);
			foreach (var config in rest)
			{
				// Admins see configurations hidden from ordinary users.
				var validForUser = config.AvailableToUsers || currentUser.IsAddonAdmin;
				if (config.IsValid && validForUser)
				{
					result.Add(config);
				}
			}

			var any = result.Any(config => config.IsDefault);
			// When no remaining configuration is marked default, only the first built-in one is
			// appended; with no built-in either, the result may still be empty.
			if (!any && built_in.Any())
				result.Add(built_in.First());

			// False means nothing is usable; AllValidConfigurations turns that into an exception.
			return result.Count != 0;
		}

		public IAttributeConfigurationExtended MergeConfigs(
			IEnumerable<IAttributeConfigurationExtended> configs,
			IExternalAttributeManager externalAttributeManager)
		{
			var elements = new List<IAttributeConfigurationElement>();
			// Elements are concatenated in input order with nulls dropped; duplicates are kept.
			// Every input must be persisted, otherwise the cast throws.
			LoadConfigurations(configs).AsList().IgnoreNulls().ForEach(config => config.Elements.IgnoreNulls().ForEach(elements.Add));
			// Name joins the source names, e.g. "A" and "B" give "A + B".
			return CreateNewValidItem(elements, string.Join(" + ", configs.Select(x => x.Name)));
		}

		private IEnumerable<IAttributeConfigurationPersisted> LoadConfigurations(IEnumerable<IAttributeConfigurationExtended> configurations)
		{
			return configurations.Cast<IAttributeConfigurationPersisted>();
		}

		private IEnumerable<AttributeConfiguration> GetAllItems()
		{
			// Elements are attached by matching their Configuration field to the configuration Id,
			// replacing whatever Elements held.
			var configurations = cache.Items<AttributeConfiguration>().Where(x => x.Type == type).AsList();

			foreach (var c in configurations)
			{
				var configId = c.Id;
				c.Elements = cache.Items<AttributeConfigurationElement>()
								  .Where(x => x.Configuration == configId)
								  .Cast<IAttributeConfigurationElement>()
								  .AsList();
			}
			return configurations;
		}
	}
}
