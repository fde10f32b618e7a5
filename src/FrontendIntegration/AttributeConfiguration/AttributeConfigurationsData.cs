using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Frontend.Infrastructure.Notification;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The attribute configurations of one kind of item as the settings dialog shows them: the
	/// configurations without a category limitation to choose the one in use from (the last used
	/// or default one chosen at first), and one row per set of categories with the configuration
	/// chosen for it.
	/// </summary>
	public class AttributeConfigurationsData : ObservableObject
	{
		private readonly IAttributeConfigurationGrouper grouper;
		private readonly ICategorySelectionRegistryPersister registryPersister;
		private AttributeConfigurationOption selectedConfiguration;

		public AttributeConfigurationsData(
			IAttributeConfigurationBuilderWrite configurationBuilder,
			IExternalAttributeManager externalAttributeManager,
			IConfigurationAttributeDefinitionManager galtenixAttributeManager,
			string configurationEditorWindowTitle,
			IAttributeConfigurationGrouper grouper,
			ICategorySelectionRegistryPersister registryPersister)
		{
			ConfigurationBuilder = configurationBuilder;
			ExternalAttributeManager = externalAttributeManager;
			GaltenixAttributeManager = galtenixAttributeManager;
			ConfigurationEditorWindowTitle = configurationEditorWindowTitle;
			this.grouper = grouper;
			this.registryPersister = registryPersister;
			Refresh();
		}

		public IAttributeConfigurationBuilderWrite ConfigurationBuilder { get; }

		public IExternalAttributeManager ExternalAttributeManager { get; }

		public IConfigurationAttributeDefinitionManager GaltenixAttributeManager { get; }

		public string ConfigurationEditorWindowTitle { get; }

		public IList<AttributeConfigurationOption> AvailableConfigurations { get; private set; }

		public AttributeConfigurationOption SelectedConfiguration
		{
			get { return selectedConfiguration; }
			set { SetProperty(ref selectedConfiguration, value); }
		}

		public ObservableCollection<AttributeConfigurationCategoryGroup> SubAttributeConfigurations { get; private set; }

		/// <summary>
		/// Reads the configurations anew. Only the valid ones the user may use can be chosen; the
		/// rows of the categories start with the choice stored for them, else the group's default.
		/// </summary>
		public void Refresh()
		{
			var all = ConfigurationBuilder.AllConfigurations(ExternalAttributeManager);
			ConfigurationBuilder.TryGetAllValidConfigurations(ExternalAttributeManager, out var valid, all);

			AvailableConfigurations = all
				.Where(config => !config.HasApplicableToLimitation)
				.Select(config => new AttributeConfigurationOption(config, valid.Contains(config)))
				.ToList();
			var lastUsedOrDefault = ConfigurationBuilder.GetLastUsedOrDefaultBaseConfigurations(valid).FirstOrDefault();
			SelectedConfiguration = AvailableConfigurations.FirstOrDefault(option => option.IsSelectable && option.Configuration == lastUsedOrDefault);

			SubAttributeConfigurations = new ObservableCollection<AttributeConfigurationCategoryGroup>(
				grouper.CreateGroups(all.Where(config => config.HasApplicableToLimitation)));
			foreach (var group in SubAttributeConfigurations)
			{
				var stored = registryPersister.LoadSelection(group.CategoryConfigurationGroup);
				if (stored != null)
				{
					group.CurrentSelectionOption = group.Options.FirstOrDefault(option => option.Configuration == stored) ?? group.CurrentSelectionOption;
				}
			}

			Notify(nameof(AvailableConfigurations));
			Notify(nameof(SubAttributeConfigurations));
		}

		/// <summary>
		/// Remembers the chosen configuration as the last used one and the choice of each row of
		/// categories.
		/// </summary>
		public void SaveLastUsed()
		{
			if (SelectedConfiguration?.Configuration != null)
			{
				ConfigurationBuilder.SetLastUsedConfiguration(SelectedConfiguration.Configuration);
			}
			foreach (var group in SubAttributeConfigurations)
			{
				registryPersister.SaveSelection(group.CategoryConfigurationGroup, group.CurrentSelectionOption?.Configuration);
			}
		}
	}
}
