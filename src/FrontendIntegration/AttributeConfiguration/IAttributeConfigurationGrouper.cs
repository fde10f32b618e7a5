using System.Collections.Generic;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Sorts configurations limited to categories into the rows of the settings dialog.
	/// </summary>
	public interface IAttributeConfigurationGrouper
	{
		IEnumerable<AttributeConfigurationCategoryGroup> CreateGroups(IEnumerable<IAttributeConfigurationPersisted> configurations);
	}
}
