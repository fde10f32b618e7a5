using System.Collections.Generic;
using System.Linq;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// A new configuration limited to the categories, named after them, made by the kind's builder
	/// and saved at once.
	/// </summary>
	public class AttributeConfigurationFactory : IAttributeConfigurationFactory
	{
		public IAttributeConfigurationPersisted CreateSaveAttributeConfiguration(IEnumerable<IIdentifier> categoryIds, IAttributeConfigurationBuilderWrite configurationBuilder,
			IConfigurationAttributeDefinitionManager galtenixAttributeManager, IAttributeConfigurationPersister persister)
		{
			var categories = categoryIds.ToList();
			var configuration = configurationBuilder.NewAttributeConfiguration();
			configuration.GaltenixConfigAttributeManager = galtenixAttributeManager;
			configuration.ApplicableTo = new IdentifierCollection(categories);
			configuration.Name = string.Join(", ", categories.Select(category => category.Key));
			persister.Save(configuration);
			return configuration;
		}
	}
}
