/*
 * Contract for one item type's attribute configuration editor: build its editor data, and store a
 * chosen persisted configuration.
 */
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	public interface IAttributeConfigurationSelectionViewModel<T> where T : global::Infrastructure.ORM.DbParametricItem
	{
		AttributeConfigurationsData InitializeAttributeConfigurations();
		void SetConfiguration(IAttributeConfigurationPersisted attributeConfiguration); 
	}
}
