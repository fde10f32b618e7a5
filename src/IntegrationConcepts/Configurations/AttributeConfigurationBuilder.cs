/*
 * Builds, filters and selects attribute configurations of a single Type for one user.
 * AllConfigurations places a prebuilt instance first, then loads cached configurations of that
 * Type, attaches their elements from the cache, applies the current user's read-only flag and the
 * key flag, and builds and validates each one. The TryGetAllValidConfigurations overloads narrow
 * that list to usable configurations. GetLastUsedOrDefaultBaseConfigurations prefers what
 * lastUsedStorage remembers over named or default picks, and MergeConfigs combines several
 * configurations into one runtime configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Exceptions;
using Infrastructure.Extensions;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
	public abstract class AttributeConfigurationBuilder :
		IAttributeConfigurationBuilderWrite,
		IAttributeConfigurationBuilderRead
	{
		private readonly IUserPermission currentUser;
		private readonly ILastUsedAttributeConfigurationStorageHelper lastUsedStorage;
		private readonly IItemCache cache;

		protected AttributeConfigurationBuilder(
			IConfigurationAttributeDefinitionManager galtenixAttributeManager,
			IUserPermission currentUser,
			ILastUsedAttributeConfigurationStorageHelper lastUsedStorage,
			IItemCache cache)
		{
			GaltenixAttributeManager = galtenixAttributeManager;
			this.currentUser = currentUser;
			this.lastUsedStorage = lastUsedStorage;
			this.cache = cache;
			// Defaults to true. Subclasses may change it; it is copied onto new configurations and
			// onto every cached configuration in AllConfigurations.
			ConfigsNeedsKey = true;
		}

		public IConfigurationAttributeDefinitionManager GaltenixAttributeManager { get; }
		protected bool ConfigsNeedsKey { get; set; }

		/// <summary>
		/// The configuration type this builder reads and creates, e.g. "ifc-room".
		/// </summary>
		protected abstract string Type { get; }

		protected abstract IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(
			IExternalAttributeManager manager);

		IEnumerable<IAttributeConfigurationPersisted> IAttributeConfigurationBuilderWrite.GetLastUsedOrDefaultBaseConfigurations(
			IEnumerable<IAttributeConfigurationPersisted> configurations)
		{
			// Only configurations without an applicable-to limitation can be remembered or
			// defaulted; nothing may be stored yet, in which case the default rule applies.
			var baseConfigurations = configurations.Where(config => !config.HasApplicableToLimitation).AsList();
			var lastUsed = lastUsedStorage.GetLastUsed(baseConfigurations).AsList();
			// With null names the fallback returns the default-flagged base configurations, or all
			// base configurations if none is default.
			return lastUsed.Any() ? lastUsed : GetNamedOrDefaultConfiguration(baseConfigurations, null);
		}

		public IAttributeConfigurationExtended CreateNewValidItem(List<IAttributeConfigurationElement> elements, string name)
		{
			return new RuntimeAttributeConfiguration(name, elements);
		}

		/// <summary>
		/// Picks by name first, then by IsDefault, then returns the input as is. For example, with
		/// A and B (B default), names {"A"} gives [A], names {"X"} gives [B], and without any
		/// default {"X"} gives [A, B].
		/// </summary>
		public IEnumerable<IAttributeConfigurationPersisted> GetNamedOrDefaultConfiguration(
			IEnumerable<IAttributeConfigurationPersisted> configurations,
			IEnumerable<string> configurationNames)
		{
			IList<IAttributeConfigurationPersisted> validConfigurations = new List<IAttributeConfigurationPersisted>();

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

			// The fallback returns the caller's own sequence, not a new list.
			return validConfigurations.Any() ? validConfigurations : configurations;
		}

		public bool SetLastUsedConfiguration(IAttributeConfigurationPersisted configuration)
		{
			// Null is the only rejected input; anything else is stored.
			if (configuration == null)
				return false;

			lastUsedStorage.SetLastUsed(configuration);

			return true;
		}


		public AttributeConfiguration NewAttributeConfiguration()
		{
			return new AttributeConfiguration
			{
				Type = Type,
				AvailableToUsers = true,
				IsDefault = false,
				NeedsKey = ConfigsNeedsKey
			};
		}

		IEnumerable<IAttributeConfigurationExtended> IAttributeConfigurationBuilderRead.GetLastUsedOrDefaultBaseConfigurations(IEnumerable<IAttributeConfigurationPersisted> configurations)
		{
			// The read interface reuses the write implementation, so both give the same selection.
			return ((IAttributeConfigurationBuilderWrite)this).GetLastUsedOrDefaultBaseConfigurations(configurations);
		}

		public List<IAttributeConfigurationPersisted> AllConfigurations(IExternalAttributeManager externalAttributeManager)
		{
			var configurations =
				new List<IAttributeConfigurationPersisted> { GetPreBuiltConfigurationInstance(externalAttributeManager) };

			// Users who are not addon admins get read-only configurations.
			var configIsReadOnly = !currentUser.IsAddonAdmin;

			var items = GetAllItems().AsList();
			items.ForEach(c =>
			{
				c.GaltenixConfigAttributeManager = GaltenixAttributeManager;
				c.IsReadOnly = configIsReadOnly;
				c.NeedsKey = ConfigsNeedsKey;
				// The manager and flags are assigned to each item before BuildAndValidateElements
				// runs on it.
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

			// Thrown when the filter leaves nothing, not even a built-in fallback.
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

			// Built-ins are recognised by runtime type and bypass the validity and availability
			// checks below.
			var built_in = allConfigs.Where(config => config is DefaultAttributeConfiguration).AsList();
			var rest = allConfigs.Except(built_in);
			foreach (var config in rest)
			{
				// Admins also see configurations not made available to users.
				var validForUser = config.AvailableToUsers || currentUser.IsAddonAdmin;
				if (config.IsValid && validForUser)
				{
					result.Add(config);
				}
			}

			var any = result.Any(config => config.IsDefault);
			// At most one built-in is added, and only when no kept configuration is default. For
			// example, a kept non-default A plus built-in D gives [A, D]; if A is default the
			// result is [A].
			if (!any && built_in.Any())
				result.Add(built_in.First());

			// A result holding only the built-in still counts as success.
			return result.Count != 0;
		}

		public IAttributeConfigurationExtended MergeConfigs(
			IEnumerable<IAttributeConfigurationExtended> configs,
			IExternalAttributeManager externalAttributeManager)
		{
			var elements = new List<IAttributeConfigurationElement>();
			// Null configurations and null elements are skipped; elements keep configuration order
			// and duplicates are not removed.
			LoadConfigurations(configs).AsList().IgnoreNulls().ForEach(config => config.Elements.IgnoreNulls().ForEach(elements.Add));
			// The name joins every input name, e.g. "A + B".
			return CreateNewValidItem(elements, string.Join(" + ", configs.Select(x => x.Name)));
		}

		private IEnumerable<IAttributeConfigurationPersisted> LoadConfigurations(IEnumerable<IAttributeConfigurationExtended> configurations)
		{
			return configurations.Cast<IAttributeConfigurationPersisted>();
		}

		private IEnumerable<AttributeConfiguration> GetAllItems()
		{
			var configurations = cache.Items<AttributeConfiguration>().Where(x => x.Type == Type).AsList();

			foreach (var c in configurations)
			{
				// The id is copied to a local so the filter below compares against this item's id.
				var configId = c.Id;
				// Replaces any existing elements with the cached elements whose Configuration
				// equals this id.
				c.Elements = cache.Items<AttributeConfigurationElement>()
								  .Where(x => x.Configuration == configId)
								  .Cast<IAttributeConfigurationElement>()
								  .AsList();
			}
			return configurations;
		}
	}
}
