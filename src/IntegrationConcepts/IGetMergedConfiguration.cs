using System.Collections.Generic;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Configurations;

namespace Integration.Concepts
{

    ///<summary>Handles HasCategory configurations. Gets a merged configuration based category owner:s</summary>
    public interface IGetMergedConfiguration
    {
        /// <summary>
        /// Gets the merged configuration.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        IAttributeConfigurationExtended GetMergedConfiguration(IHaveCategory instance);

        /// <summary>
        /// Gets additional attributes to load (as choosen by user in the attribute configurator view)
        /// </summary>
        IEnumerable<DbAttributeDefinition> GetAdditionalAttributesToLoad(IEnumerable<IHaveCategory> categoryOwners);

        /// <summary>
        /// Gets additional attributes to load (as choosen by user in the attribute configurator view)
        /// </summary>
        IEnumerable<DbAttributeDefinition> GetAdditionalAttributesToLoad();

        /// <summary>
        /// Gets applicable configurations for specified category owners
        /// </summary>
        /// <param name="categoryOwners"></param>
        /// <returns></returns>
        IEnumerable<IAttributeConfigurationPersisted> GetApplicableConfigurations(IEnumerable<IHaveCategory> categoryOwners);
    }
}
