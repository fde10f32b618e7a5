namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The attribute configurations of occurrences and the one in use.
    /// </summary>
    public interface IOccurrenceConfigurationManager : IConfigurationManager
    {
    }
}
