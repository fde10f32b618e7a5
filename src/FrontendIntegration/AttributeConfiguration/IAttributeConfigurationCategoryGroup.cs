using System.Collections.Generic;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// A row of the settings dialog: the configurations limited to the same categories.
	/// </summary>
	public interface IAttributeConfigurationCategoryGroup
	{
		ICategoryConfigurationGroup CategoryConfigurationGroup { get; }

		/// <summary>The categories of the row, as the user last picked them.</summary>
		IEnumerable<IIdentifier> CategoryIdentifiers { get; set; }
	}
}
