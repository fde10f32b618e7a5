using System.Collections.Generic;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The configuration the user chose as default for items of a category, among those given.
    /// </summary>
    public interface ICategoryUserPreferenceProvider
    {
        Maybe<IAttributeConfigurationPersisted> GetClosestMatchingUserDefault(IHaveCategory item, IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations);
    }
}
