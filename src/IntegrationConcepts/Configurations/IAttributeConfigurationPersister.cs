namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Saves and deletes attribute configurations (table external_app_configuration).
    /// </summary>
    public interface IAttributeConfigurationPersister
    {
        bool Save(AttributeConfiguration configuration);

        bool Delete(AttributeConfiguration configuration);
    }
}
