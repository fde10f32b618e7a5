namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Reads and creates the attribute configurations of articles.
    /// </summary>
    public interface IArticleAttributeConfigurationBuilder : IAttributeConfigurationBuilderWrite
    {
    }
}
