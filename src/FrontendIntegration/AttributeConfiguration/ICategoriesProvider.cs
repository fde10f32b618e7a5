using System.Collections.Generic;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The categories the category selector offers, and those it starts with picked.
	/// </summary>
	public interface ICategoriesProvider
	{
		IEnumerable<IIdentifier> GetCategories();

		IEnumerable<IIdentifier> GetSelectedCategories();
	}
}
