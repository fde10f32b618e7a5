namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Reads and creates the attribute configurations of systems.
    /// </summary>
    public interface ISystemAttributeConfigurationBuilder : IAttributeConfigurationBuilderWrite
    {
    }
}
