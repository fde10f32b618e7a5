using System.Collections.Generic;
using Integration.Concepts.Configurations;

namespace Integration.Concepts
{
    /// <summary>
    /// Reads the attribute configurations of one type (the stored ones after the pre-built one),
    /// picks the last used or default ones and merges several into one.
    /// </summary>
    public interface IAttributeConfigurationBuilderRead
    {
        List<IAttributeConfigurationPersisted> AllConfigurations(IExternalAttributeManager externalAttributeManager);

        IEnumerable<IAttributeConfigurationExtended> GetLastUsedOrDefaultBaseConfigurations(IEnumerable<IAttributeConfigurationPersisted> configurations);

        /// <summary>
        /// One configuration holding the elements of all the given ones, named after them.
        /// </summary>
        IAttributeConfigurationExtended MergeConfigs(IEnumerable<IAttributeConfigurationExtended> configs, IExternalAttributeManager externalAttributeManager = null);
    }
}
