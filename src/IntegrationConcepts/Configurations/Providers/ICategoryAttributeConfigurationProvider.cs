/*
 * Declares a contract that chooses which extended attribute configuration to sync for one
 * categorized external item. It draws on persisted configurations and a builder.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Configurations.Providers
{
    public interface ICategoryAttributeConfigurationProvider
    {
        IAttributeConfigurationExtended GetAttributeConfigurationForSyncing(IHaveCategory externalItem,
            IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations,
            IAttributeConfigurationBuilderRead attributeConfigurationBuilder);
    }
}
