using System.Collections.Generic;
using Desktop.Common.AttributeConfiguration;
using Infrastructure.ORM;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Makes the view model of the attribute configuration editor over the given configurations of
	/// one kind.
	/// </summary>
	public interface IAttributeConfigurationEditViewModelFactory
	{
		AttributeConfigurationEditViewModel Create(
			IEnumerable<global::Integration.Concepts.Configurations.AttributeConfiguration> configurations,
			string selectConfigurationName,
			IAttributeConfigurationBuilderWrite configurationBuilder,
			IExternalAttributeManager externalAttributeManager,
			IConfigurationAttributeDefinitionManager galtenixAttributeManager,
			string title,
			bool newButtonVisible,
			string externalSystemName,
			IExternalAttributeCreator externalAttributeCreator,
			IEnumerable<IAttributeDefinition> invalidSyncAttributeDefinitions = null,
			IEnumerable<IExternalAttributeDefinition> invalidExternalAttributeDefinitions = null,
			string warningMessage = null);
	}
}
