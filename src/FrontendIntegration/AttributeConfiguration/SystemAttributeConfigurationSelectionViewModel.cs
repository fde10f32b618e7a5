/*
 * Gives the system type its pieces of the attribute configuration editor. It mirrors the article,
 * room and occurrence view models. The constructor stores six system-specific or shared
 * collaborators. InitializeAttributeConfigurations combines five of them with a text looked up by
 * key into a new AttributeConfigurationsData. SetConfiguration forwards a chosen persisted
 * configuration to the system configuration manager. With only readonly fields, the class holds no
 * changing state, and its methods can run in any order.
 */
using System.Windows;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Languages;

namespace Frontend.Integration.AttributeConfiguration
{
	public class SystemAttributeConfigurationSelectionViewModel : IAttributeConfigurationSelectionViewModel<Domain.System>
	{
		/// <summary>
		/// Used solely by SetConfiguration; the remaining fields feed AttributeConfigurationsData.
		/// </summary>
		private readonly ISystemConfigurationManager systemConfigurationManager;
		private readonly global::Integration.Concepts.IExternalSystemAttributeManager systemAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Domain.System> systemConfigurationAttributeDefinitionManager;
		private readonly ISystemAttributeConfigurationBuilder systemAttributeConfigurationBuilder;
		private readonly IAttributeConfigurationGrouper grouper;
		private readonly ICategorySelectionRegistryPersister registryPersister;

		public SystemAttributeConfigurationSelectionViewModel(
			ISystemConfigurationManager systemConfigurationManager,
			global::Integration.Concepts.IExternalSystemAttributeManager systemAttributeManager,
			IConfigurationAttributeDefinitionManager<Domain.System> systemConfigurationAttributeDefinitionManager,
			ISystemAttributeConfigurationBuilder systemAttributeConfigurationBuilder,
			IAttributeConfigurationGrouper grouper,
			ICategorySelectionRegistryPersister registryPersister)
		{
			this.systemConfigurationManager = systemConfigurationManager;
			this.systemAttributeManager = systemAttributeManager;
			this.systemConfigurationAttributeDefinitionManager = systemConfigurationAttributeDefinitionManager;
			this.systemAttributeConfigurationBuilder = systemAttributeConfigurationBuilder;
			this.grouper = grouper;
			this.registryPersister = registryPersister;
		}

		/// <summary>
		/// A new AttributeConfigurationsData is built on each call and nothing is kept. The text
		/// key "LANG_SYSTEM_CONFIGURATION_EDITOR" is looked up through Language every time.
		/// </summary>
		public AttributeConfigurationsData InitializeAttributeConfigurations()
		{
			return new AttributeConfigurationsData(
				systemAttributeConfigurationBuilder,
				systemAttributeManager,
				systemConfigurationAttributeDefinitionManager,
				Language.GetLang("LANG_SYSTEM_CONFIGURATION_EDITOR"),
				grouper, registryPersister);
		}

		/// <summary>
		/// Hands the configuration to the system configuration manager unchanged; any null handling
		/// is left to that manager.
		/// </summary>
		public void SetConfiguration(IAttributeConfigurationPersisted attributeConfiguration)
		{
			systemConfigurationManager.SetConfiguration(attributeConfiguration);
		}
	}
}
