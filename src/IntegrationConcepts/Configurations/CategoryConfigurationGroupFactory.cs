using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Groups configurations by the set of categories they are limited to (the base configurations,
    /// with no limitation, form one group); in each group the default configuration is the one in
    /// use, else the first.
    /// </summary>
    public class CategoryConfigurationGroupFactory : ICategoryConfigurationGroupFactory
    {
        public IEnumerable<ICategoryConfigurationGroup> Build(IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations)
        {
            return attributeConfigurations
                .GroupBy(CategoriesKey, StringComparer.Ordinal)
                .Select(group =>
                {
                    var configurations = group.ToList();
                    var first = configurations[0];
                    var categories = first.HasApplicableToLimitation ? first.ApplicableTo.ToList() : new List<IIdentifier>();
                    return (ICategoryConfigurationGroup)new CategoryConfigurationGroup(categories, configurations, configurations.FirstOrDefault(c => c.IsDefault) ?? first);
                })
                .ToList();
        }

        private static string CategoriesKey(IAttributeConfigurationPersisted configuration)
        {
            if (!configuration.HasApplicableToLimitation || configuration.ApplicableTo == null)
            {
                return string.Empty;
            }

            return string.Join("|", configuration.ApplicableTo.Select(identifier => identifier.Key).OrderBy(key => key, StringComparer.Ordinal));
        }
    }
}
