using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// One row per set of categories; each row offers the configurations of that set, and the one
	/// in use in the group is chosen at first.
	/// </summary>
	public class AttributeConfigurationGrouper : IAttributeConfigurationGrouper
	{
		private readonly ICategoryConfigurationGroupFactory groupFactory;

		public AttributeConfigurationGrouper(ICategoryConfigurationGroupFactory groupFactory)
		{
			this.groupFactory = groupFactory;
		}

		public IEnumerable<AttributeConfigurationCategoryGroup> CreateGroups(IEnumerable<IAttributeConfigurationPersisted> configurations)
		{
			return groupFactory.Build(configurations)
				.Select(group =>
				{
					var options = group.AllConfigurations.Select(config => new AttributeConfigurationOption(config, config.IsValid)).ToList();
					var current = group.GetCurrentConfigurationIfSubConfig();
					return new AttributeConfigurationCategoryGroup(group, options)
					{
						CurrentSelectionOption = options.FirstOrDefault(option => option.Configuration == current)
					};
				})
				.ToList();
		}
	}
}
