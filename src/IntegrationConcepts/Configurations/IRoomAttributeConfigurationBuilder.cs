namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Reads and creates the attribute configurations of rooms.
    /// </summary>
    public interface IRoomAttributeConfigurationBuilder : IAttributeConfigurationBuilderWrite
    {
    }
}
