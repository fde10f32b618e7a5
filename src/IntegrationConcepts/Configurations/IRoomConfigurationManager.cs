namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The attribute configurations of rooms and the one in use.
    /// </summary>
    public interface IRoomConfigurationManager : IConfigurationManager
    {
    }
}
