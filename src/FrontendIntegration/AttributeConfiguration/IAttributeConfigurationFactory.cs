using System.Collections.Generic;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Makes and stores the new configuration of a set of categories.
	/// </summary>
	public interface IAttributeConfigurationFactory
	{
		IAttributeConfigurationPersisted CreateSaveAttributeConfiguration(IEnumerable<IIdentifier> categoryIds, IAttributeConfigurationBuilderWrite configurationBuilder,
			IConfigurationAttributeDefinitionManager galtenixAttributeManager, IAttributeConfigurationPersister persister);
	}
}
