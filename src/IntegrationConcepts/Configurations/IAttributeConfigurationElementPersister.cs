namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Saves and deletes configuration elements (table external_app_configuration_element).
    /// </summary>
    public interface IAttributeConfigurationElementPersister
    {
        bool Save(IAttributeConfigurationElement element);

        bool Delete(IAttributeConfigurationElement element);
    }
}
