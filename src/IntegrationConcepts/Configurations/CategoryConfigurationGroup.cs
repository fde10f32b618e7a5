using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Configurations limited to the same categories; the one in use is the one the group was
    /// made with.
    /// </summary>
    public class CategoryConfigurationGroup : ICategoryConfigurationGroup
    {
        private readonly IAttributeConfigurationPersisted current;

        public CategoryConfigurationGroup(IEnumerable<IIdentifier> categories, IEnumerable<IAttributeConfigurationPersisted> allConfigurations, IAttributeConfigurationPersisted current)
        {
            Categories = (categories ?? Enumerable.Empty<IIdentifier>()).ToList();
            AllConfigurations = (allConfigurations ?? throw new ArgumentNullException(nameof(allConfigurations))).ToList();
            this.current = current;
        }

        public IEnumerable<IIdentifier> Categories { get; }

        public IEnumerable<IAttributeConfigurationPersisted> AllConfigurations { get; }

        public IAttributeConfigurationExtended GetCurrentConfigurationIfSubConfig()
        {
            return Categories.Any() ? current : null;
        }

        /// <summary>
        /// The configurations of the groups limited to categories whose limitation fits the item,
        /// with how well it fits; configurations without a limitation are not among them.
        /// </summary>
        public static IEnumerable<ConfigMatchResult> GetAllAppliccableAttributeConfigsFor(IHaveCategory item, IEnumerable<ICategoryConfigurationGroup> groups)
        {
            return groups
                .SelectMany(group => group.AllConfigurations)
                .Where(config => config.HasApplicableToLimitation)
                .Select(config => new ConfigMatchResult(config, config.IsMatch(item)))
                .Where(result => result.MatchType != ConfigMatchType.None)
                .ToList();
        }
    }
}
