using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Makes the creator of new attributes of the current external system.
	/// </summary>
	public interface IExternalAttributeCreatorFactory
	{
		IExternalAttributeCreator Create(IConfigurationAttributeDefinitionManager galtenixAttributeManager, IExternalAttributeManager externalAttributeManager);
	}
}
