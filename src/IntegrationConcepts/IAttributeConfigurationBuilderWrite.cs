using System.Collections.Generic;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Integration.Concepts
{
    /// <summary>
    /// Reads, validates and creates the attribute configurations of one type and remembers the
    /// one the user used last.
    /// </summary>
    public interface IAttributeConfigurationBuilderWrite
    {
        IConfigurationAttributeDefinitionManager GaltenixAttributeManager { get; }

        List<IAttributeConfigurationPersisted> AllConfigurations(IExternalAttributeManager externalAttributeManager);

        /// <summary>
        /// The valid configurations of <paramref name="allConfigs"/> the user may use; false when
        /// there is none.
        /// </summary>
        bool TryGetAllValidConfigurations(IExternalAttributeManager externalAttributeManager, out List<IAttributeConfigurationPersisted> result,
            IEnumerable<IAttributeConfigurationPersisted> allConfigs);

        IEnumerable<IAttributeConfigurationPersisted> GetLastUsedOrDefaultBaseConfigurations(IEnumerable<IAttributeConfigurationPersisted> configurations);

        bool SetLastUsedConfiguration(IAttributeConfigurationPersisted configuration);

        AttributeConfiguration NewAttributeConfiguration();

        IAttributeConfigurationExtended MergeConfigs(IEnumerable<IAttributeConfigurationExtended> configs, IExternalAttributeManager externalAttributeManager = null);
    }
}
