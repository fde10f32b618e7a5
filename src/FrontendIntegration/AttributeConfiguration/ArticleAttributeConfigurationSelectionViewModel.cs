/*
 * Gives the article type its pieces of the attribute configuration editor. Six collaborators are
 * injected and held in readonly fields. InitializeAttributeConfigurations bundles five of them
 * with a text looked up by key into a new AttributeConfigurationsData. SetConfiguration hands a
 * chosen persisted configuration to the article configuration manager. No state changes after
 * construction, so the two methods can be called in any order and any number of times.
 */
using System.Windows;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Languages;

namespace Frontend.Integration.AttributeConfiguration
{
	public class ArticleAttributeConfigurationSelectionViewModel : IAttributeConfigurationSelectionViewModel<Domain.Article>
	{
		/// <summary>
		/// Only SetConfiguration reads this field; the other five fields exist to be handed to
		/// AttributeConfigurationsData.
		/// </summary>
		private readonly IArticleConfigurationManager articleConfigurationManager;
		private readonly global::Integration.Concepts.IExternalArticleAttributeManager articleAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Domain.Article> articleConfigurationAttributeDefinitionManager;
		private readonly IArticleAttributeConfigurationBuilder articleAttributeConfigurationBuilder;
		private readonly IAttributeConfigurationGrouper grouper;
		private readonly ICategorySelectionRegistryPersister registryPersister;

		public ArticleAttributeConfigurationSelectionViewModel(
			IArticleConfigurationManager articleConfigurationManager,
			global::Integration.Concepts.IExternalArticleAttributeManager articleAttributeManager,
			IConfigurationAttributeDefinitionManager<Domain.Article> articleConfigurationAttributeDefinitionManager,
			IArticleAttributeConfigurationBuilder articleAttributeConfigurationBuilder,
			IAttributeConfigurationGrouper grouper,
			ICategorySelectionRegistryPersister registryPersister)
		{
			this.articleConfigurationManager = articleConfigurationManager;
			this.articleAttributeManager = articleAttributeManager;
			this.articleConfigurationAttributeDefinitionManager = articleConfigurationAttributeDefinitionManager;
			this.articleAttributeConfigurationBuilder = articleAttributeConfigurationBuilder;
			this.grouper = grouper;
			this.registryPersister = registryPersister;
		}

		/// <summary>
		/// Returns a new AttributeConfigurationsData on every call rather than a cached one. The
		/// argument order is the same as in the room, system and occurrence view models; only the
		/// article-specific collaborators and the text key differ.
		/// </summary>
		public AttributeConfigurationsData InitializeAttributeConfigurations()
		{
			return new AttributeConfigurationsData(
				articleAttributeConfigurationBuilder,
				articleAttributeManager,
				articleConfigurationAttributeDefinitionManager,
				Language.GetLang("LANG_ITEM_ATTRIBUTE_CONFIGURATION_EDITOR"),
				grouper, registryPersister);
		}

		/// <summary>
		/// Forwards the argument as is, with no check, so a null reaches the article configuration
		/// manager unchanged.
		/// </summary>
		public void SetConfiguration(IAttributeConfigurationPersisted attributeConfiguration)
		{
			articleConfigurationManager.SetConfiguration(attributeConfiguration);
		}
	}
}
