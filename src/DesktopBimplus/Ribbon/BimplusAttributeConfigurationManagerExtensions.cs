using Desktop.Bimplus.Dialogs.AttributeConfigurationEditor;
using Integration.Bimplus.AttributeConfigurations;

namespace Desktop.Bimplus.Ribbon
{
    /// <summary>
    /// Lets a configuration manager listen to the editor item's ConfigurationsChanged, a weak event: a
    /// handler made from the manager lives as long as the manager.
    /// </summary>
    public static class BimplusAttributeConfigurationManagerExtensions
    {
        /// <summary>
        /// The configurations were edited: the manager loads them again when they are next read.
        /// </summary>
        public static void ResetConfigurations(this IBimplusAttributeConfigurationManager manager, BimplusAttributeConfigurationType configurationType)
        {
            manager.ResetConfigurations();
        }
    }
}
