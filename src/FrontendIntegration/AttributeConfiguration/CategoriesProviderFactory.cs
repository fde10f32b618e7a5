using System.Collections.Generic;
using System.Linq;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syntax;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Offers the categories the configurations of the kind are limited to.
	/// </summary>
	public class CategoriesProviderFactory : ICategoriesProviderFactory
	{
		public ICategoriesProvider Create(IAttributeConfigurationBuilderWrite configurationBuilder, IExternalAttributeManager externalAttributeManager,
			Maybe<ICategoryConfigurationGroup> currentCategoryGroup)
		{
			var categories = configurationBuilder.AllConfigurations(externalAttributeManager)
				.SelectMany(configuration => configuration.ApplicableTo)
				.GroupBy(category => category.Key)
				.Select(same => same.First())
				.ToList();
			var selected = currentCategoryGroup.SelectMany(group => group.Categories).ToList();
			return new CategoriesProvider(categories, selected);
		}

		private sealed class CategoriesProvider : ICategoriesProvider
		{
			private readonly IList<IIdentifier> categories;
			private readonly IList<IIdentifier> selected;

			public CategoriesProvider(IList<IIdentifier> categories, IList<IIdentifier> selected)
			{
				this.categories = categories;
				this.selected = selected;
			}

			public IEnumerable<IIdentifier> GetCategories() => categories;

			public IEnumerable<IIdentifier> GetSelectedCategories() => selected;
		}
	}
}
