using System.Collections.Generic;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The configurations of one kind that are limited to the same categories (none for the base
    /// configurations), with the one in use.
    /// </summary>
    public interface ICategoryConfigurationGroup
    {
        IEnumerable<IIdentifier> Categories { get; }

        IEnumerable<IAttributeConfigurationPersisted> AllConfigurations { get; }

        /// <summary>
        /// The configuration in use when the group is limited to categories; null for the base
        /// group or when none is in use.
        /// </summary>
        IAttributeConfigurationExtended GetCurrentConfigurationIfSubConfig();
    }

    /// <summary>
    /// Sorts configurations into groups by the categories they are limited to.
    /// </summary>
    public interface ICategoryConfigurationGroupFactory
    {
        IEnumerable<ICategoryConfigurationGroup> Build(IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations);
    }
}
