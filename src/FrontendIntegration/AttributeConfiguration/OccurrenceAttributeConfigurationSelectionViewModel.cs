/*
 * Gives the occurrence type its pieces of the attribute configuration editor. It follows the same
 * pattern as the article, room and system view models, but with occurrence-typed collaborators and
 * its own text key. The constructor only stores its six arguments.
 * InitializeAttributeConfigurations packs five of them and the looked-up text into an
 * AttributeConfigurationsData. SetConfiguration forwards a persisted configuration to the
 * occurrence configuration manager. Nothing is mutated after construction, so there is no required
 * call order.
 */
using System.Windows;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Languages;

namespace Frontend.Integration.AttributeConfiguration
{
	public class OccurrenceAttributeConfigurationSelectionViewModel : IAttributeConfigurationSelectionViewModel<Domain.Occurrence>
	{
		/// <summary>
		/// Read only in SetConfiguration; it is never passed into AttributeConfigurationsData.
		/// </summary>
		private readonly IOccurrenceConfigurationManager occurrenceConfigurationManager;
		private readonly global::Integration.Concepts.IExternalOccurrenceAttributeManager occurrenceAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Domain.Occurrence> occurrenceConfigurationAttributeDefinitionManager;
		private readonly IOccurrenceAttributeConfigurationBuilder occurrenceAttributeConfigurationBuilder;
		private readonly IAttributeConfigurationGrouper grouper;
		private readonly ICategorySelectionRegistryPersister registryPersister;

		public OccurrenceAttributeConfigurationSelectionViewModel(
			IOccurrenceConfigurationManager occurrenceConfigurationManager,
			global::Integration.Concepts.IExternalOccurrenceAttributeManager occurrenceAttributeManager,
			IConfigurationAttributeDefinitionManager<Domain.Occurrence> occurrenceConfigurationAttributeDefinitionManager,
			IOccurrenceAttributeConfigurationBuilder occurrenceAttributeConfigurationBuilder,
			IAttributeConfigurationGrouper grouper,
			ICategorySelectionRegistryPersister registryPersister)
		{
			this.occurrenceConfigurationManager = occurrenceConfigurationManager;
			this.occurrenceAttributeManager = occurrenceAttributeManager;
			this.occurrenceConfigurationAttributeDefinitionManager = occurrenceConfigurationAttributeDefinitionManager;
			this.occurrenceAttributeConfigurationBuilder = occurrenceAttributeConfigurationBuilder;
			this.grouper = grouper;
			this.registryPersister = registryPersister;
		}

		/// <summary>
		/// Each call creates a separate AttributeConfigurationsData, so two calls do not share
		/// editor data. The key "LANG_OCCURRENCE_DATA_ATTRIBUTE_CONFIGURATION_EDITOR" is resolved
		/// through Language at call time, not at construction.
		/// </summary>
		public AttributeConfigurationsData InitializeAttributeConfigurations()
		{
			return new AttributeConfigurationsData(
				occurrenceAttributeConfigurationBuilder,
				occurrenceAttributeManager,
				occurrenceConfigurationAttributeDefinitionManager,
				Language.GetLang("LANG_OCCURRENCE_DATA_ATTRIBUTE_CONFIGURATION_EDITOR"),
				grouper, registryPersister);
		}

		/// <summary>
		/// Delegates entirely to the occurrence configuration manager; no validation happens here,
		/// so a null argument is passed straight through.
		/// </summary>
		public void SetConfiguration(IAttributeConfigurationPersisted attributeConfiguration)
		{
			occurrenceConfigurationManager.SetConfiguration(attributeConfiguration);
		}
	}
}
