using System.Collections.Generic;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Remembers which attribute configuration the user used last (in the registry-backed user
    /// preferences or in the database preferences).
    /// </summary>
    public interface ILastUsedAttributeConfigurationStorageHelper
    {
        /// <summary>
        /// The configurations among <paramref name="configurations"/> that were stored as last
        /// used; empty when nothing is stored or nothing matches.
        /// </summary>
        IEnumerable<IAttributeConfigurationPersisted> GetLastUsed(IEnumerable<IAttributeConfigurationPersisted> configurations);

        void SetLastUsed(IAttributeConfigurationPersisted configuration);
    }
}
