/*
 * Caches the attribute configurations that the builder reports as valid, and tracks which one is
 * selected. Both getters load lazily through LoadAllConfigurations when the cache or the selection
 * is missing. SetConfiguration changes the selection and records it with the builder as last used.
 * ResetConfigurations clears both fields so that the next read reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infrastructure.Extensions;
using Integration.Bimplus.Rooms;
using Integration.Concepts;
using Integration.Concepts.Configurations;

namespace Integration.Bimplus.AttributeConfigurations
{
	public abstract class BimplusAttributeConfigurationManagerBase : IBimplusAttributeConfigurationManager
	{
		private readonly IAttributeConfigurationBuilderWrite configurationBuilder;
		private readonly Func<BimplusRoomAttributeManager> getExternalAttributeManager;

		private IList<IAttributeConfiguration> allConfigurations;
		private IAttributeConfiguration selectedConfiguration;

		protected BimplusAttributeConfigurationManagerBase(
			IAttributeConfigurationBuilderWrite configurationBuilder,
			Func<BimplusRoomAttributeManager> getExternalAttributeManager
			)
		{
			this.configurationBuilder = configurationBuilder;
			this.getExternalAttributeManager = getExternalAttributeManager;
		}

		public IEnumerable<IAttributeConfiguration> GetAllConfigurations()
		{
			// Unlike GetConfiguration, an empty list also forces a reload. While no configuration
			// can be selected, each call reloads.
			if (allConfigurations.IsNullOrEmpty() || selectedConfiguration == null)
			{
				LoadAllConfigurations();
			}

			return new ReadOnlyCollection<IAttributeConfiguration>(allConfigurations);
		}

		public IAttributeConfiguration GetConfiguration()
		{
			if (allConfigurations == null || selectedConfiguration == null)
			{
				LoadAllConfigurations();
			}

			return selectedConfiguration;
		}

		public void SetConfiguration(IAttributeConfiguration config)
		{
			selectedConfiguration = config;
			// The cast throws InvalidCastException for a configuration that is not
			// IAttributeConfigurationPersisted, and by then the selection has already changed.
			configurationBuilder.SetLastUsedConfiguration((IAttributeConfigurationPersisted)config);
		}

		public void ResetConfigurations()
		{
			allConfigurations = null;
			selectedConfiguration = null;
		}

		private void LoadAllConfigurations()
		{
			allConfigurations = null;
			selectedConfiguration = null;

			var configurations = LoadValidConfigurations(configurationBuilder, getExternalAttributeManager.Invoke());
			// Only configurations without an applicable-to limitation are candidates. The builder
			// returns the last used one or a default base.
			var configToSelect = configurationBuilder
				.GetLastUsedOrDefaultBaseConfigurations(configurations.Where(config => !config.HasApplicableToLimitation))
				.FirstOrDefault();

			allConfigurations = configurations.Cast<IAttributeConfiguration>().ToList();
			// Null when the builder returns no candidate, for example when every valid
			// configuration has an applicable-to limitation.
			selectedConfiguration = configurations.FirstOrDefault(config => config == configToSelect);
		}

		private IList<IAttributeConfigurationPersisted> LoadValidConfigurations(IAttributeConfigurationBuilderWrite builder, IExternalAttributeManager externalAttributeManager)
		{
			var allConfigurations = builder.AllConfigurations(externalAttributeManager);

			// A failed validation yields an empty list, not null, so the Cast and FirstOrDefault
			// calls in LoadAllConfigurations still work.
			if (!builder.TryGetAllValidConfigurations(externalAttributeManager, out var configurations, allConfigurations))
			{
				return new List<IAttributeConfigurationPersisted>();
			}

			return configurations;
		}
	}
}
