/*
 * Contract for reloading and listing attribute configurations, and for getting and setting the
 * current one.
 */
using System.Collections.Generic;
using Integration.Concepts;

namespace Integration.Ifc.Configuration
{
    public interface IIfcConfigurationManager
    {
        void ReloadConfigurations();

        IEnumerable<IAttributeConfiguration> GetAllConfigurations();

        IAttributeConfiguration GetConfiguration();

        void SetConfiguration(IAttributeConfiguration config);
    }
}
