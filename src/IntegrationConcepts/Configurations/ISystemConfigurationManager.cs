namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The attribute configurations of systems and the one in use.
    /// </summary>
    public interface ISystemConfigurationManager : IConfigurationManager
    {
    }
}
