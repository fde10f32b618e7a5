namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Reads and creates the attribute configurations of occurrences.
    /// </summary>
    public interface IOccurrenceAttributeConfigurationBuilder : IAttributeConfigurationBuilderWrite
    {
    }
}
