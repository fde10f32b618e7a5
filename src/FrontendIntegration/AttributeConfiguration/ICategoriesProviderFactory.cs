using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syntax;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Makes the categories of a kind of configuration; with a group, its categories start picked.
	/// </summary>
	public interface ICategoriesProviderFactory
	{
		ICategoriesProvider Create(IAttributeConfigurationBuilderWrite configurationBuilder, IExternalAttributeManager externalAttributeManager,
			Maybe<ICategoryConfigurationGroup> currentCategoryGroup);
	}
}
