using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	public class NullAttributeConfigurationSelectionViewModel<T> : IAttributeConfigurationSelectionViewModel<T> where T : global::Infrastructure.ORM.DbParametricItem
	{
		public AttributeConfigurationsData InitializeAttributeConfigurations() { return null; }

		public void SetConfiguration(IAttributeConfigurationPersisted attributeConfiguration) {}
	}
}
