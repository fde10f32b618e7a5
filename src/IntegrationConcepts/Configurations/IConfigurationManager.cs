using System.Collections.Generic;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The valid attribute configurations of one kind of item and the one in use, kept until they
    /// are invalidated.
    /// </summary>
    public interface IConfigurationManager
    {
        IEnumerable<IAttributeConfiguration> GetAllConfigurations();

        /// <summary>
        /// The configuration in use; null when there is no valid one.
        /// </summary>
        IAttributeConfiguration GetConfiguration();

        /// <summary>
        /// Uses <paramref name="config"/> from now on and remembers it as the last used one.
        /// </summary>
        void SetConfiguration(IAttributeConfiguration config);

        void InvalidateCachedAttributeConfigurations();
    }
}
